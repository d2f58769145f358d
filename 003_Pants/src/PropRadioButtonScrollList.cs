/*
 * Manages a scroll list of PropRadioButton items held by a PropScrollListView on a child named
 * "ScrollList", found or created on first access. The list is filled either by instancing
 * ButtonPrefab ButtonCount times or by building single buttons from a RadioButtonStruct. Each
 * button's RadioButtonStateChange is handled here: the newest state for its ID goes into
 * ButtonStates and the same args are forwarded as RadioButtonToggle. OnEnable takes ButtonCount
 * from the list contents and hooks all buttons; OnDisable unhooks them and zeroes the count.
 */
using UnityEngine;
using System.Collections.Generic;
using Propulsion;

[ExecuteInEditMode]
public class PropRadioButtonScrollList : MonoBehaviour
{
	#region private vars
	
	[SerializeField]
	protected PropScrollListView 			_scrollList;
	/// <summary>
	/// Not serialized; recomputed in OnEnable and used as the next ID in AddButtonToScrollList.
	/// </summary>
	protected int							_buttonCount;
	[SerializeField]
	protected GameObject					_buttonPrefab;
	/// <summary>
	/// Holds the last reported state per button ID; ResetScrollList leaves it as it is.
	/// </summary>
	protected Dictionary<int,ToggleButtonState> _buttonStates = new Dictionary<int, ToggleButtonState>();
	
	#endregion
	
	#region events
	
	public event System.EventHandler 		RadioButtonToggle;
	
	#endregion
	
	#region property accessors

	public Dictionary<int,ToggleButtonState> ButtonStates
	{
		get	{ return _buttonStates; }
	}
	
	public PropScrollListView ScrollList
	{
		get
		{
			if(_scrollList != null)
			{
				return _scrollList;	
			}
			
			GameObject g = null;
			// Only direct children are searched.
			foreach(Transform t in transform)
			{
				if(t.name=="ScrollList")
				{
					g=t.gameObject;
					break;
				}
			}
			
			// find the game object containing the PropScrollListView
			if( g == null )
			{
				g = new GameObject("ScrollList");
				g.transform.position = transform.position;
				g.transform.parent = transform;
			}

			// The setter stores the field before calling ConnectScrollList, whose self-assignment
			// then reads the cached field and returns on equality, so this does not recurse.
			ScrollList = g.FindOrAddComponent<PropScrollListView>();
				
			return _scrollList;
		}
		set
		{
			if (_scrollList == value)
				return;
			
			if(_scrollList != null)
			{
				DisconnectScrollList();
			}
			
			_scrollList = value;

			if(_scrollList != null)
			{
				ConnectScrollList();
			}	
		}
	}
	
	public int ButtonCount
	{
		get{ return _buttonCount; }
		set
		{
			if(_buttonCount == value)
				return;
			
			_buttonCount = value;
		}
	}
	
	public GameObject ButtonPrefab
	{
		get{ return _buttonPrefab; }
		set
		{
			if(_buttonPrefab == value)
				return;
			
			_buttonPrefab = value;
		}
	}
	
	#endregion
	
	#region MonoBehavior methods
	
	protected virtual void OnEnable()
	{
		ConnectScrollList();

		if(ScrollList.ObjectContents!=null)
		{
			ButtonCount = ScrollList.ObjectContents.Count;
		}
		
		ConnectRadioListeners();
	}
	
	protected virtual void OnDisable()
	{
		DisconnectRadioListeners();
		
		DisconnectScrollList();	
		
		// Zeroed so the next OnEnable recounts from the list contents.
		ButtonCount = 0;
	}
		
	#endregion
	
	#region public methods
	
	public virtual void ConnectScrollList()
	{
		// Self-assignment forces the getter to find or create the list; the setter then returns
		// early because the value matches.
		ScrollList = ScrollList;
	}
	
	public virtual void DisconnectScrollList()
	{
	}
	
	public void SetScrollView(Bounds frame)
	{
		ScrollList.View.Frame = frame;
		// ScreenRect is read back from the view after the frame is set, so these two lines must
		// keep this order.
		ScrollList.ScreenRect = ScrollList.View.ScreenRect;
	}
		
	public void SetScrollListSize(bool verticalList, int spaceBetweenItems)
	{
		ScrollList.AutoGenerateScrollSize=true;
		
		// The gap goes into the padding on the scrolling axis only; the other axis's padding is
		// left untouched.
		if(verticalList)
		{
			ScrollList.ScrollsHorizontally=false; 
			ScrollList.ScrollsVertically=true;
			ScrollList.YPadding=spaceBetweenItems;
			
		}
		else
		{
			ScrollList.ScrollsHorizontally=true; 
			ScrollList.ScrollsVertically=false;
			ScrollList.XPadding=spaceBetweenItems;			
		}
		
		// align the scroll list view to the new size
		ScrollList.PopulateScrollArea();
	}
		
	public void CreateListFromPrefab()
	{
		if(ButtonPrefab!=null)
		{			
			// add a new button to the scroll list for each counted button
			for(int i=0;i<ButtonCount;i++)
			{
				// IDs come from the loop index; each new instance gets its own.
				GameObject g = (GameObject)Instantiate(ButtonPrefab);
				ScrollList.ObjectContents.Add(g);
				PropRadioButton propRadioButton = g.GetComponent<PropRadioButton>();
				
				if(propRadioButton!=null)
				{
					propRadioButton.IDNum=i;
					propRadioButton.RadioButtonStateChange+=ButtonToggle;
				}
			}

			ScrollList.PopulateScrollArea();
		}
		else
		{
			Debug.LogWarning("WARNING: ("+gameObject.name+") Trying to add PropRadioButtons to the scroll list but the prefab is null."
				+"The prefab needs to be set if you are going to populate the list this way.");
		}
	}
	
