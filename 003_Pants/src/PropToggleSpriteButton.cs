/*
 * A sprite button that toggles on and off. Sprite index 0 shows off, and index 1 shows on or
 * pressed. A PropControl gives press and drag-exit feedback, while a PropControlTrigger flips the
 * state, sets the sprite, sends an optional message and raises ToggleButtonStateChange. Components
 * are found or added on first use, wired in OnEnable and unwired in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClipperLib;
using Propulsion;
using Polygon = System.Collections.Generic.List<ClipperLib.IntPoint>;
using Polygons = System.Collections.Generic.List<System.Collections.Generic.List<ClipperLib.IntPoint>>;

/// <summary>
/// These args carry the state before and after a toggle. The event is a plain EventHandler, so
/// handlers must cast its EventArgs to this type.
/// </summary>
public class ToggleButtonStateChangeArgs : EventArgs {
	
	public ToggleButtonState PreviousState;
	public ToggleButtonState NewState;
	
	public ToggleButtonStateChangeArgs(ToggleButtonState previousState, ToggleButtonState newState)
	{
		PreviousState = previousState;
		NewState = newState;
	}
}

[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Compound/Toggle Button Sprite View")]
public class PropToggleSpriteButton : MonoBehaviour {
	public event EventHandler ToggleButtonStateChange;
	
	/// <summary>
	/// When true, MeshGenerated sizes the box collider to the sprite mesh's bounds.
	/// </summary>
	public bool CopyTriggerArea;
	/// <summary>
	/// When true, ViewDidLayout forces the mesh frame to match the view frame.
	/// </summary>
	public bool OverrideSpriteFrame;
	
	protected PropControl _control;
	protected PropControlTrigger _trigger;
	protected BoxCollider _triggerArea;
	/// <summary>
	/// A protected field without SerializeField is not serialized by Unity, so the toggle starts
	/// false on each load.
	/// </summary>
	protected bool _isToggled;
	protected PropSpriteView _spriteView;
	
	#region Component Properties  ################################################################################

	#region Control
	public virtual PropControl Control {
		get {
			if (_control != null) return _control;
			Control = gameObject.FindOrAddComponent<PropControl>();
			return _control;
		}
		set {
			if (_control == value) return;
			if (_control != null) DisconnectControl();
			_control = value;
			if (_control != null) ConnectControl();
		}
	}
	
	#endregion
	
	#region PropControlTrigger
	public virtual PropControlTrigger Trigger {
		get {
			if (_trigger != null) return _trigger;
			Trigger = gameObject.FindOrAddComponent<PropControlTrigger>();
			return _trigger;
		}
		set {
			if (_trigger == value) return;
			if (_trigger != null) DisconnectControlTrigger();
			_trigger = value;
			if (_trigger != null) ConnectControlTrigger();
		}
	}
	#endregion
	
	#region TriggerArea
	public virtual BoxCollider TriggerArea {
		get {
			if (_triggerArea != null) return _triggerArea;
			_triggerArea = gameObject.FindOrAddComponent<BoxCollider>();
			return _triggerArea;
		}
	}
	#endregion

	#region IsToggled
	public virtual bool IsToggled {
		get {  return _isToggled; }
		// The setter only stores the value; sprite changes and the event happen only in
		// TriggerActivated.
		set {
			if (_isToggled == value) return;
			_isToggled = value;
		}
	}
	#endregion
	
	#region PropSpriteView
	public virtual PropSpriteView SpriteView {
		get {
			if (_spriteView != null) return _spriteView;
			SpriteView = gameObject.FindOrAddComponent<PropSpriteView>();
			return _spriteView;
		}
		set {
			if (_spriteView == value) return;
			if (_spriteView != null) DisconnectSpriteView();
			_spriteView = value;
			if (_spriteView != null) ConnectSpriteView();
		}
	}
	#endregion
	
	#endregion PropButton
	
	#region Component Connections #################################
	
	private void OnEnable() {
		ConnectComponents();
	}
	
	private void OnDisable() {
		DisconnectComponents();
	}
	
	protected virtual void ConnectComponents() {
		ConnectSpriteView();
		ConnectControl();
		ConnectControlTrigger();
	}

	protected virtual void DisconnectComponents() {
		DisconnectSpriteView();
		DisconnectControl();
		DisconnectControlTrigger();
	}

	/// <summary>
	/// Only press and dragExit are set here, and they give visual feedback but do not toggle.
	/// </summary>
	protected virtual void ConnectControl() {			
		Control.press = this.ButtonPress;
		Control.dragExit = this.ButtonTouchExit;
	}

	protected virtual void DisconnectControl() {
		// Clears stateChanged and releaseAsButton, and the press and dragExit handlers that
		// ConnectControl sets.
		Control.stateChanged = null;
		Control.releaseAsButton = null;
		Control.press = null;
		Control.dragExit = null;
	}
	
	protected virtual void ConnectControlTrigger() {
		Trigger.triggerActivated = this.TriggerActivated;
	}

	protected virtual void DisconnectControlTrigger() {
		Trigger.triggerActivated = null;
	}
	
	protected virtual void ConnectSpriteView() {
		// Taken off first, as the first read of SpriteView already connects, so it is added once;
		// DisconnectSpriteView removes it.
		SpriteView.generatedMesh -= this.MeshGenerated;
		SpriteView.generatedMesh += this.MeshGenerated;
		SpriteView.viewDidLayout = this.ViewDidLayout;
		// Lays out the view once now that viewDidLayout is hooked.
		SpriteView.View.Layout();
	}
	
	/// <summary>
	/// Does nothing when SpriteView has no ClampMeshModifier. Otherwise the Contains check adds the
	/// modifier to the generator's list only once, and the mesh is then rebuilt with the new clamp
	/// frame.
	/// </summary>
	public void ClampMesh(Bounds frame) {
		if (SpriteView.ClampMeshModifier) {
			if (!SpriteView.MeshGenerator.MeshModifiers.Contains(SpriteView.ClampMeshModifier))
				SpriteView.MeshGenerator.MeshModifiers.Add(SpriteView.ClampMeshModifier);
			
			SpriteView.ClampMeshModifier.Frame = frame;
			SpriteView.MeshGenerator.GenerateMesh();
		}
	}
	
	protected virtual void DisconnectSpriteView() {
		SpriteView.generatedMesh -= this.MeshGenerated;
		SpriteView.viewDidLayout = null;
	}
	#endregion
	
	#region Component Methods #####################################
	
	protected virtual void ViewDidLayout(PropSpriteView sender) {
		// CopyAtlasSize is switched off, with a warning, before the view frame is copied into the
		// mesh generator.
		if (OverrideSpriteFrame) {
			if (SpriteView.MeshGenerator.CopyAtlasSize) {
				Debug.LogWarning("WARNING: (" + name + ") disabling togglebutton Sprites CopyAtlasSize to enable the mesh frame to match the togglebutton view frame.");
				SpriteView.MeshGenerator.CopyAtlasSize = false;
			}
			SpriteView.MeshGenerator.Frame = SpriteView.View.Frame;
		}
	}

	/// <summary>
	/// A press always shows index 1, whatever the toggle state.
	/// </summary>
	protected virtual void ButtonPress(PropControl control, PropGestureTouch touch) {
		SpriteView.Sprite.Index = 1;
	}

	/// <summary>
	/// When a finger drags off, the sprite goes back to the index of the current state, so an
	/// untoggled button loses its pressed look.
	/// </summary>
	protected virtual void ButtonTouchExit(PropControl control, PropGestureTouch touch) {
		if (IsToggled)
		{
			SpriteView.Sprite.Index = 1;
		}
		else
		{
			SpriteView.Sprite.Index = 0;   
		}
	}
	
	/// <summary>
	/// From false: IsToggled becomes true, the sprite shows index 1, the message is sent and the
	/// event fires with (InActive, Active).
	/// </summary>
	protected virtual void TriggerActivated(PropControlTrigger sender) {
		IsToggled = !IsToggled;

		if (IsToggled)
		{
			SpriteView.Sprite.Index = 1;
		}
		else
		{
			SpriteView.Sprite.Index = 0;   
		}
		
		if (sender.ScriptToCall)
			sender.ScriptToCall.SendMessage(sender.MethodToRun, sender.StringToPass, SendMessageOptions.DontRequireReceiver);
		
		if(_isToggled)
		{
			OnToggleButtonStateChange(ToggleButtonState.InActive, ToggleButtonState.Active);
		}
		else
		{
			OnToggleButtonStateChange(ToggleButtonState.Active, ToggleButtonState.InActive);	
		}
	}
	
	/// <summary>
	/// The collider takes the shared mesh's bounds. With no mesh its size becomes zero and its
	/// center is left as it was.
	/// </summary>
	protected virtual void MeshGenerated(PropSpriteView sender) {
		if (CopyTriggerArea) {
			Mesh m = sender.GetComponent<MeshFilter>().sharedMesh;
			if (m != null) {
				TriggerArea.center = m.bounds.center;
				TriggerArea.size = m.bounds.size;
			} else {
				TriggerArea.size = Vector3.zero;
			}
		}
	}
	
	protected virtual void OnToggleButtonStateChange(ToggleButtonState previousState, ToggleButtonState newState)
	{
		// Copying the delegate to a local first means a subscriber removed after the null check
		// cannot leave a null to invoke.
		EventHandler handler = ToggleButtonStateChange;
		if(handler != null)
		{
			handler(this, new ToggleButtonStateChangeArgs(previousState, newState));	
		}
	}
	#endregion
}
