/*
 * Scrolls a child Scroller transform inside a PropView's frame in response to pan gestures, with
 * rubber-band resistance past the edges, momentum after release and animated scrolling. OnPan
 * feeds gesture deltas into Scroll while a touch that began inside ScreenRect is held. On release
 * it starts the Decelerate coroutine, which keeps calling Scroll with a decaying velocity while
 * ScrollBounce eases any overshoot back into range. Pan and momentum movement goes through the
 * Offset setter, which clamps to the bounce limits computed by UpdateRange and writes
 * Scroller.localPosition. ScrollToOffset instead hands the Scroller to a PropAnimator, and
 * OnAnimationUpdate copies the animated position back into _offset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Propulsion;
using Propulsion.Animation;

public class PropScrollArea : MonoBehaviour {
	[SerializeField] protected Vector2  _scrollSize  = Vector2.zero;
	public System.Action<PropScrollArea>        didScroll;
	protected PropView                          _view;
	[SerializeField] protected Transform        _scroller;
	[SerializeField] protected bool             _scrollsHorizontally = true;
	[SerializeField] protected bool             _scrollsVertically   = true;
	[SerializeField] protected PropPanGestureRecognizer   _panRecognizer;
	[SerializeField] protected Vector2          _bounce = new Vector2( 0.5f , 0.5f );
	/// <summary>
	/// UpdateRange rebuilds the resting range (_minOffset, _maxOffset), which ScrollBounce and
	/// Decelerate pull back into, and the hard limits (_minBounce, _maxBounce), which the Offset
	/// setter clamps to, so inspector values here are overwritten.
	/// </summary>
	[SerializeField] protected Vector2          _minOffset = Vector2.zero;
	protected Vector2                           _minBounce = Vector2.zero;
	[SerializeField] protected Vector2          _maxOffset = Vector2.zero;
	protected Vector2                           _maxBounce = Vector2.zero;
	protected Vector2                           _offset;
	/// <summary>
	/// This is a per-frame displacement, not a per-second speed, because Decelerate passes it
	/// straight to Scroll each frame.
	/// </summary>
	protected Vector2                           _velocity = Vector2.zero;
	/// <summary>
	/// This is the share of velocity removed per second of frame time; at 60 frames per second each
	/// frame keeps about 1 - 0.998/60 ≈ 0.983 of the velocity.
	/// </summary>
	protected float                             _decelerationRate = 0.998f;
	/// <summary>
	/// True from a pan that began inside ScreenRect until that gesture leaves the Began/Changed
	/// states; while set, ScrollBounce does nothing and Decelerate stops.
	/// </summary>
	protected bool                              _userInteraction;
	protected Rect                              _screenRect;
	/// <summary>
	/// Non-null while a ScrollToOffset animation is running; the Decelerate loop does not run while
	/// it is set.
	/// </summary>
	protected PropAnimator                      _animator;
	/// <summary>
	/// When set, ScreenRect is copied from View.ScreenRect at Start and after every view layout.
	/// </summary>
	public bool                                 copyViewScreenRect = true;
	public event EventHandler ScrollBegan;
	public event EventHandler ScrollEnded;
	public event EventHandler ScrollAnimationEnded;

	// properties
	public virtual PropView View {
		get {
			if ( _view != null ) {
				return _view;
			}
			
			// Assigning through the setter rather than the field makes the found or added view get
			// connected to OnViewDidLayout.
			View = gameObject.FindOrAddComponent<PropView>();
			return _view;
		}
		set {
			if ( _view == value ) {
				return;
			}
			
			if ( _view != null ) {
				DisconnectView();
			}
			
			_view = value;
			
			if ( _view != null ) {
				ConnectView();
			}
		}
	}
	
	public virtual Transform Scroller {
		get {
			// Unity's object-to-bool test also treats a destroyed transform as missing, so it is
			// looked up again or rebuilt below at the frame's minimum corner with identity
			// rotation and scale.
			if ( _scroller ) {
				return _scroller;
			}
			
			_scroller = transform.Find( "Scroller" );
			
			if ( _scroller == null ) {
				GameObject scrollerGO = new GameObject( "Scroller" );
				_scroller = scrollerGO.transform;
				_scroller.parent = transform;
				_scroller.localScale = Vector3.one;
				_scroller.localPosition = View.Frame.min;
				_scroller.localEulerAngles = Vector3.zero;
			}
			
			return _scroller;
		}
		set {
			if ( _scroller == value ) {
				return;
			}
			
			_scroller = value;
		}
	}
	
	public virtual Vector2 ScrollSize {
		get {
			return _scrollSize;
		}
		// Content smaller than the frame is grown to the frame size, then the range and the
		// clamped offset are recomputed.
		set {
			if ( _scrollSize == value ) {
				return;
			}
			
			_scrollSize = value;
			ClampScrollSize();
			UpdateRange();
		}
	}
	
	public PropPanGestureRecognizer PanRecognizer {
		get {
			if ( _panRecognizer ) {
				return _panRecognizer;
			}
			
			_panRecognizer = gameObject.FindOrAddComponent<PropPanGestureRecognizer>();
			return _panRecognizer;
		}
		set {
			if ( _panRecognizer == value ) {
				return;
			}
			
			_panRecognizer = value;
		}
	}
	
	public bool ScrollsHorizontally {
		get {
			return _scrollsHorizontally;
		}
		set {
			_scrollsHorizontally = value;
		}
	}
	
	public bool ScrollsVertically {
		get {
			return _scrollsVertically;
		}
		set {
			_scrollsVertically = value;
		}
	}
	
	public Vector2 Bounce {
		get {
			return _bounce;
		}
		set {
			if ( _bounce == value ) {
				return;
			}
			
			_bounce = value;
			// The bounce limits scale with Bounce, so the range and the clamped offset are
			// rebuilt.
			UpdateRange();
		}
	}
	
	public virtual Vector2 Offset {
		get {
			return _offset;
		}
		set {
			// Values are clamped to the bounce range, so a drag can go past the edges by up to the
			// bounce margin. The equality check is against Scroller's actual position, not _offset,
			// after the clamp, so a narrowed range still moves the scroller.
			float x = Mathf.Clamp( value.x , _minBounce.x , _maxBounce.x );
			float y = Mathf.Clamp( value.y , _minBounce.y , _maxBounce.y );
			if ( Scroller.localPosition.x == x && Scroller.localPosition.y == y ) {
				return;
			}
			
			_offset = new Vector2( x , y );
			Scroller.localPosition = _offset;
			UpdateVisibleItems();
		}
	}
	
	public Rect ScreenRect {
		get {
			return _screenRect;
		}
		set {
			if ( _screenRect == value ) {
				return;
			}
			
			_screenRect = value;
		}
	}
	
	/// <summary>
	/// A serialized _scrollSize never passes through the ScrollSize setter, so the clamp and range
	/// are applied here before ScrollToTop uses them.
	/// </summary>
	protected virtual void Start() {
		if ( copyViewScreenRect ) {
			ScreenRect = View.ScreenRect;
		}
		ClampScrollSize();
		UpdateRange();
		ScrollToTop();
	}
	
	protected virtual void OnEnable() {
		ConnectComponents();
	}
	
	protected virtual void OnDisable() {
		DisconnectComponents();
	}
	
	/// <summary>
	/// The yellow box is the scroll content measured from the Scroller's position; the blue box is
	/// the view frame.
	/// </summary>
	protected virtual void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube( Scroller.position + new Vector3( ScrollSize.x / 2 , ScrollSize.y / 2 , 0 ) , new Vector3(ScrollSize.x , ScrollSize.y , 1 ) );
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube( transform.position + View.Frame.center , new Vector3( View.Frame.size.x , View.Frame.size.y , 1 ) );
	}
	
	/// <summary>
	/// Zero equals _maxOffset in this class's range, so the content rests at that edge with
	/// momentum cleared.
	/// </summary>
	public virtual void ScrollToTop() {
		Offset = Vector2.zero;
		_velocity = Vector2.zero;
	}
	
	/// <summary>
	/// Momentum and any running animation are cancelled first; Decelerate can be stopped by name
	/// because OnPan starts it by name. The returned animator moves Scroller directly, outside the
	/// Offset clamp.
	/// </summary>
	public virtual PropAnimator ScrollToOffset( Vector3 offset ) {
		_velocity = Vector2.zero;
		StopCoroutine( "Decelerate" );
		
		if ( _animator != null && _animator.AnimationControl.IsPlaying() ) {
			_animator.AnimationControl.Stop();
		}
		
		_animator = Scroller.MoveToLocal( offset );
		_animator.animatorDidUpdate		= OnAnimationUpdate;
		_animator.animatorDidComplete	= OnAnimationComplete;
		
		return _animator;
	}
	
	/// <summary>
	/// Handlers are assigned rather than added, so connecting again replaces them instead of
	/// stacking them.
	/// </summary>
	protected virtual void ConnectComponents() {
		PanRecognizer.gestureRecognizerEventHandler = OnPan;
		ConnectView();
	}
	
	protected virtual void DisconnectComponents() {
		PanRecognizer.gestureRecognizerEventHandler = null;
		DisconnectView();
	}
	
	protected virtual void ConnectView() {
		View.viewDidLayout = OnViewDidLayout;
	}
	
	protected virtual void DisconnectView() {
		View.viewDidLayout = null;
	}
	
	protected virtual void UpdateVisibleItems() {
	}
	
	protected virtual void ClampScrollSize() {
		if ( _scrollSize.x < View.Frame.size.x ) {
			_scrollSize.x = View.Frame.size.x;
		}
		
		if ( _scrollSize.y < View.Frame.size.y ) {
			_scrollSize.y = View.Frame.size.y;
		}
	}
	
	/// <summary>
	/// Content moves toward negative offsets, so the resting range runs from frame size minus
	/// scroll size up to zero, and the bounce limits widen it by Bounce times the frame size on
	/// each side; a locked axis stays at zero. Example: frame width 100, scroll width 300 and
	/// Bounce.x 0.5 give _minOffset.x -200, _minBounce.x -250 and _maxBounce.x 50.
	/// </summary>
	protected virtual void UpdateRange() {
		_minOffset.x	= ScrollsHorizontally ? View.Frame.size.x - ScrollSize.x : 0;
		_minOffset.y	= ScrollsVertically ? View.Frame.size.y - ScrollSize.y : 0;
		_maxOffset.x	= 0;
		_maxOffset.y	= 0;
		_minBounce.x	= ScrollsHorizontally ? _minOffset.x - View.Frame.size.x * Bounce.x : 0;
		_minBounce.y	= ScrollsVertically ? _minOffset.y - View.Frame.size.y * Bounce.y : 0;
		_maxBounce.x	= ScrollsHorizontally ? _maxOffset.x + View.Frame.size.x * Bounce.x : 0;
		_maxBounce.y	= ScrollsVertically ? _maxOffset.y + View.Frame.size.y * Bounce.y : 0;
		// Reassigning re-clamps the current offset into the new limits and moves the Scroller if
		// the result changed.
		Offset = Offset;
	}
	
	/// <summary>
	/// When the offset is already past an edge and the step pushes further out, the step and stored
	/// velocity are scaled by the share of bounce margin left. Example: _minOffset.x -200,
	/// _minBounce.x -250 and Offset.x -225 give 1 - 25/50 = 0.5, so a step of -10 moves -5.
	/// </summary>
	private void Scroll( Vector2 scrollAmount ) {
		Vector2 previousOffset = Offset;
		
		Vector2 velocityScale = Vector2.one;
		
		if ( !ScrollsHorizontally ) {
			velocityScale.x = 0;
		} else {
			if ( Offset.x < _minOffset.x && scrollAmount.x < 0 ) {
				float canTravel = _minOffset.x - _minBounce.x;
				float hasTravelled = _minOffset.x - Offset.x;
				velocityScale.x = 1 - Mathf.Clamp01( hasTravelled / canTravel );
			}
			
			if ( Offset.x > _maxOffset.x && scrollAmount.x > 0 ) {
				float canTravel = _maxBounce.x - _maxOffset.x;
				float hasTravelled = Offset.x - _maxOffset.x;
				velocityScale.x = 1 - Mathf.Clamp01( hasTravelled / canTravel );
			}
		}
		
		if ( !ScrollsVertically ) {
			velocityScale.y = 0;
		} else {
			if ( Offset.y > _maxOffset.y && scrollAmount.y > 0 ) {			
				float canTravel = _maxBounce.y - _maxOffset.y;
				float hasTravelled = Offset.y - _maxOffset.y;
				velocityScale.y = 1 - Mathf.Clamp01( hasTravelled / canTravel );
			}
			
			if ( Offset.y < _minOffset.y && scrollAmount.y < 0 ) {
				float canTravel = _minOffset.y - _minBounce.y;
				float hasTravelled = _minOffset.y - Offset.y;
				velocityScale.y = 1 - Mathf.Clamp01( hasTravelled / canTravel );
			}
		}
		
		Vector2 position = new Vector2( scrollAmount.x * velocityScale.x , scrollAmount.y * velocityScale.y );
		// Scaling the stored velocity too weakens momentum past an edge and zeroes it on a locked
		// axis.
		_velocity = Vector2.Scale( _velocity , velocityScale );
		Offset += position;
		// ScrollBounce returns at once during a drag, so the pull-back only acts on calls made
		// from Decelerate.
		ScrollBounce();
		
		// didScroll fires only when the offset moved at least one unit on some axis.
		if ( Mathf.Abs( previousOffset.x - Offset.x ) >= 1 || Mathf.Abs( previousOffset.y - Offset.y ) >= 1 ) {
			if ( didScroll != null ) {
				didScroll( this );
			}
		}
	}
	
	/// <summary>
	/// Runs once per frame after a release and continues while the offset is more than one unit
	/// outside the resting range or a velocity component exceeds one; it ends when a new drag is
	/// claimed or an animator is set.
	/// </summary>
	private IEnumerator Decelerate() {
		yield return new WaitForEndOfFrame();
		while ( !_userInteraction && _animator == null ) {
			bool outOfBounds =	Offset.x + 1 < _minOffset.x ||
							Offset.x - 1 > _maxOffset.x ||
							Offset.y - 1 > _maxOffset.y ||
							Offset.y + 1 < _minOffset.y;
			
			bool horVelocity = Mathf.Abs( _velocity.x ) > 1;
			bool verVelocity = Mathf.Abs( _velocity.y ) > 1;
			
			if ( outOfBounds || horVelocity || verVelocity ) {
				// Each frame removes _decelerationRate times deltaTime of the velocity, giving a
				// roughly exponential decay.
				Vector2 friction = _velocity * _decelerationRate * Time.deltaTime;
				_velocity -= friction;
				Scroll( _velocity );
			} else {
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Moves an overshooting offset back by five times deltaTime of the overshoot per call.
	/// Example: 30 units past _maxOffset.x at a deltaTime of 1/60 moves back 2.5 units.
	/// </summary>
	private void ScrollBounce() {
		if ( _userInteraction ) {
			return;
		}
		
		if ( Offset.x < _minOffset.x - float.Epsilon ) {
			Vector2 offset = Offset;
			offset.x += ( _minOffset.x - Offset.x ) * Time.deltaTime * 5;
			Offset = offset;
		} else if ( Offset.x > _maxOffset.x + float.Epsilon ) {
			Vector2 offset = Offset;
			offset.x -= ( Offset.x - _maxOffset.x ) * Time.deltaTime * 5;
			Offset = offset;
		}
		
		if ( Offset.y > _maxOffset.y + float.Epsilon ) {
			Vector2 offset = Offset;
			offset.y -= ( Offset.y - _maxOffset.y ) * Time.deltaTime * 5;
			Offset = offset;
		} else if ( Offset.y < _minOffset.y - float.Epsilon ) {
			Vector2 offset = Offset;
			offset.y += ( _minOffset.y - Offset.y ) * Time.deltaTime * 5;
			Offset = offset;
		}
	}
	
	/// <summary>
	/// A drag is claimed only when the gesture begins with its first touch inside ScreenRect; a
	/// running animation is stopped so the finger takes over, and callbacks for unclaimed gestures
	/// return early.
	/// </summary>
	protected virtual void OnPan( PropGestureRecognizer gestureRecognizer ) {
		// hit test
		if ( PanRecognizer.state == PropGestureRecognizerState.Began && ScreenRect.Contains( PanRecognizer.gestureTouches[0].position ) ) {
			if ( _animator != null && _animator.AnimationControl.IsPlaying() ) {
				_animator.AnimationControl.Stop();
				_animator = null;
			}
			_userInteraction = true;
			_velocity = PanRecognizer.deltaTranslation;
			OnScrollBegan();
		}
		
		if ( _userInteraction == false ) {
			return;
		}
		
		if ( PanRecognizer.state == PropGestureRecognizerState.Began || PanRecognizer.state == PropGestureRecognizerState.Changed ) {
			// The running average weighs the previous velocity two to one against the new delta to
			// smooth the release speed; on Began it equals the first delta.
			_velocity = ( 2 * _velocity + PanRecognizer.deltaTranslation ) / 3;
			Scroll( PanRecognizer.deltaTranslation );
		} else {
			_userInteraction = false;
			
			if ( !_scrollsHorizontally ) {
				_velocity.x = 0;
			}
			
			if ( !_scrollsVertically ) {
				_velocity.y = 0;
			}
			
			OnScrollEnded();
			StopCoroutine( "Decelerate" );
			StartCoroutine( "Decelerate" );
		}
	}
	
	/// <summary>
	/// A layout can change the frame size, so the scroll size is grown if needed and the range
	/// rebuilt.
	/// </summary>
	protected virtual void OnViewDidLayout( PropView sender ) {
		ClampScrollSize();
		UpdateRange();
		
		if ( copyViewScreenRect ) {
			ScreenRect = View.ScreenRect;
		}
	}
	
	protected virtual void OnScrollBegan() {
		if ( ScrollBegan != null ) {
			ScrollBegan( this , EventArgs.Empty );
		}
	}
	
	protected virtual void OnScrollEnded() {
		if ( ScrollEnded != null ) {
			ScrollEnded( this , EventArgs.Empty );
		}
	}
	
	protected virtual void OnAnimationUpdate( PropAnimator animator ) {
		// The animator moves Scroller directly, so _offset is copied back from it, unclamped, to
		// keep Offset in step.
		_offset = new Vector2( Scroller.localPosition.x , Scroller.localPosition.y );
		UpdateVisibleItems();
		
		if ( didScroll != null ) {
			didScroll( this );
		}
	}
	
	protected virtual void OnAnimationComplete( PropAnimator animator ) {
		// Clearing the animator lets a later Decelerate loop run and tells OnPan that nothing
		// needs stopping.
		_animator = null;
		if ( ScrollAnimationEnded != null ) {
			ScrollAnimationEnded( this , EventArgs.Empty );
		}
	}
}
