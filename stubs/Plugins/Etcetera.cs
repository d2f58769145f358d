// Stand-in for the Prime31 Etcetera plug-in's native alert (EtceteraAndroid, EtceteraAndroidManager): the alert is printed
// with its buttons, and the player's "answer BUTTON" raises alertButtonClickedEvent.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert: " + title + " - " + message + " [" + positiveButton + "]" + (negativeButton != null ? " [" + negativeButton + "]" : ""));
		Player.alertAnswer = EtceteraAndroidManager.OnAlertButtonClicked;
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void OnAlertButtonClicked(string button)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(button);
		}
	}
}
