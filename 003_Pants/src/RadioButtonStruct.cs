/*
 * Unpacks a Hashtable of radio-button settings into typed fields: atlas names for the two toggle
 * states and the label sprite, materials, the message target and method with its string, a font
 * asset, a text material and the label text. Each key is copied only when present and of the
 * expected type. Otherwise strings become String.Empty and object references become null, so
 * strings set by this constructor are never null. A null table throws at the first Contains call.
 */
using System;
using UnityEngine;
using System.Collections;

public struct RadioButtonStruct 
{
	public RadioButtonStruct(Hashtable radioButtonHashTable) 
	{
		// The is check rejects a stored null as well as a wrong type, so the following as cast
		// cannot yield null.
		if(radioButtonHashTable.Contains("ActiveStateAtlasName") &&
			radioButtonHashTable["ActiveStateAtlasName"] is string) 
		{
			this.ActiveStateAtlasName = radioButtonHashTable["ActiveStateAtlasName"] as string;
		}
		else
		{
			this.ActiveStateAtlasName = string.Empty;
		}
		
		if(radioButtonHashTable.Contains("InActiveStateAtlasName") &&
			radioButtonHashTable["InActiveStateAtlasName"] is string) 
		{
			this.InActiveStateAtlasName = radioButtonHashTable["InActiveStateAtlasName"] as string;
		}
		else
		{
			this.InActiveStateAtlasName = string.Empty;
		}
		
		
		// Keys are matched as exact, case-sensitive strings, so a key differing only in letter
		// case is treated as absent.
		if(radioButtonHashTable.Contains("ToggleSpriteAtlasMaterial") &&
			radioButtonHashTable["ToggleSpriteAtlasMaterial"] is Material) 
		{
			this.ToggleSpriteAtlasMaterial = radioButtonHashTable["ToggleSpriteAtlasMaterial"] as Material;
		}
		else
		{
			this.ToggleSpriteAtlasMaterial = null;
		}
		
		
		// Only a GameObject is accepted here. A component stored under this key is ignored, and
		// ScriptToCall stays null.
		if(radioButtonHashTable.Contains("ScriptToCall") &&
			radioButtonHashTable["ScriptToCall"] is GameObject) 
		{
			this.ScriptToCall = radioButtonHashTable["ScriptToCall"] as GameObject;
		}
		else
		{
			this.ScriptToCall = null;
		}
		
		
		if(radioButtonHashTable.Contains("MethodToRun") &&
			radioButtonHashTable["MethodToRun"] is string) 
		{
			this.MethodToRun = radioButtonHashTable["MethodToRun"] as string;
		}
		else
		{
			this.MethodToRun = String.Empty;
		}
		
		if(radioButtonHashTable.Contains("StringToPass") &&
			radioButtonHashTable["StringToPass"] is string) 
		{
			this.StringToPass = radioButtonHashTable["StringToPass"] as string;
		}
		else
		{
			this.StringToPass = String.Empty;
		}
		
		if(radioButtonHashTable.Contains("LabelSpriteAtlasName") &&
			radioButtonHashTable["LabelSpriteAtlasName"] is string) 
		{
			this.LabelSpriteAtlasName = radioButtonHashTable["LabelSpriteAtlasName"] as string;
		}
		else
		{
			this.LabelSpriteAtlasName = String.Empty;
		}
		
		
		if(radioButtonHashTable.Contains("LabelSpriteMaterial") &&
			radioButtonHashTable["LabelSpriteMaterial"] is Material) 
		{
			this.LabelSpriteMaterial = radioButtonHashTable["LabelSpriteMaterial"] as Material;
		}
		else
		{
			this.LabelSpriteMaterial = null;
		}
		
		
		// The font must be stored as a TextAsset. Any other object type leaves FontAsset null.
		if(radioButtonHashTable.Contains("FontAsset") &&
			radioButtonHashTable["FontAsset"] is TextAsset) 
		{
			this.FontAsset = radioButtonHashTable["FontAsset"] as TextAsset;
		}
		else
		{
			this.FontAsset = null;
		}
		
		
		if(radioButtonHashTable.Contains("TextMaterial") &&
			radioButtonHashTable["TextMaterial"] is Material) 
		{
			this.TextMaterial = radioButtonHashTable["TextMaterial"] as Material;
		}
		else
		{
			this.TextMaterial = null;
		}
		
		// Example: a table holding the integer 5 under "Text" leaves Text as String.Empty, because
		// 5 is not a string.
		if(radioButtonHashTable.Contains("Text") &&
			radioButtonHashTable["Text"] is string) 
		{
			this.Text = radioButtonHashTable["Text"] as string;
		}
		else
		{
			this.Text = String.Empty;
		}
	}
	
	/// <summary>
	/// As a struct, every assignment copies all eleven fields, so changing a copy leaves the
	/// original unchanged. default(RadioButtonStruct) skips the constructor and leaves these
	/// strings null.
	/// </summary>
	public string ActiveStateAtlasName;
	public string InActiveStateAtlasName;
	public Material ToggleSpriteAtlasMaterial;
	public GameObject ScriptToCall;
	public string MethodToRun;
	public string StringToPass;
	public string LabelSpriteAtlasName;
	public Material LabelSpriteMaterial;
	public TextAsset FontAsset;
	public Material TextMaterial;
	public string Text;
}
