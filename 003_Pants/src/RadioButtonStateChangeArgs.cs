using UnityEngine;
using System;
using Propulsion;

/// <summary>
/// Event data for a radio button change: button id, new state and its text.
/// </summary>
public class RadioButtonStateChangeArgs : EventArgs
{
	public int IDNum; // for storing IDNums of the buttons in a controller
	public ToggleButtonState NewState;
	public string Text;
	public RadioButtonStateChangeArgs(int idNum, ToggleButtonState newState, string text)
	{
		IDNum = idNum;
		NewState = newState;
		Text = text;
	}
}
