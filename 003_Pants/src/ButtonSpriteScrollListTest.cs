/*
 * Builds a test scroll list at startup: a new object gets a PropButtonScrollList filled with seven
 * identical buttons, then a view rectangle and list size are set.
 */
using UnityEngine;
using Propulsion;

public class ButtonSpriteScrollListTest : MonoBehaviour
{
	public Material ButtonMaterial;
	public string NormalStateAtlasName = "Tutorial/btn_generic@2x";
	public string ActiveStateAtlasName = "Tutorial/btn_generic_selected@2x";
	
	private PropButtonScrollList buttonList;
	
	// Use this for initialization
	void Start ()
	{
		GameObject go = new GameObject("ButtonScrollList");
		buttonList = go.AddComponent<PropButtonScrollList>();
		
		CreateButtons();		
	}
	
	public void CreateButtons()
	{
		for (int i = 0; i < 7; i++)
		{
			// Each button gets this object and the string ButtonTest, which matches the name of
			// the logging method below.
			buttonList.AddButtonToScrollList(NormalStateAtlasName, ActiveStateAtlasName, ButtonMaterial, gameObject, "ButtonTest");
		}
		// Center (250,150) with size (500,300) gives a view spanning x 0 to 500 and y 0 to 300.
		buttonList.SetScrollView(new Bounds(new Vector3(250,150,0), new Vector3 (500,300,0)));
		buttonList.SetScrollListSize(true, 5);
	}
	
	public void ButtonTest()
	{
		Debug.Log("ButtonTest");
	}
}
