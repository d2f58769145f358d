/*
 * A button sprite that can sit in a scroll list. It adds a PropControlTrigger to the
 * control-driven sprite of its base class and implements the scroll-item calls for size, position,
 * clipping and visibility. The trigger callback is wired and cleared together with the base
 * components, so a tap reaches the inherited OnTriggerActivated.
 */
using UnityEngine;
using Propulsion;

[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Compound/Button Sprite View")]
public class PropButtonSpriteView : PropControlSpriteView, IPropScrollViewItem
{	
	Transform cachedTransform;
	public Transform CachedTransform{
		get{
			if(cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}
	
	//********************************
	// trigger
	//********************************
	protected PropControlTrigger _trigger = null;
	public virtual PropControlTrigger Trigger
	{
		get {
			if(_trigger != null) return _trigger;
			
			// Assigning through the setter connects triggerActivated as soon as the component is
			// obtained.
			Trigger = gameObject.FindOrAddComponent<PropControlTrigger>();
			
			return _trigger;
		}
		set {
			if(_trigger == value) return;
			
			if(_trigger != null)
				DisconnectTrigger();
			
			_trigger = value;
		
			if(_trigger != null)
				ConnectTrigger();
		}
	}	
	
	//********************************
	// IPropScrollViewItem
	//********************************
	public Vector3 GetItemSize()
	{
		return View.Frame.size;
	}
	
	/// <summary>
	/// Each anchor case moves pos by half the view frame toward that anchor before it is applied as
	/// the local position. Example: a TopLeft anchor, a frame of size (100, 40) and pos (0, 0) give
	/// (-50, 20). An anchor without a case leaves pos as given.
	/// </summary>
	public void PositionItem(Vector3 pos)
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
	/// The modifier is added to the generator at most once, and the mesh is then regenerated with
	/// the new frame. With no ClampMeshModifier, nothing happens.
	/// </summary>
	public void ClampMesh(Bounds frame)
	{
		if(ClampMeshModifier)
		{
			if(!MeshGenerator.MeshModifiers.Contains(ClampMeshModifier))
				MeshGenerator.MeshModifiers.Add(ClampMeshModifier);
			
			ClampMeshModifier.Frame = frame;
			
			MeshGenerator.GenerateMesh();
		}
	}
	
	public void Show(bool show)
	{
		// This renderer is updated before EnableColliders runs, because that method only turns the
		// collider on when the renderer is already enabled.
		if(renderer && renderer.enabled != show)
			renderer.enabled = show;
		
		EnableColliders(show);
		
		foreach(var r in gameObject.GetComponentsInChildren<Renderer>())
		{
			if(r.enabled != show)
			{
				r.enabled = show;
			}
		}
	}
	
	public void EnableColliders(bool collidersActive)
	{		
		if(collider && collider.enabled != collidersActive)
		{
			// Turning the collider on needs an enabled renderer, so a hidden button never gets an
			// active collider. Turning it off does not depend on the renderer.
			if(collidersActive && renderer && renderer.enabled)
			{		
				collider.enabled = true;
			}		
			else if(!collidersActive)
			{
				collider.enabled = false;
			}
		}
	}
	
	//********************************
	// PropControlSpriteView overrides
	//********************************
	protected override void ConnectComponents()
	{
		base.ConnectComponents();
		ConnectTrigger();
	}
	
	protected override void DisconnectComponents()
	{
		base.DisconnectComponents();
		DisconnectTrigger();
	}
	
	protected virtual void ConnectTrigger()
	{
		// Plain assignment, so this handler replaces any other triggerActivated callback on the
		// trigger.
		Trigger.triggerActivated = OnTriggerActivated;
	}
	
	protected virtual void DisconnectTrigger()
	{
		Trigger.triggerActivated = null;
	}
}
