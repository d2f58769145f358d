/*
 * Lays out a list of scene objects inside the scroll area and shows only those that overlap the
 * view. At Awake, PopulateScrollArea takes each object in ObjectContents, keeps its first
 * IPropScrollViewItem component and reparents it under Scroller. When AutoGenerateScrollSize is
 * set, it sizes the content from item sizes plus padding. Items are then placed one after another
 * from the top-left corner along each scrolling axis, and ScrollerOrigin is set so the range lines
 * the content up with the view's top-left. Every offset change runs UpdateVisibleItems, which
 * shows, hides and clips items against the view box, and item colliders are off between
 * ScrollBegan and ScrollEnded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Propulsion;
using Propulsion.Animation;

public class PropScrollListView : PropScrollArea {
	protected List<IPropScrollViewItem>						_contents;
	[SerializeField] protected float						_xPadding;
	[SerializeField] protected float						_yPadding;
	protected Vector3										_scrollerOrigin;
	/// <summary>
	/// UpdateVisibleItems rebuilds this box in world space and uses it for both the visibility test
	/// and mesh clipping.
	/// </summary>
	protected Bounds										_clampModifierFrame;
	[SerializeField] protected bool							_autoGenerateScrollSize = true;
	public List<GameObject> ObjectContents = new List<GameObject>();
	/// <summary>
	/// This is the layout cursor: the corner where the next item starts, in Scroller local
	/// coordinates.
	/// </summary>
	protected Vector3 _lastPosition = Vector3.zero;
	/// <summary>
	/// Stays true until Awake runs; ClampItemMesh does nothing while it is set.
	/// </summary>
	protected bool _inEditor = true;

	// properties
	public List<IPropScrollViewItem>			Contents {
		// The getter creates an empty list on demand, so after DisconnectComponents clears it the
		// collider loops see an empty list until PopulateScrollArea runs again.
		get {
			if ( _contents != null ) {
				return _contents;
			}
			
			_contents = new List<IPropScrollViewItem>();
			return _contents;
		}
		set {
			if ( _contents == value ) {
				return;
			}
			
			_contents = value;
		}
	}
	public bool									AutoGenerateScrollSize {
		get {
			return _autoGenerateScrollSize;
		}
		set {
			if ( _autoGenerateScrollSize == value ) {
				return;
			}
			
			_autoGenerateScrollSize = value;
		}
	}
	public float								XPadding {
		get {
			return _xPadding;
		}
		set {
			if ( _xPadding == value ) {
				return;
			}
			
			_xPadding = value;
		}
	}
	public float								YPadding {
		get {
			return _yPadding;
		}
		set {
			if ( _yPadding == value ) {
				return;
			}
			
			_yPadding = value;
		}
	}
	public Vector3								ScrollerOrigin {
		get {
			return _scrollerOrigin;
		}
		set {
			if ( _scrollerOrigin == value ) {
				return;
			}
			
			_scrollerOrigin = value;
		}
	}
	public Bounds								ClampModifierFrame {
		get {
			return _clampModifierFrame;
		}
		set {
			if ( _clampModifierFrame == value ) {
				return;
			}
			
			_clampModifierFrame = value;
		}
	}

	/// <summary>
	/// Awake runs before OnEnable, so PopulateScrollArea sets ScrollerOrigin itself rather than
	/// waiting for ConnectComponents.
	/// </summary>
	protected virtual void Awake() {
		// no longer in editor
		_inEditor = false;
		
		PopulateScrollArea();
	}
	
	protected override void Start() {
		base.Start();
		// base.Start ends with ScrollToTop, so visibility is refreshed for the starting position.
		UpdateVisibleItems();
	}
	
	/// <summary>
	/// Both branches put x at the view's left edge and y at the top-aligned offset, so the first
	/// item starts in view.
	/// </summary>
	public override void ScrollToTop() {
		if ( ScrollsHorizontally ) {
			Offset = new Vector2( _maxOffset.x , _minOffset.y );
		} else {
			Offset = _minOffset;
		}
		
		_velocity = Vector2.zero;
	}
	
	public void PopulateScrollArea() {
		PopulateContents();
		
		// With no valid items, the layout and range steps are skipped and Start computes the
		// range.
		if ( Contents.Count == 0 ) {
			return;
		}
		
		ClampModifierFrame = View.Frame;
		DetermineStartPos();
		
		foreach ( IPropScrollViewItem item in Contents ) {
			AddItemToEnd( item );
		}
		
		// UpdateRange reads ScrollerOrigin, which depends on the final ScrollSize, so the origin
		// is set first.
		ConnectScrollList();
		UpdateRange();
		ScrollToTop();
		UpdateVisibleItems();
	}

	protected override void ConnectComponents() {
		base.ConnectComponents();
		ConnectScrollList();
	}
	
	protected override void DisconnectComponents() {
		base.DisconnectComponents();
		DisconnectScrollList();
		Contents = null;
	}
	
	protected virtual void ConnectScrollList() {
		// x is the view's left edge and y the view's top minus ScrollSize.y, so content whose top
		// sits at ScrollSize.y lines up with the view's top. Example: a frame centered at zero
		// with extents (50, 100) and ScrollSize.y 500 gives an origin of (-50, -400).
		ScrollerOrigin = new Vector3( View.Frame.center.x - View.Frame.extents.x , View.Frame.center.y + View.Frame.extents.y - ScrollSize.y , gameObject.transform.localPosition.z ); 
	}
	
	protected virtual void DisconnectScrollList() {
	}
	
	/// <summary>
	/// Vertical offsets run from the top-aligned ScrollerOrigin.y up to the frame's bottom;
	/// horizontal ones run from the frame's right edge minus ScrollSize.x up to the left edge. A
	/// locked axis has every limit at ScrollerOrigin. With the example origin, y runs from -400 to
	/// -100, a travel of 300 = 500 - 200.
	/// </summary>
	protected override void UpdateRange() {
		_minOffset.x	= ScrollsHorizontally ? View.Frame.center.x + View.Frame.extents.x - ScrollSize.x : ScrollerOrigin.x;
		_minOffset.y	= ScrollerOrigin.y;
		_maxOffset.x	= ScrollerOrigin.x;
		_maxOffset.y	= ScrollsVertically ? View.Frame.center.y - View.Frame.extents.y : ScrollerOrigin.y;
		_minBounce.x	= ScrollsHorizontally ? _minOffset.x - View.Frame.size.x * Bounce.x : ScrollerOrigin.x;
		_minBounce.y	= ScrollsVertically ? _minOffset.y - View.Frame.size.y * Bounce.y : ScrollerOrigin.y;
		_maxBounce.x	= ScrollsHorizontally ? _maxOffset.x + View.Frame.size.x * Bounce.x : ScrollerOrigin.x;
		_maxBounce.y	= ScrollsVertically ? _maxOffset.y + View.Frame.size.y * Bounce.y : ScrollerOrigin.y;
		Offset = Offset;
	}
	
	protected override void UpdateVisibleItems() {
		if ( ObjectContents == null ) {
			return;
		}
		
		foreach ( GameObject listObject in ObjectContents ) {
			if ( listObject != null ) {
				// get object dimensions
				Bounds bounds = listObject.GetComponent<PropView>().Frame;
				Vector3 center = listObject.transform.position;
				
				// hit test object
				Vector3 min = center + bounds.min;
				Vector3 max = center + bounds.max;
				// minX holds the max-x, min-y corner and minY the min-x, max-y corner.
				Vector3 minX = new Vector3( center.x + bounds.max.x , center.y + bounds.min.y , center.z );
				Vector3 minY = new Vector3( center.x + bounds.min.x , center.y + bounds.max.y , center.z );
				
				// update clamp modifier frame before testing it
				Vector3 frameCenter = View.Frame.center + View.CachedTransform.position;
				Vector3 frameSize = View.Frame.size;
				ClampModifierFrame = new Bounds( frameCenter , frameSize );
				
				IPropScrollViewItem item = null;
				
				// loop though all components attached to object and see if their are of the IScrollViewItem type
				foreach ( MonoBehaviour behavior in listObject.GetComponents<MonoBehaviour>() ) {
					if ( behavior is IPropScrollViewItem ) {
						item = behavior as IPropScrollViewItem;
						break;
					}
				}
				
				if ( item != null ) {					
					if (
							ClampModifierFrame.Contains( min ) ||
							ClampModifierFrame.Contains( minX ) ||
							ClampModifierFrame.Contains( minY ) ||
							ClampModifierFrame.Contains( max )
						)
					{
						item.Show( true );
						ClampItemMesh( item , listObject.transform );
					} else {
						item.Show( false );
					}
				}
			}
		}
	}
	
	protected virtual void ClampItemMesh( IPropScrollViewItem item , Transform trans ) {
		if ( !_inEditor ) {
			// The box's center is moved into the item's local space, while its size is passed
			// unchanged.
			Vector3 localCenter = trans.InverseTransformPoint( ClampModifierFrame.center );
			item.ClampMesh( new Bounds( localCenter , ClampModifierFrame.size ) );
		}
	}
	
	/// <summary>
	/// Each found item adds its size plus one padding on each scrolling axis, and one more padding
	/// is added after the loop, so n items get n+1 gaps. Example: three items 50 high with YPadding
	/// 10 give 3 × 60 + 10 = 190.
	/// </summary>
	protected void PopulateContents() {
		Vector2 size = Vector2.zero;
		
		Contents = new List<IPropScrollViewItem>();
		
		if ( ObjectContents == null ) {
			return;
		}
		
		// loop through each object in our property and convert them to our scroll view items
		foreach ( GameObject listObject in new List<GameObject>( ObjectContents ) ) {
			bool didFindItem = false;
			
			// Null entries are skipped but stay in ObjectContents.
			if ( listObject != null ) {
				// loop though all components attached to object and see if their are of the IScrollViewItem type
				foreach ( MonoBehaviour behavior in listObject.GetComponents<MonoBehaviour>() ) {
					if ( behavior is IPropScrollViewItem ) {
						// we found the component we should store it, do not destroy it we will reuse it
						Contents.Add( behavior as IPropScrollViewItem );
						behavior.transform.parent = Scroller;
						
						didFindItem = true;
						
						// accumulate size
						size.x += ScrollsHorizontally ? XPadding + ( behavior as IPropScrollViewItem ).GetItemSize().x : 0.0f;
						size.y += ScrollsVertically ? YPadding + ( behavior as IPropScrollViewItem ).GetItemSize().y : 0.0f;
						break;
					}
				}
				
				// The object is removed from the list, which is walked through a copy, and the
				// later objects are still added.
				if ( !didFindItem ) {
					// the object in our property does not have the right components attached to it
					Debug.LogError( listObject.name + " does not have a script that implements IScrollViewItem" );
					ObjectContents.Remove( listObject );
					continue;
				}
			}
		}
		
		size.x += ScrollsHorizontally ? XPadding : 0.0f;
		size.y += ScrollsVertically ? YPadding : 0.0f;
		
		if ( AutoGenerateScrollSize ) {
			ScrollSize = size;
		}
	}
	
	/// <summary>
	/// The cursor starts one padding inside the left and top edges of the clamped ScrollSize, so
	/// short content still starts at the top.
	/// </summary>
	protected void DetermineStartPos() {
		_lastPosition.x = XPadding;
		_lastPosition.y = ScrollSize.y - YPadding;
	}
	
	/// <summary>
	/// The item is centered half its size right of and below the cursor, then the cursor moves by
	/// size plus padding on scrolling axes only. Continuing the example, the cursor starts at 180,
	/// the first item's center is at 155, the cursor moves to 120, and the last item ends 10 above
	/// the bottom.
	/// </summary>
	protected void AddItemToEnd( IPropScrollViewItem item ) {
		Vector3 itemSize = item.GetItemSize();
		Vector3 position = new Vector3( _lastPosition.x + itemSize.x * 0.5f ,_lastPosition.y - itemSize.y * 0.5f , _lastPosition.z );
		item.PositionItem (position);
		
		_lastPosition.x = ScrollsHorizontally ? _lastPosition.x + itemSize.x + XPadding : _lastPosition.x;
		_lastPosition.y = ScrollsVertically ? _lastPosition.y - itemSize.y - YPadding : _lastPosition.y;
	}
	
	protected override void OnScrollBegan() {
		// disable click on object during scroll
		for ( int i = 0; i < Contents.Count; i++ ) {
			Contents[i].EnableColliders( false );
		}
		
		base.OnScrollBegan();
	}
	
	protected override void OnScrollEnded() {
		// enable click on object again once scrolling ends
		for ( int i = 0; i < Contents.Count; i++ ) {
			Contents[i].EnableColliders( true );
		}
		
		base.OnScrollEnded();
	}
}
