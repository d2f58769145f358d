using System;
using UnityEngine;

/// <summary>
/// Text component that holds a string with its justification and spacing settings and can receive keyboard input.
/// </summary>
public class PropText : MonoBehaviour, IPropKeyboard
{
	/// <summary>
	/// Type of horizontal justification.
	/// </summary>
	public enum HorizontalJustification
	{
		/// <summary>
		/// Left-justified.
		/// </summary>
		Left = 0,
		/// <summary>
		/// Centered.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Right-justified.
		/// </summary>
		Right = 2,
	}

	/// <summary>
	/// Type of vertical justification.
	/// </summary>
	public enum VerticalJustification
	{
		/// <summary>
		/// Top-justified.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Centered.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Bottom-justified.
		/// </summary>
		Bottom = 2,
	}

	/// <summary>
	/// The text has changed.
	/// </summary>
	public Action<PropText> textChanged;

	/// <summary>
	/// The string value.
	/// </summary>
	[SerializeField] protected string _text;
	
	/// <summary>
	/// How the text should be justified horizontally.
	/// </summary>
	[SerializeField] protected HorizontalJustification _horizontalJustification;
	
	/// <summary>
	/// How the text should be justified vertically.
	/// </summary>
	[SerializeField] protected VerticalJustification _verticalJustification = VerticalJustification.Center;
	
	/// <summary>
	/// Should the text render as multiple lines?
	/// </summary>
	[SerializeField] protected bool _multiline = true;
	
	/// <summary>
	/// The scale for each glyph in the font.
	/// </summary>
	[SerializeField] protected float _characterSize = 1f;
	
	/// <summary>
	/// Percentage for glyph spacing adjustment (the default is 1).
	/// </summary>
	[SerializeField] protected float _characterSpacing = 1f;
	
	/// <summary>
	/// Percentage for line spacing adjustment.
	/// </summary>
	[SerializeField] protected float _lineSpacing = 1f;

	/// <summary>
	/// The string value.
	/// </summary>
	public virtual string Text
	{
		get
		{
			return _text;
		}
		set
		{
			// Equal text, or text rejected by AllowInput, changes nothing and raises no events.
			// string.Compare treats two nulls as equal, but null and an empty string as different.
			if (string.Compare(_text, value) == 0 || !AllowInput(value))
			{
				return;
			}
			
			// The field is stored before the TextChanged hook and the textChanged event run, and
			// the hook runs first, so both see the new value.
			_text = value;
			TextChanged();

			if (textChanged != null)
				textChanged(this);
		}
	}
	
	/// <summary>
	/// How the text should be justified horizontally.
	/// </summary>
	public HorizontalJustification Horizontal
	{
		get
		{
			return _horizontalJustification;
		}
		set
		{
			_horizontalJustification = value;
		}
	}
	
	/// <summary>
	/// How the text should be justified vertically.
	/// </summary>
	public VerticalJustification Vertical
	{
		get
		{
			return _verticalJustification;
		}
		set
		{
			_verticalJustification = value;
		}
	}
	
	/// <summary>
	/// Should the text render as multiple lines?
	/// </summary>
	public bool Multiline
	{
		get
		{
			return _multiline;
		}
		set
		{
			_multiline = value;
		}
	}

	/// <summary>
	/// The scale for each glyph in the font.
	/// </summary>
	public float CharacterSize
	{
		get
		{
			return _characterSize;
		}
		set
		{
			_characterSize = value;
		}
	}
	
	/// <summary>
	/// Percentage for glyph spacing adjustment 
	/// </summary>
	public float CharacterSpacing
	{
		get
		{
			return _characterSpacing;
		}
		set
		{
			_characterSpacing = value;
		}
	}
	
	/// <summary>
	/// Percentage for line spacing adjustment
	/// </summary>
	public float LineSpacing
	{
		get
		{
			return _lineSpacing;
		}
		set
		{
			// The value is clamped to at least 0.1, so line spacing never reaches zero or goes
			// negative.
			_lineSpacing = Mathf.Max(value, .1f);
		}
	}

	/// <summary>
	/// Callback for PropKeyboardManager that auto-assigns the input.
	/// </summary>
	/// <param name="inputString">
	/// A <see cref="System.String"/>
	/// </param>
	public virtual void KeyboardInput(string inputString)
	{
		// Input goes through Text, so AllowInput filtering and the change events apply to keyboard
		// input too.
		Text = inputString;
	}
	
	/// <summary>
	/// Allows for negating the text input.
	/// </summary>
	protected virtual bool AllowInput(string text)
	{
		// Override this to reject input. Returning false leaves Text unchanged.
		return true;
	}

	/// <summary>
	/// Callback when the string has changed.
	/// </summary>
	protected virtual void TextChanged()
	{
		
	}
}
