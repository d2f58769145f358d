/*
 * Draws a progress bar from two child PropSpriteViews, a background and a foreground, each with a
 * nine-slice mesh generator. The value, from 0 to 1, is shown by clipping the foreground to that
 * fraction of the view frame's width. Setting ProgressBarValue clamps it, recomputes the clip
 * frame, regenerates the foreground and raises valueChanged. Each background mesh generation
 * triggers UpdateDisplay, which can resize the PropView to cover both meshes, lays it out and
 * re-clips. The view's layout callback is forwarded as didLayout, and these hooks are connected on
 * enable and cleared on disable.
 */
using UnityEngine;
using System;
using Propulsion;

[ExecuteInEditMode]
public class PropProgressBarView : MonoBehaviour
{
	/// <summary>
	/// These are public delegate fields: assigning one replaces any earlier handler, while += adds
	/// another.
	/// </summary>
	public Action<PropProgressBarView> valueChanged;
	public Action<PropProgressBarView> didLayout;
	
	[SerializeField] float _progressBarValue = 0f;
	public float ProgressBarValue{
		get {	
			return _progressBarValue;
		}
		set {
			// The value is clamped before the comparison, so setting 1.5 while at 1 changes
			// nothing and raises no event. Approximately also absorbs tiny float differences.
			float val = Mathf.Clamp01(value);
			
			if(Mathf.Approximately(_progressBarValue, val))
				return;

			_progressBarValue = val;
			
			UpdateClampModifier();
			
			if(valueChanged != null)
				valueChanged(this);
		}
	}
	
	protected PropView _view = null;
	public virtual PropView View
	{
		get {
			if(_view != null) return _view;
			
			// Assigning through the setter hooks viewDidLayout right away.
			View = gameObject.FindOrAddComponent<PropView>();
			
			return _view;
		}
		set {
			if(_view == value) return;
			
			if(_view != null)
				DisconnectView();
			
			_view = value;
		
			if(_view != null)
				ConnectView();
		}
	}
	
	protected PropSpriteView _barForegroundSprite;
	public virtual PropSpriteView BarForegroundSprite
	{
		get {	
			if(_barForegroundSprite != null) return _barForegroundSprite;
			
			BarForegroundSprite = FindOrCreateProgressBarSprite("BarForegroundSprite");
			// The foreground sits at local z -10, offset from the background's z 0.
			// ProgressClampModifier reads BarForegroundSprite again, but the field is already set
			// by then, so the creation path is not re-entered. The modifier is added only once, so
			// every later GenerateMesh clips the bar.
			BarForegroundSprite.transform.localPosition = new Vector3(0,0,-10);
			
			if(!BarForegroundSprite.MeshGenerator.MeshModifiers.Contains(ProgressClampModifier))
				BarForegroundSprite.MeshGenerator.MeshModifiers.Add(ProgressClampModifier);
			
			return _barForegroundSprite;
		}
		set {
			if(_barForegroundSprite == value) return;
			
			_barForegroundSprite = value;
		}
	}
	
	protected PropSpriteView _barBackgroundSprite;
	public virtual PropSpriteView BarBackgroundSprite
	{
		get {	
			if(_barBackgroundSprite != null) return _barBackgroundSprite;
			
			BarBackgroundSprite = FindOrCreateProgressBarSprite("BarBackgroundSprite");
			
			return _barBackgroundSprite;
		}
		set {
			if(_barBackgroundSprite == value) return;
			
			_barBackgroundSprite = value;
		}
	}
	
	// For sizing the ProgressBarView to match the content of the child sprites.
	[SerializeField] protected bool _copyViewArea = true;
	public virtual bool CopyViewArea
	{
		get {	
			return _copyViewArea;
		}
		set {
			_copyViewArea = value;
		}
	}
	
	[SerializeField] protected Vector3 _viewAreaOffset = Vector3.zero;
	public virtual Vector3 ViewAreaOffset
	{
		get {	
			return _viewAreaOffset;
		}
		set {
			_viewAreaOffset = value;
		}
	}
	
	[SerializeField] protected Vector3 _viewAreaPadding = Vector3.zero;
	public virtual Vector3 ViewAreaPadding
	{
		get {	
			return _viewAreaPadding;
		}
		set {
			_viewAreaPadding = value;
		}
	}
	
