/*
 * Builds a scroll-list item from a toggle sprite button and a text label, each on its own child
 * object, keeping the button at the label's left edge and sizing its own frame to cover both. The
 * two accessors find or create their child by name and assign through their setters, which unhook
 * handlers from any old component and hook the new one. Button state changes are re-raised as
 * RadioButtonStateChange carrying IDNum and the label text. Whenever either child regenerates its
 * mesh, the layout and frame are recomputed.
 */
using UnityEngine;
using Propulsion;

[AddComponentMenu("Propulsion/GUI/Compound/Radio Button")]
[ExecuteInEditMode]
public class PropRadioButton : PropView,IPropScrollViewItem
{
	#region fields

	/// <summary>
	/// Sent with every state-change event so a listener can tell which item fired; the scroll list
	/// assigns it when it builds its items.
	/// </summary>
	public int 						IDNum;
	
	#endregion
	
	#region private vars
	
	protected PropToggleSpriteButton 	_toggleSpriteButton;
	protected PropLabel 				_label;
		
	#endregion
	
	#region events
	
	public event System.EventHandler RadioButtonStateChange;
	
	#endregion
	
	#region property accessors
	
	public PropToggleSpriteButton ToggleSpriteButton
	{
		get
		{
			if(_toggleSpriteButton != null)
			{
				return _toggleSpriteButton;	
			}
			
			// Find the game object containing the PropToggleSpriteButton
			Transform t = transform.FindChild("buttonObj");
			
			// With no child named "buttonObj", one is made at this item's world position and
			// parented here, so an empty item builds itself on first access.
			if( t == null )
			{
				GameObject g = new GameObject("buttonObj");
				t = g.transform;
				t.position = transform.position;
				t.parent = transform;
			}
			
			// Assigning through the setter rather than the field runs ConnectToggleButton before
			// returning; the next two lines read the getter, which now hits the cached field.
			ToggleSpriteButton = t.gameObject.FindOrAddComponent<PropToggleSpriteButton>();
			ToggleSpriteButton.CopyTriggerArea = true;
			ToggleSpriteButton.OverrideSpriteFrame = true;
				
			return _toggleSpriteButton;
		}
		set
		{
			// Leaving early on the same value stops handlers from being unhooked and hooked again
			// for no change.
			if (_toggleSpriteButton == value)
				return;
			
			if(_toggleSpriteButton!=null)
			{
				DisconnectToggleButton();
			}
			
			_toggleSpriteButton = value;

			if(_toggleSpriteButton!=null)
			{
				ConnectToggleButton();
			}

		}
	}
	
	public PropLabel Label
	{
		get
		{
			if(_label != null)
			{
				return _label;	
			}
			
			// Find the game object containing the PropLabel
			Transform t = transform.FindChild("labelObj");
			
			if( t == null )
			{
				GameObject g = new GameObject("labelObj");
				t = g.transform;
				t.position = gameObject.transform.position;
				t.parent = gameObject.transform;
			}

			Label = t.gameObject.FindOrAddComponent<PropLabel>();
			// Left-justified text, so the label grows rightward away from the button placed at its
			// left edge.
			Label.LabelText.Horizontal = PropText.HorizontalJustification.Left;
			Label.LabelText.ClampTextToFrame = true;
				
			return _label;
		}
		set
		{
			if (_label == value)
				return;
			
			if(_label!=null)
			{
				DisconnectLabel();
			}
			
			_label = value;

			if(_label!=null)
			{
				ConnectLabel();
			}
			
		}
	}
	
	#endregion

	#region public methods

	public Vector3 GetItemSize()
	{
		return Frame.size;
	}
	
	public void PositionItem(Vector3 pos)
	{
		transform.localPosition = pos;
	}
		
	public void ClampMesh(Bounds frame)
	{
		// The frame is given in this item's space; subtracting each child's local position moves
		// its center into that child's space, e.g. frame center (0,0,0) with the button at local
		// (-50,0,0) gives the button (50,0,0).
		ToggleSpriteButton.ClampMesh(new Bounds(frame.center - ToggleSpriteButton.transform.localPosition,frame.size));
		Label.ClampMesh(new Bounds(frame.center - Label.transform.localPosition,frame.size));
	}

	public void Show(bool show)
	{
		// The renderer is set before EnableColliders because that method only turns the trigger on
		// when the renderer is already enabled.
		ToggleSpriteButton.SpriteView.renderer.enabled=show;
		EnableColliders(show);
		Label.Show(show);
	}
	
