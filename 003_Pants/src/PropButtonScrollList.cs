/*
 * Builds and manages a list of buttons inside a child PropScrollListView named "ScrollList",
 * creating that child under this transform when none is found. Buttons come either from
 * PopulateButtons, which instantiates ButtonPrefab ButtonCount times, or one at a time from
 * AddButtonToScrollList, which can assemble a PropButtonSpriteView from atlas names, a material
 * and a message target. Each path appends GameObjects to ScrollList.ObjectContents and then asks
 * the list to PopulateScrollArea. OnEnable connects the list, and OnDisable clears its didScroll
 * callback and zeroes the count.
 */
using UnityEngine;
using System.Collections.Generic;
using Propulsion;

[ExecuteInEditMode]
public class PropButtonScrollList : MonoBehaviour
{
	[SerializeField] protected PropScrollListView _scrollList = null;
	public PropScrollListView ScrollList {
		get {
			// The cached reference is returned first. Otherwise only direct children are searched
			// for one named "ScrollList", and a new child is created at this object's world
			// position when none matches. The result is assigned through the setter, not the
			// field, so ConnectScrollList runs on it.
			if(_scrollList != null) return _scrollList;
			
			GameObject scrollListGO = null;
			foreach(Transform child in transform)
			{
				if(child.name == "ScrollList")
				{
					scrollListGO = child.gameObject;
					break;
				}
			}
			
			if(scrollListGO == null)
			{
				scrollListGO = new GameObject("ScrollList");
				scrollListGO.transform.position = transform.position;
				scrollListGO.transform.parent = transform;
			}
			
			ScrollList = scrollListGO.FindOrAddComponent<PropScrollListView>();
			
			return _scrollList;
		}
		
		set {
			// ConnectScrollList assigns ScrollList to itself. By the time the setter runs, the
			// getter has already stored the value, so this check returns at once and the
			// assignment does not loop.
			if(_scrollList == value) return;
			
			if(_scrollList != null)
				DisconnectScrollList();
			
			_scrollList = value;
		
			if(_scrollList != null)
				ConnectScrollList();
		}
	}
	
	/// <summary>
	/// This field is not serialized, so it is zero after every load. OnEnable restores it from
	/// ObjectContents, and OnDisable sets it back to zero.
	/// </summary>
	protected int _buttonCount = 0;
	public int ButtonCount{
		get {
			return _buttonCount;
		}
		set {
			if(_buttonCount == value) return;
			
			_buttonCount = value;
		}
	}
	
	[SerializeField] protected GameObject _buttonPrefab = null;
	public GameObject ButtonPrefab {
		get {
			return _buttonPrefab;
		}
		set {
			if(_buttonPrefab == value) return;
			_buttonPrefab = value;
		}
	}
	
	[SerializeField] protected Material _buttonMaterial = null;
	public Material ButtonMaterial {
		get {
			return _buttonMaterial;
		}
		set {
			if(_buttonMaterial == value) return;
			_buttonMaterial = value;
		}
	}

	//********************************
	// MonoBehaviour methods
	//********************************
	protected virtual void OnEnable()
	{
		ConnectScrollList();
		
		// HACK: need to check if OnEnable is being called b/c of a recompile
		// 		if it's a recompile, update the button count so that the objectContents
		//		don't get destroyed
		if(ScrollList.ObjectContents != null)
		{
			ButtonCount = ScrollList.ObjectContents.Count;
		}
	}
	
	protected virtual void OnDisable()
	{
		DisconnectScrollList();
		ButtonCount = 0;
	}
	
	//********************************
	// API 
	//********************************
	public virtual void ConnectScrollList()
	{
		// calling the ScrollList getter will create one if it doesn't already exist
		ScrollList = ScrollList;
	}
	
	public virtual void DisconnectScrollList()
	{
		// Reading ScrollList here can itself create the child list when it is missing.
		ScrollList.didScroll = null;
	}
	
	/// <summary>
	/// PopulateButtons adds to ObjectContents without clearing it. Calling Init twice therefore
	/// appends a second set of numButtons instances.
	/// </summary>
	public void Init(int numButtons, GameObject button)
	{
		ButtonCount = numButtons;
		ButtonPrefab = button;
		
		PopulateButtons();
	}
	
