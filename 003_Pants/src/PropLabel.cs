/*
 * A sprite view with a bitmap-font text child named "LabelText", usable as a scroll list item.
 * After each background mesh generation, the text frame is set to the background frame shrunk by
 * XPadding and YPadding on each side, and the text mesh is rebuilt. Clipping to a scroll frame
 * runs the clamp modifier by hand, first on the background mesh and then on the text mesh.
 * Connecting the components also obtains the clamp modifier, and disconnecting drops the cached
 * references.
 */
using UnityEngine;
using Propulsion;

[AddComponentMenu("Propulsion/GUI/Compound/Text Label")]
[ExecuteInEditMode]
public class PropLabel : PropSpriteView, IPropScrollViewItem
{
	protected PropBitmapFontText _labelText = null;
	
	public float XPadding = 0; // how much space to allocate for gaps between text and the next object when added to a scrolllistview, etc.
	public float YPadding = 0; // how much space to allocate for gaps between text and the next object when added to a scrolllistview, etc.
	
	public PropBitmapFontText LabelText {
		get {
			if(_labelText != null) return _labelText;
			
			// FindChild looks only at direct children. A child is created at this object's
			// position when none is found.
			Transform t = transform.FindChild("LabelText");
			if(t == null)
			{
				GameObject childObj = new GameObject("LabelText");
				t = childObj.transform;
				t.position = transform.position;
				t.parent = transform;
			}
			LabelText = t.gameObject.FindOrAddComponent<PropBitmapFontText>();
			
			return _labelText;
		}
		set {
			// There is no disconnect step here. A non-null value runs ConnectText, which finds the
			// same component by name and stops at the setter's equality check.
			if(_labelText == value) return;
			
			_labelText = value;
		
		
			if(_labelText != null)
				ConnectText();
		}
	}
	
	
	//********************************
	// IPropScrollViewItem
	//********************************
	public Vector3 GetItemSize()
	{
		// The size comes from the mesh generator's frame, while PositionItem offsets by the view's
		// frame.
		return MeshGenerator.Frame.size;
	}
	

	/// <summary>
	/// The anchor offsets match the button: pos moves by half the view frame toward the anchor.
	/// Example: BottomRight with a frame of size (80, 20) turns (0, 0) into (40, -10).
	/// </summary>
	public virtual void PositionItem(Vector3 pos)
	{
		switch(Sprite.AnchorPoint)
		{
			case PropAnchorPoint.TopLeft:
				pos.x -= View.Frame.extents.x;
				pos.y += View.Frame.extents.y;
				break;
			
			case PropAnchorPoint.TopMiddle:
				pos.y += View.Frame.extents.y;
				break;
			
			case PropAnchorPoint.TopRight:
				pos.x += View.Frame.extents.x;
				pos.y += View.Frame.extents.y;
				break;
			
			case PropAnchorPoint.MiddleLeft:
				pos.x -= View.Frame.extents.x;
				break;
			
			case PropAnchorPoint.MiddleRight:
				pos.x += View.Frame.extents.x;
				break;
			
			case PropAnchorPoint.BottomLeft:
				pos.x -= View.Frame.extents.x;
				pos.y -= View.Frame.extents.y;
				break;
			
			case PropAnchorPoint.BottomMiddle:
				pos.y -= View.Frame.extents.y;
				break;
			
			case PropAnchorPoint.BottomRight:
				pos.x += View.Frame.extents.x;
				pos.y -= View.Frame.extents.y;
				break;
		}
		
		View.CachedTransform.localPosition = pos;
	}
	
	/// <summary>
	/// The mesh is regenerated first, and ModifyMesh is then applied to that fresh shared mesh. The
	/// text is updated and clamped the same way with the same frame. Without a ClampMeshModifier on
	/// this label, neither mesh is regenerated.
	/// </summary>
	public virtual void ClampMesh(Bounds frame)
	{
		if(ClampMeshModifier)
		{
			MeshGenerator.GenerateMesh();
			
			ClampMeshModifier.Frame = frame;
			
			Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
			ClampMeshModifier.ModifyMesh(mesh);	// manually call the modifier
			
			if(LabelText.ClampMeshModifier)
			{
				LabelText.UpdateMesh();
				LabelText.ClampMeshModifier.Frame = frame;
				mesh = LabelText.GetComponent<MeshFilter>().sharedMesh;
				LabelText.ClampMeshModifier.ModifyMesh(mesh);
			}
		}		
	}
	
	public virtual void Show(bool show)
	{
		// Unlike the button, renderers are set unconditionally and colliders are left alone.
		if(renderer)
			renderer.enabled = show;
		
		foreach(var r in gameObject.GetComponentsInChildren<Renderer>())
			r.enabled = show;	
	}
	
	public void EnableColliders(bool collidersActive)
	{
	}
	
	protected override void ConnectComponents()
	{
		base.ConnectComponents();
		ConnectText();
		
		ClampMeshModifier = gameObject.FindOrAddComponent<PropClampMeshModifier>();
		if(ClampMeshModifier == null)
		{
			Debug.LogError("ERROR: ("+gameObject.name+") couldn't find PropClampMeshModifier");
		}
	}
	
	protected override void DisconnectComponents()
	{
		base.DisconnectComponents();
		DisconnectText();
		
		ClampMeshModifier = null;
	}
	
	protected virtual void ConnectText()
	{	
		var labels = gameObject.GetComponentsInChildren<PropBitmapFontText>();
		
		// An existing child named "LabelText" is only adopted. The placement, centring and frame
		// below run only when no such child exists. In that case, reading LabelText creates the
		// child, and its setter re-enters this method, which then stops in this loop.
		foreach(var label in labels)
		{
			if(label.name == "LabelText")
			{
				LabelText = label;
				return;
			}
		}
		
		LabelText.transform.localPosition = Vector3.back;
		LabelText.Horizontal = PropText.HorizontalJustification.Center;
		LabelText.Frame = MeshGenerator.Frame;
	}
	
	protected virtual void DisconnectText()
	{
		// Only the cached reference is cleared. The child stays in place, and the next read of
		// LabelText finds it again by name.
		_labelText = null;
	}
	
	protected override void OnGeneratedMesh(PropMeshGenerator sender)
	{
		base.OnGeneratedMesh(sender);
		// Padding is removed on both sides, hence the factor 2. Example: a frame of size (200, 60,
		// 0) with XPadding 10 and YPadding 5 gives a text frame of size (180, 50, 0) around the
		// same centre.
		LabelText.Frame = new Bounds(MeshGenerator.Frame.center, MeshGenerator.Frame.size - 2 * new Vector3(XPadding,YPadding,0));
		LabelText.UpdateMesh();
	}
}