	public void EnableColliders(bool collidersActive)
	{
		// if the collider exists and is different than the new one
		if(ToggleSpriteButton.TriggerArea && ToggleSpriteButton.TriggerArea.enabled!=collidersActive)
		{
			// A hidden sprite never gets a live trigger; when the renderer is disabled and true is
			// asked for, nothing changes.
			if(collidersActive && ToggleSpriteButton.SpriteView.renderer && ToggleSpriteButton.SpriteView.renderer.enabled)
			{
				ToggleSpriteButton.TriggerArea.enabled=true;
			}
			else if(!collidersActive)
			{
				ToggleSpriteButton.TriggerArea.enabled=false;
			}
		}
	}
	
	#endregion
	
	#region protected and private methods
	
	void OnEnable()
	{
		ConnectComponents();
	}
	
	void OnDisable()
	{
		DisconnectComponents();
	}
	
	void OnDrawGizmosSelected() 
	{					
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position+Frame.center,Frame.size);
	}
	
	protected virtual void ConnectComponents()
	{
		ConnectLabel();
		ConnectToggleButton();
	}
	
	protected virtual void DisconnectComponents()
	{
		DisconnectLabel();
		DisconnectToggleButton();
	}
	
	protected virtual void ConnectToggleButton()
	{
		// Removing before adding keeps one subscription even though this runs both from OnEnable
		// and from the setter.
		ToggleSpriteButton.ToggleButtonStateChange-=ButtonStateChanged;
		ToggleSpriteButton.ToggleButtonStateChange+=ButtonStateChanged;
		// rebound the size and position of this button to the sub-meshes; it changes when the visual state of the button changes		
		ToggleSpriteButton.SpriteView.generatedMesh-=SubMeshesChanged;
		ToggleSpriteButton.SpriteView.generatedMesh+=SubMeshesChanged;
	}
	
	protected virtual void DisconnectToggleButton()
	{
		ToggleSpriteButton.ToggleButtonStateChange-=ButtonStateChanged;
	}

	protected virtual void ConnectLabel()
	{
		Label.LabelText.textChanged-=LabelTextChanged;
		Label.LabelText.textChanged+=LabelTextChanged;
		// rebound the size and position of this button to the sub-meshes; it changes when the visual state of the button changes		
		Label.generatedMesh-=SubMeshesChanged;
		Label.generatedMesh+=SubMeshesChanged;
	}
	
	protected virtual void DisconnectLabel()
	{
		Label.LabelText.textChanged-=LabelTextChanged;
	}
	
	protected virtual void ButtonStateChanged(object sender, System.EventArgs e)
	{
		// Other EventArgs types are ignored, so no radio event is raised for them.
		if (e is ToggleButtonStateChangeArgs)
			OnRadioButtonStateChange(IDNum,((ToggleButtonStateChangeArgs)e).NewState);
	}
	
	protected virtual void LabelTextChanged(PropText propText)
	{
		
	}
	
	protected virtual void SubMeshesChanged(PropSpriteView spriteView)
	{
		// Position ToggleSpriteButton at the left(-) edge of Label width
		ToggleSpriteButton.transform.localPosition = new Vector3(-Label.View.Frame.extents.x, ToggleSpriteButton.transform.localPosition.y, ToggleSpriteButton.transform.localPosition.z);
		// Example: label 100 wide and button 20 wide puts the button at x = -50 and the label at x
		// = 10.
		Label.transform.localPosition = new Vector3(ToggleSpriteButton.SpriteView.View.Frame.extents.x, Label.transform.localPosition.y, Label.transform.localPosition.z);
		// The center is kept; width is the sum of both widths (120 in the example) and height and
		// depth take the larger of the two.
		Frame = new Bounds(Frame.center, new Vector3(ToggleSpriteButton.SpriteView.View.Frame.size.x + Label.View.Frame.size.x,Mathf.Max(ToggleSpriteButton.SpriteView.View.Frame.size.y,Label.View.Frame.size.y),Mathf.Max(ToggleSpriteButton.SpriteView.View.Frame.size.z,Label.View.Frame.size.z)));
	}
	
	protected virtual void OnRadioButtonStateChange(int idNum, ToggleButtonState newState)
	{
		if(RadioButtonStateChange!=null)
		{
			// Reading Label here may create the label child if it does not exist yet.
			RadioButtonStateChange(this, new RadioButtonStateChangeArgs(idNum, newState,Label.LabelText.Text));
		}	
	}
	
	#endregion
}
