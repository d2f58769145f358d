using System;
using UnityEngine;

/// <summary>
/// Class for maintaining kerning data.
/// </summary>
public class PropKerning
{
	/// <summary>
	/// The first character.
	/// </summary>
	[SerializeField] protected int _first;
	/// <summary>
	/// The second character.
	/// </summary>
	[SerializeField] protected int _second;
	/// <summary>
	/// The number of pixels to adjust by.
	/// </summary>
	[SerializeField] protected int _amount;

	/// <summary>
	/// Initializes a new instance of the <see cref="PropKerning"/> class.
	/// </summary>
	public PropKerning()
	{
		
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="PropKerning"/> class.
	/// </summary>
	/// <param name='data'>
	/// The kerning data.
	/// </param>
	public PropKerning(string data)
	{
		// Expects space-separated key=value tokens such as "first=65 second=86 amount=-2". Unknown
		// or empty tokens are skipped, and a missing key leaves that field at zero.
		string[] properties = data.Split(' ');
		
		foreach(string pair in properties)
		{
			if (pair.StartsWith("first="))
			{
				// Convert.ToInt32 throws on a non-numeric value, so one bad token stops
				// construction.
				First = System.Convert.ToInt32(GetPropertyValue(pair));
			}
			else if (pair.StartsWith("second="))
			{
				Second = System.Convert.ToInt32(GetPropertyValue(pair));
			}
			else if (pair.StartsWith("amount="))
			{
				Amount = System.Convert.ToInt32(GetPropertyValue(pair));	
			}
		}
	}

	/// <summary>
	/// Gets or sets the first character.
	/// </summary>
	/// <value>
	/// The first character.
	/// </value>
	public int First
	{
		get
		{
			return _first;
		}
		set
		{
			_first = value;
		}
	}

	/// <summary>
	/// Gets or sets the second character.
	/// </summary>
	/// <value>
	/// The second character.
	/// </value>
	public int Second
	{
		get
		{
			return _second;
		}
		set
		{
			_second = value;
		}
	}

	/// <summary>
	/// Gets or sets the amount.
	/// </summary>
	/// <value>
	/// The amount.
	/// </value>
	public int Amount
	{
		get
		{
			return _amount;
		}
		set
		{
			_amount = value;
		}
	}
	
	/// <summary>
	/// Parse the value from the property string (ie. after the = ).
	/// </summary>
	/// <returns>
	/// The property value.
	/// </returns>
	/// <param name='pair'>
	/// The property pair.
	/// </param>
	private string GetPropertyValue(string pair)
	{
		// Only the text between the first and second '=' is returned. A token like "first=" gives
		// an empty string, which Convert.ToInt32 rejects.
		string[] pairs = pair.Split('=');
		return pairs[1];
	}
	
	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="PropKerning"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents the current <see cref="PropKerning"/>.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[Prop_Kerning] first={0}, second={1}, amount={2}", First, Second, Amount);
	}
}
