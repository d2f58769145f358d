/*
 * Makes this GameObject a tappable text field by finding or adding a view, sprite, mesh generator,
 * control, box collider and a child text object, and wiring callbacks between them on enable and
 * clearing them on disable. Layout runs from the view's layout into the mesh generator's frame,
 * and a generated mesh writes its frame back to the view and optionally to the collider. Releasing
 * the control hands this field and its keyboard settings to PropKeyboardManager. Text arriving
 * through KeyboardInput goes to SetText, which fits it to the inset frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ClipperLib;
using Propulsion;
using Polygon = System.Collections.Generic.List<ClipperLib.IntPoint>;
using Polygons = System.Collections.Generic.List<System.Collections.Generic.List<ClipperLib.IntPoint>>;

[ExecuteInEditMode]
[AddComponentMenu("Propulsion/GUI/Compound/Text Field")]
public class PropTextField : MonoBehaviour, IPropKeyboard {
	/// <summary>
	/// These keyboard options are passed unchanged to PropKeyboardManager.SetInputControl each time
	/// the field is activated.
	/// </summary>
	public TouchScreenKeyboardType KeyboardType;
	public bool KeyboardAutocorrection;
	public bool KeyboardMultiline;
	public bool KeyboardSecure;
	public bool KeyboardAlert;
	
	/// <summary>
	/// This is the keyboard's starting content, and SetText overwrites it with every new text in
	/// its original casing.
	/// </summary>
	public string KeyboardPrePopulateText = string.Empty;		
	public string KeyboardTextPlaceholder = string.Empty;
	
	#region Component Properties  ################################################################################

	#region View
	protected PropView _view;
	/// <summary>
	/// On first read the getter assigns through the setter rather than the field, so ConnectView
	/// runs for a found or added view.
	/// </summary>
	public virtual PropView View {
		get {
			if (_view != null) return _view;
			View = gameObject.FindOrAddComponent<PropView>();
			return _view;
		}
		set {
			// Assigning the same view again returns early, and a different view has the old one's
			// delegate cleared before the switch.
			if (_view == value) return;
			if (_view != null) DisconnectView();
			_view = value;
			if (_view != null) ConnectView();
		}
	}
	#endregion

	#region Sprite
	protected PropSprite _sprite;
	public virtual PropSprite Sprite {
		get {
			if (_sprite != null) return _sprite;
			Sprite = gameObject.FindOrAddComponent<PropSprite>();
			return _sprite;
		}
		set {
			if (_sprite == value) return;
			if (_sprite != null) DisconnectSprite();
			_sprite = value;
			if (_sprite != null) ConnectSprite();
		}
	}
	#endregion

	#region PropSpriteMeshGenerator
	protected PropSpriteMeshGenerator _propMeshGenerator;
	public virtual PropSpriteMeshGenerator MeshGenerator {
		get {
			if (_propMeshGenerator != null) return _propMeshGenerator;
			// When no sprite mesh generator is present, a nine-slice one is added, so by default
			// SetText gets a left inset.
			MeshGenerator = gameObject.GetComponent<PropSpriteMeshGenerator>();
			if(_propMeshGenerator == null)
			{
				MeshGenerator = gameObject.AddComponent<PropNineSliceSpriteMeshGenerator>();
			}
			return _propMeshGenerator;
		}
		set {
			if (_propMeshGenerator == value) return;
			if (_propMeshGenerator != null) DisconnectMeshGenerator();
			_propMeshGenerator = value;
			if (_propMeshGenerator != null) ConnectMeshGenerator();
		}
	}
	#endregion

	#region Control
	protected PropControl _control;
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
	
	#region TriggerArea
	protected BoxCollider _triggerArea;
	public virtual BoxCollider TriggerArea {
		get {
			if (_triggerArea != null) return _triggerArea;
			// The field is set directly because the collider needs no callbacks, only its center
			// and size written.
			_triggerArea = gameObject.FindOrAddComponent<BoxCollider>();
			return _triggerArea;
		}
	}
	
	/// <summary>
	/// When true, GeneratedMesh copies the view frame's center and size into the box collider.
	/// </summary>
	[SerializeField]
	protected bool _copyTriggerArea = true;
	public virtual bool CopyTriggerArea {
		get { return _copyTriggerArea; }
		set { _copyTriggerArea = value; }
	}
	#endregion
	
	#region Text
	protected PropBitmapFontText _text;
	public virtual PropBitmapFontText Text {
		get {
			if (_text != null) return _text;
			// The text lives on a child named "textObj". If it is missing, a child is created at
			// this object's position and then parented, so it starts where the field is.
			Transform t = transform.FindChild("textObj");
			if (t == null) 
			{
				GameObject g = new GameObject("textObj");
				t = g.transform;
				t.position = gameObject.transform.position;
				t.parent = gameObject.transform;
			}
			_text = t.gameObject.FindOrAddComponent<PropBitmapFontText>();
			return _text;
		}
	}
	
	/// <summary>
	/// Call this to update the text inside the field
	/// </summary>
	/// <param name="text">The new text</param>
	public void SetText (string text)
	{
		// The text's frame is the field's, inset on the left and right.
		Bounds f = new Bounds (View.Frame.center, View.Frame.size);
		// Only a nine-slice generator has a left inset; any other generator gives none.
		float left = MeshGenerator is PropNineSliceSpriteMeshGenerator ? ((PropNineSliceSpriteMeshGenerator)MeshGenerator).Left : 0;
		// With a frame centred at (0,0,0), extents (50,10,0) and Left 8, min becomes (-42,-10,0)
		// and max (42,10,0), so the text is 84 wide.
		f.min = View.Frame.center - View.Frame.extents + new Vector3 (left, 0, 0);
		f.max = View.Frame.center + View.Frame.extents - new Vector3 (left, 0, 0);
		Text.Frame = f;
		// Only the displayed text is upper-cased, so the keyboard reopens with the casing that was
		// typed. The text must not be null, because ToUpper is called on it.
		Text.Text = text.ToUpper ();
		KeyboardPrePopulateText = text;
	}
	#endregion

	#endregion

	#region Component Connections ################################################################################

	/// <summary>
	/// Each Connect method reads its property, and on first use that property finds or adds the
	/// component. Its setter already connects it, so single-assignment delegates are simply set
	/// twice.
	/// </summary>
	protected virtual void ConnectComponents() {
		ConnectView();
		ConnectControl();
		ConnectSprite();
		ConnectMeshGenerator();
		ConnectText();
	}

	protected virtual void DisconnectComponents() {
		DisconnectView();
		DisconnectControl();
		DisconnectSprite();
		DisconnectMeshGenerator();
		DisconnectText();
	}

	protected virtual void ConnectView() {
		// Plain assignment replaces any earlier viewDidLayout handler, so this component is its
		// only listener.
		View.viewDidLayout = this.ViewDidLayout;
	}

	protected virtual void DisconnectView() {
		View.viewDidLayout = null;
	}

	protected virtual void ConnectSprite() {
		Sprite.anchorPointChanged = this.SpriteAnchorPointChanged;
		Sprite.indexChanged = this.SpriteIndexChanged;
	}

	protected virtual void DisconnectSprite() {
		Sprite.anchorPointChanged = null;
		Sprite.indexChanged = null;
	}

	protected virtual void ConnectMeshGenerator() {
		MeshGenerator.generatedMesh = this.GeneratedMesh;
	}

	protected virtual void DisconnectMeshGenerator() {
		MeshGenerator.generatedMesh = null;
	}
	
	protected virtual void ConnectControl() {
		Control.stateChanged = this.ControlStateChanged;
		Control.releaseAsButton = this.TextFieldActivated;
	}

	protected virtual void DisconnectControl() {
		Control.stateChanged = null;
		Control.releaseAsButton = null;
	}
	
	protected virtual void ConnectText() {
		// textChanged is a multicast event, so this += must be paired with the -= in
		// DisconnectText, or handlers would pile up across enable cycles.
		Text.textChanged += this.TextMeshChanged;
		Text.ClampTextToFrame = true;
	}

	protected virtual void DisconnectText() {
		Text.textChanged -= this.TextMeshChanged;
	}
	#endregion
	
	/// <summary>
	/// Components are wired first, and then a PropKeyboardManager is created if the scene has none,
	/// so one exists before the field can be activated.
	/// </summary>
	private void OnEnable()
	{
		ConnectComponents();
		
		// Ensure a PropKeyboardManager instance exists.
		PropKeyboardManager PKM = (PropKeyboardManager) FindObjectOfType(typeof (PropKeyboardManager));
		if (PKM == null)
		{
			GameObject g = new GameObject("PropKeyboardManager");
			g.AddComponent<PropKeyboardManager>();
		}
	}

	private void OnDisable()
	{
		// The keyboard is closed before the callbacks are cleared.
		PropKeyboardManager.Close();
		DisconnectComponents();
	}
	
	public void KeyboardInput(string inputString)
	{
		SetText(inputString);
	}
	
	#region Component Methods ####################################################################################

	/// <summary>
	/// The generator's frame follows each layout of the view.
	/// </summary>
	protected virtual void ViewDidLayout(PropView sender) {
		// Update the mesh generator frame
		MeshGenerator.Frame = View.Frame;
	}

	protected virtual void ControlStateChanged(PropControl sender, PropControlState fromState, PropControlState toState) {
	}

	/// <summary>
	/// The sender is cast to PropSpriteMeshGenerator, which assumes only such a generator raises
	/// this callback.
	/// </summary>
	protected virtual void GeneratedMesh(PropMeshGenerator sender) {
		// Update the view frame
		PropSpriteMeshGenerator generator = (PropSpriteMeshGenerator)sender;
		View.Frame = generator.Frame;
		
		// Update the trigger
		if(CopyTriggerArea)
		{
			TriggerArea.center = View.Frame.center;
			TriggerArea.size = View.Frame.size;
		}
	}

	/// <summary>
	/// A change to the anchor point or the sprite index both lead to a rebuilt mesh.
	/// </summary>
	protected virtual void SpriteAnchorPointChanged(PropSprite sender) {
		// Regenerate the mesh
		MeshGenerator.GenerateMesh();
	}

	protected virtual void SpriteIndexChanged(PropSprite sender) {
		// Regenerate the mesh
		MeshGenerator.GenerateMesh();
	}
	
	/// <summary>
	/// Passes this component and every keyboard option to the static manager.
	/// </summary>
	protected virtual void TextFieldActivated(PropControl propControl, PropGestureTouch propGestureTouch)
	{
		PropKeyboardManager.SetInputControl(this, KeyboardPrePopulateText, KeyboardType, KeyboardAutocorrection, KeyboardMultiline, KeyboardSecure, KeyboardAlert, KeyboardTextPlaceholder);
	}
	
	protected virtual void TextMeshChanged(PropText propText)
	{
	}
	
	#endregion
}