	public void ResetScrollList()
	{
		// Handlers are removed first, while the buttons can still be reached through
		// ObjectContents, since the next lines drop those references.
		for(int i=0;i<ScrollList.ObjectContents.Count;i++)
		{
			PropRadioButton propRadioButton = ScrollList.ObjectContents[i].GetComponent<PropRadioButton>();
			
			if(propRadioButton!=null)
			{
				propRadioButton.RadioButtonStateChange-=ButtonToggle;
			}
		}
		
		// destroy all the children asosciated with the list, clear all the lists too
		ScrollList.Contents=null;
		ScrollList.ObjectContents=new List<GameObject>();
		// Object.Destroy is deferred to the end of the frame, so the children stay in place during
		// the loop and each is reached by its own index.
		for(int i=ScrollList.Scroller.childCount,j=0;j<i;j++)
		{
			Object.Destroy(ScrollList.Scroller.GetChild(j).gameObject);
		}		
	}
	
	public void AddButtonToScrollList(RadioButtonStruct radioButtonStruct)
	{	
		// add a un disabled radio button
		GameObject g = new GameObject("RadioButton");
		PropRadioButton radioButton = g.FindOrAddComponent<PropRadioButton>();
							
		// Atlas index 0 holds the inactive look and index 1 the active look.
		radioButton.ToggleSpriteButton.SpriteView.Sprite.SetAtlasNameAtIndex(radioButtonStruct.InActiveStateAtlasName,0);				
		radioButton.ToggleSpriteButton.SpriteView.Sprite.SetAtlasNameAtIndex(radioButtonStruct.ActiveStateAtlasName,1);
		
		radioButton.ToggleSpriteButton.SpriteView.MeshGenerator.renderer.sharedMaterial = radioButtonStruct.ToggleSpriteAtlasMaterial;
		
		radioButton.ToggleSpriteButton.Trigger.ScriptToCall = radioButtonStruct.ScriptToCall;
		radioButton.ToggleSpriteButton.Trigger.MethodToRun = radioButtonStruct.MethodToRun;
		radioButton.ToggleSpriteButton.Trigger.StringToPass = radioButtonStruct.StringToPass;
		
		radioButton.Label.Sprite.SetAtlasNameAtIndex(radioButtonStruct.LabelSpriteAtlasName,0);
		radioButton.Label.MeshGenerator.renderer.sharedMaterial = radioButtonStruct.LabelSpriteMaterial;
		
		radioButton.Label.LabelText.FontAsset = radioButtonStruct.FontAsset;
		radioButton.Label.LabelText.TextMeshRenderer.sharedMaterial = radioButtonStruct.TextMaterial;
		radioButton.Label.LabelText.Text = radioButtonStruct.Text;

		// Meshes are generated only after every sprite, material and text has been set, so they
		// reflect the final content.
		radioButton.ToggleSpriteButton.SpriteView.MeshGenerator.GenerateMesh();
		radioButton.Label.MeshGenerator.GenerateMesh();
		
		// The ID is the count before it is incremented: with 3 buttons the new one gets ID 3 and
		// the count becomes 4.
		radioButton.IDNum=ButtonCount;

		// With no contents list the button is still created and counted but not added to the
		// scroll list.
		if(ScrollList.ObjectContents!=null)
		{
			ScrollList.ObjectContents.Add(g);
		}

		ButtonCount++;
		radioButton.RadioButtonStateChange+=ButtonToggle;
		
		// align the scroll list view to the new item(s)
		ScrollList.PopulateScrollArea();
	}
	
	#endregion
	
	#region protected and private methods
	
	protected virtual void ConnectRadioListeners()
	{
		for(int i=0;i<ScrollList.ObjectContents.Count;i++)
		{
			PropRadioButton propRadioButton = ScrollList.ObjectContents[i].GetComponent<PropRadioButton>();
			
			if(propRadioButton!=null)
			{
				propRadioButton.RadioButtonStateChange+=ButtonToggle;
			}
		}
	}
	
	protected virtual void DisconnectRadioListeners()
	{
		for(int i=0;i<ScrollList.ObjectContents.Count;i++)
		{
			PropRadioButton propRadioButton = ScrollList.ObjectContents[i].GetComponent<PropRadioButton>();
			
			if(propRadioButton!=null)
			{
				propRadioButton.RadioButtonStateChange-=ButtonToggle;
			}
		}
	}

	protected virtual void ButtonToggle(object sender, System.EventArgs e)
	{
		RadioButtonStateChangeArgs args= e as RadioButtonStateChangeArgs;
		
		if (args!=null )
		{
			int buttonID = args.IDNum;
			
			ToggleButtonState buttonState = args.NewState;
			
			// Adds a new ID or overwrites it: if ID 2 reports Active and then Inactive, the entry
			// ends as Inactive.
			if( _buttonStates.ContainsKey(buttonID))
			{
				_buttonStates[buttonID]= buttonState;
			}	
			else
			{
				_buttonStates.Add(buttonID, buttonState);
			}	
			
			OnRadioButtonToggle(args);
		}
	}
	
	protected virtual void OnRadioButtonToggle(RadioButtonStateChangeArgs e)
	{
		if(RadioButtonToggle!=null)
		{
			// The sender is this list, not the button; the button's own args are passed on
			// unchanged.
			RadioButtonToggle(this, e);
		}	
	}
	
	#endregion
}
