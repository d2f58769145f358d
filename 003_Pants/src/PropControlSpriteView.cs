/*
 * A sprite view that follows a PropControl. Each state change sets the sprite index to the new
 * state's number, and a trigger tap sends the trigger's message. After each mesh generation, a
 * BoxCollider can be resized to the mesh bounds plus an offset and padding, so the touch area
 * follows the drawn sprite. The control callback is wired and cleared along with the base class's
 * components.
 */
using UnityEngine;
using Propulsion;

[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Compound/Control Sprite View")]
public class PropControlSpriteView : PropSpriteView
{
	protected PropControl _control = null;
	protected BoxCollider _triggerArea = null;
	
	[SerializeField] protected bool _enableSpriteStates = true;
	
	[SerializeField] protected bool _copyTriggerArea = true;
	[SerializeField] protected Vector3 _triggerAreaOffset = Vector3.zero;
	[SerializeField] protected Vector3 _triggerAreaPadding = Vector3.zero;
	
	public virtual PropControl Control
	{
		get {
			if(_control != null) return _control;
			
			// Assigning through the setter connects stateChanged right away.
			Control = gameObject.FindOrAddComponent<PropControl>();
			
			return _control;
		}
		set {
			if(_control == value) return;
			
			if(_control != null)
				DisconnectControl();
			
			_control = value;
		
			if(_control != null)
				ConnectControl();
		}
	}
	
	public virtual BoxCollider TriggerArea
	{
		get {
			if(_triggerArea != null) return _triggerArea;
			
			// No callback is attached to the collider, so the field is set directly rather than
			// through a setter.
			_triggerArea = gameObject.FindOrAddComponent<BoxCollider>();
			
			return _triggerArea;
		}
	}
	
	public virtual bool EnableSpriteStates
	{
		get {
			return _enableSpriteStates;
		}
		set {
			_enableSpriteStates = value;
		}
	}
	
	public virtual bool CopyTriggerArea
	{
		get {
			return _copyTriggerArea;
		}
		set {
			_copyTriggerArea = value;
		}
	}
	
	public virtual Vector3 TriggerAreaOffset
	{
		get {
			return _triggerAreaOffset;
		}
		set {
			_triggerAreaOffset = value;
		}
	}
	
	public virtual Vector3 TriggerAreaPadding
	{
		get {
			return _triggerAreaPadding;
		}
		set {
			_triggerAreaPadding = value;
		}
	}
	
	protected override void ConnectComponents()
	{
		base.ConnectComponents();
		ConnectControl();
	}
	
	protected override void DisconnectComponents()
	{
		base.DisconnectComponents();
		DisconnectControl();
	}
	
	protected virtual void ConnectControl()
	{
		Control.stateChanged = OnControlStateChanged;
	}
	
	protected virtual void DisconnectControl()
	{
		Control.stateChanged = null;
	}
	
	protected override void OnGeneratedMesh(PropMeshGenerator sender)
	{
		base.OnGeneratedMesh(sender);
		
		if(CopyTriggerArea)
		{
			Mesh mesh = sender.GetComponent<MeshFilter>().sharedMesh;
			if(mesh != null)
			{
				// Example: mesh bounds centred at (0,0,0) with size (100,40,0), an offset of
				// (0,5,0) and padding of (10,10,0) give a collider centred at (0,5,0) with size
				// (110,50,0).
				TriggerArea.center = mesh.bounds.center + TriggerAreaOffset;
				TriggerArea.size = mesh.bounds.size + TriggerAreaPadding;
			}
			else
			{
				// A missing mesh collapses the collider to zero size and leaves its centre
				// unchanged.
				TriggerArea.size = Vector3.zero;
			}
		}
	}
	
	protected virtual void OnControlStateChanged(PropControl sender, PropControlState fromState, PropControlState toState)
	{
		if(EnableSpriteStates)
		{
			// This assumes the sprite's frame indices line up with the PropControlState values in
			// order.
			Sprite.Index = (int)toState;
		}
	}	
	
	/// <summary>
	/// Nothing is sent without a ScriptToCall. DontRequireReceiver means a target without
	/// MethodToRun raises no error.
	/// </summary>
	protected virtual void OnTriggerActivated(PropControlTrigger sender)
	{
		// A tap sends the trigger's message, as the toggle button does.
		if (sender.ScriptToCall)
			sender.ScriptToCall.SendMessage(sender.MethodToRun, sender.StringToPass, SendMessageOptions.DontRequireReceiver);
	}
}