	public PropClampMeshModifier ProgressClampModifier
	{
		get{
			return BarForegroundSprite.ClampMeshModifier;
		}
	}
	
	void OnEnable()
	{
		ConnectComponents();
	}
	
	void OnDisable()
	{
		DisconnectComponents();
	}
	
	protected virtual void OnViewDidLayout(PropView sender)
	{
		if(didLayout != null) didLayout(this);
	}
	
	protected virtual void OnGeneratedMesh(PropSpriteView sender)
	{
		UpdateDisplay();
	}
	
	
	//********************************
	// internal api
	//********************************
	protected virtual PropSpriteView FindOrCreateProgressBarSprite(string spriteName)
	{
		Transform t = View.CachedTransform.Find(spriteName);
		if(t == null)
		{
			GameObject childObj = new GameObject(spriteName);
			t = childObj.transform;
			t.parent = transform;
			// A new child gets an identity local transform, so it lines up with the bar's own axes
			// and scale.
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		
		PropSpriteView spriteView = t.GetComponent<PropSpriteView>();
		if(spriteView == null)
		{
			spriteView = t.gameObject.AddComponent<PropSpriteView>();
		}
		
        // This runs on every call, so an existing sprite child also ends up with a nine-slice
        // generator.
        spriteView.MeshGenerator = t.gameObject.FindOrAddComponent<PropNineSliceSpriteMeshGenerator>();
		
		return spriteView;
	}
	
	
	//********************************
	// view controller methods
	//********************************
	protected virtual void ConnectComponents()
	{
		ConnectView();
		ConnectChildSprites();
	}
	
	protected virtual void DisconnectComponents()
	{
		DisconnectView();
		DisconnectChildSprites();
	}
	
	protected virtual void ConnectView()
	{
		View.viewDidLayout = OnViewDidLayout;
	}
	
	protected virtual void DisconnectView()
	{
		View.viewDidLayout = null;
	}
	
	protected virtual void ConnectChildSprites()
	{
		// Only the background's generatedMesh is hooked. The foreground is regenerated from
		// UpdateClampModifier instead.
		BarBackgroundSprite.generatedMesh = OnGeneratedMesh;
		
		BarForegroundSprite.enabled = true;
		
		UpdateDisplay();
	}
	
	protected virtual void DisconnectChildSprites()
	{
		BarBackgroundSprite.generatedMesh = null;
	}
	
	protected virtual void UpdateClampModifier()
	{
		Bounds frame = View.Frame;
		
		Vector3 min = frame.min;
		Vector3 max = frame.max;
		// Only max.x moves. Example: a frame from x = -50 to 50 (size 100) at value 0.3 gives
		// max.x = 100 * 0.3 + (-50) = -20, so the clip covers the leftmost 30 units.
		max.x = frame.size.x * ProgressBarValue + min.x;
		frame.SetMinMax(min,max);
		ProgressClampModifier.Frame = frame;
		
		BarForegroundSprite.MeshGenerator.GenerateMesh();
	}
	
	protected virtual void UpdateDisplay()
	{
		Mesh bgMesh = BarBackgroundSprite.GetComponent<MeshFilter>().sharedMesh;
		Mesh fgMesh = BarForegroundSprite.GetComponent<MeshFilter>().sharedMesh;
		
		Vector3 center = View.Frame.center;
		Vector3 size = Vector3.zero;
		
		// The frame starts at the view's current centre with zero size. A non-empty background
		// supplies both centre and size, and a non-empty foreground can only enlarge x and y, with
		// z set to 0 in that case. Example: a 200x30 background and a 210x20 foreground give a
		// 210x30 frame.
		if(bgMesh != null && bgMesh.vertexCount > 0)
		{			
			center = bgMesh.bounds.center;
			size = bgMesh.bounds.size;
		}
		if(fgMesh != null && fgMesh.vertexCount > 0)
		{
			size = new Vector3(Mathf.Max(size.x, fgMesh.bounds.size.x), Mathf.Max(size.y, fgMesh.bounds.size.y), 0f);
		}
		
		if(CopyViewArea)
		{
       		View.Frame = new Bounds(center + ViewAreaOffset, size + ViewAreaPadding);
			
			View.Layout();
		}
		
		// With CopyViewArea off, the frame is left unchanged, but the clip is still recomputed
		// against it.
		UpdateClampModifier();
	}
}