	public void SetScrollView(Bounds frame)
	{
		ScrollList.View.Frame = frame;
		ScrollList.ScreenRect = ScrollList.View.ScreenRect;
	}
	
	/// <summary>
	/// Only one scroll axis is enabled, and only that axis's padding is set; the other axis keeps
	/// its previous padding. Example: SetScrollListSize(true, 10) turns on vertical scrolling with
	/// YPadding 10 and leaves XPadding untouched.
	/// </summary>
	public void SetScrollListSize(bool verticalList, int spaceBetweenItems)
	{
		ScrollList.AutoGenerateScrollSize = true;
		
		if(verticalList)
		{
			// set the XProperties
			ScrollList.ScrollsHorizontally = false;
			ScrollList.ScrollsVertically = true;
			ScrollList.YPadding = spaceBetweenItems;				
		}
		else
		{
			// HORIZONTAL LIST
			// set the XProperties
			ScrollList.ScrollsHorizontally = true;
			ScrollList.ScrollsVertically = false;
			ScrollList.XPadding = spaceBetweenItems;
		}
		
		ScrollList.PopulateScrollArea();
	}
	
	public void PopulateButtons()
	{
		// With a null ButtonPrefab the loop still runs but adds nothing, and the scroll area is
		// still repopulated.
		for(var i = 0; i < ButtonCount; i++)
		{
			if(ButtonPrefab != null)
			{
				GameObject instantiatedButton = (GameObject)Instantiate(ButtonPrefab);
				
				ScrollList.ObjectContents.Add(instantiatedButton);
			}
		}
		
		ScrollList.PopulateScrollArea();
	}	
	
	public void ResetScrollList()
	{
		ScrollList.Contents = null;
		ScrollList.ObjectContents = new List<GameObject>();
		
		// The child count is read once, and child 0 is destroyed on each pass. DestroyImmediate
		// detaches the child at once and the remaining children shift down, so indexing by i would
		// skip half of them.
		int numButtons = this.ScrollList.Scroller.childCount;
		for(int i = 0; i < numButtons; i++)
		{
			DestroyImmediate(this.ScrollList.Scroller.GetChild(0).gameObject);
		}
	}
	
	// add a new, custom button
	public void AddButtonToScrollList(GameObject button)
	{		
		// When ObjectContents is null the button is not stored, but ButtonCount still increases.
		if(ScrollList.ObjectContents != null)
			ScrollList.ObjectContents.Add(button);
		ButtonCount++;
		
		ScrollList.PopulateScrollArea();
	}
	
	public void AddButtonToScrollList(string unpressedAtlasName, string pressedAtlasName, Material mat, GameObject scriptToCall, string methodToRun)
	{
		// An empty string is sent as the message argument.
		AddButtonToScrollList(unpressedAtlasName,
								  pressedAtlasName,
								  mat,
								  scriptToCall,
								  methodToRun,
								  string.Empty);
	}
	
	public void AddButtonToScrollList(string unpressedAtlasName, string pressedAtlasName, Material mat, GameObject scriptToCall, string methodToRun, string stringToPass)
	{
		GameObject buttonGO = new GameObject("Button");
		PropButtonSpriteView buttonCtrl = buttonGO.FindOrAddComponent<PropButtonSpriteView>();
		// When sprite states are enabled, the sprite index follows the control state's number.
		// State values 0 and 1 therefore show the unpressed atlas entry, and 2 shows the pressed
		// one.
		buttonCtrl.Sprite.SetAtlasNameAtIndex(unpressedAtlasName,0);
		buttonCtrl.Sprite.SetAtlasNameAtIndex(unpressedAtlasName,1);
		buttonCtrl.Sprite.SetAtlasNameAtIndex(pressedAtlasName,2);
		
		// sharedMaterial assigns the given material object itself, with no per-renderer instance.
		buttonCtrl.MeshGenerator.renderer.sharedMaterial = mat;
		
		buttonCtrl.Trigger.ScriptToCall = scriptToCall;
		buttonCtrl.Trigger.MethodToRun = methodToRun;
		buttonCtrl.Trigger.StringToPass = stringToPass;
		buttonCtrl.MeshGenerator.GenerateMesh();
		
		AddButtonToScrollList(buttonGO);
	}
	
}
