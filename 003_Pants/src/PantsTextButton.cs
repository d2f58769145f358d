/*
 * A text button made of lazily created parts: a PropView on this object, a "Button" child with a
 * sprite button, and a "Button Text" child under that. It runs in edit mode, so touching the
 * properties in the editor can add these children. Setting View disconnects the old view before
 * connecting the new one, and the getter finds or adds one on first use.
 */
using UnityEngine;
using Propulsion;
using Common;

[ExecuteInEditMode]
public class PantsTextButton : MonoBehaviour
{
	protected PropView _view;
	public virtual PropView View
	{
		get
		{
			// Assigned through the setter rather than the field, so ConnectView runs for a view
			// found or added here.
			if (_view != null) return _view;
			
			View = gameObject.FindOrAddComponent<PropView>();
			return _view;
		}
		
		set
		{
			// Assigning the current view again skips the disconnect/connect pair.
			if (_view == value) return;
			
			if (_view != null)
			{
				DisconnectView();
			}
			
			_view = value;
			if (_view != null)
			{
				ConnectView();
			}
		}
	}

	protected PropButtonSpriteView button = null;
	public virtual PropButtonSpriteView Button
	{
		get
		{
			if (button != null) return button;
			
			button = gameObject.AddChildComponent<PropButtonSpriteView>("Button");
			return button;
		}
	}

	protected PropBitmapFontText buttonText = null;
	public virtual PropBitmapFontText ButtonText
	{
		get
		{
			if (buttonText != null) return buttonText;
			
			buttonText       = Button.gameObject.AddChildComponent<PropBitmapFontText>("Button Text");
			return buttonText;
		}
	}
	
	/// <summary>
	/// Uses the button and buttonText fields directly, so Button and ButtonText must have been read
	/// first to create them.
	/// </summary>
	protected virtual void OnGeneratedMesh(PropSpriteView sender)
	{
		button.Sprite.UpdateMesh();
		buttonText.UpdateMesh();
	}
	
	protected virtual void ConnectView()
	{
	}
	
	protected virtual void DisconnectView()
	{
	}
}
