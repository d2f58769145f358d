/*
 * Fills a radio-button scroll list at startup with six entries. All six are built from one shared
 * Hashtable of atlas names, materials and font, and only the Text key changes before each entry is
 * added.
 */
using UnityEngine;
using System.Collections;
using Propulsion;

public class RadioBtnScrollListTest : MonoBehaviour
{
	public Material ToggleSpriteMaterial;
	public Material LabelSpriteMaterial;
	public TextAsset FontAsset;
	public Material TextMaterial;
	
	public string ActiveStateAtlasName = "LumaLink/Gem_Blue_Unlit";
	public string InActiveStateAtlasName = "LumaLink/Gem_Green_Unlit";
	public string LabelSpriteAtlasName = "PropRadioBtnTest/white";
	
	
	private PropRadioButtonScrollList radionBtnList;
	
	// Use this for initialization
	void Start ()
	{
		GameObject go = new GameObject("RadioButtonScrollList");
		radionBtnList = go.AddComponent<PropRadioButtonScrollList>();
		
		CreateButtons();		
	}
	
	public void CreateButtons()
	{
		
		// Keys are plain strings, so a misspelt key goes unnoticed here; only Text differs between
		// the six calls below.
		Hashtable hashTable = new Hashtable();
		hashTable.Add("ActiveStateAtlasName", ActiveStateAtlasName);
		hashTable.Add("InActiveStateAtlasName", InActiveStateAtlasName);
		hashTable.Add("ToggleSpriteAtlasMaterial", ToggleSpriteMaterial);
		hashTable.Add("LabelSpriteAtlasName", LabelSpriteAtlasName);
		hashTable.Add("LabelSpriteMaterial", LabelSpriteMaterial);
		hashTable.Add("FontAsset", FontAsset);
		hashTable.Add("TextMaterial", TextMaterial);
		
		// Add is used only for the first label because Hashtable.Add throws when the key already
		// exists; later labels overwrite it through the indexer.
		hashTable.Add("Text", "These are");
		radionBtnList.AddButtonToScrollList(new RadioButtonStruct(hashTable));
		
		hashTable["Text"] =  "not the";
		radionBtnList.AddButtonToScrollList(new RadioButtonStruct(hashTable));
		
		hashTable["Text"] =  "droids you";
		radionBtnList.AddButtonToScrollList(new RadioButtonStruct(hashTable));
		
		hashTable["Text"] =  "are looking";
		radionBtnList.AddButtonToScrollList(new RadioButtonStruct(hashTable));
		
		hashTable["Text"] =  "for *wave*";
		radionBtnList.AddButtonToScrollList(new RadioButtonStruct(hashTable));
		
		hashTable["Text"] =  "Move on";
		radionBtnList.AddButtonToScrollList(new RadioButtonStruct(hashTable));
		
		// Centered at the origin with size 200 by 200, the view spans -100 to 100 on x and y.
		radionBtnList.SetScrollView(new Bounds(Vector3.zero, new Vector3 (200,200,0)));
		radionBtnList.SetScrollListSize(true, 0);
	}
}
