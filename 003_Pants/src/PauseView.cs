/*
 * Runs the pause overlay. Enabling it shows the banner ad, turns on the background collider, hooks
 * the hardware back button and raises pauseViewEnabled; disabling it unhooks back and raises
 * pauseViewDisabled. Back acts like the resume button, which unpauses once its animation
 * completes.
 */
using UnityEngine;
using Pants;
using System;
using Propulsion;

public class PauseView : MonoBehaviour
{
	public GameObject resumeButton = null;
	public BoxCollider background = null;

    public static  event EventHandler pauseViewEnabled;
    public static  event EventHandler pauseViewDisabled;
    
	void OnResume()
	{
		Game.SoundManager.SFXButton.Play();
		Common.Extensions.ButtonAnim(resumeButton.transform, OnResumeAnim);
	}
	
	void OnResumeAnim(PropAnimator anim)
	{
		Game.Paused = false;
	}

    void OnEnable()
    {       
        Game.AdvertisingManager.ShowBanner();
        
        // Enabled on each show and never disabled in this class.
        background.enabled = true;
        
        PropGestureManager.HardwareBackButtonEvent += OnHardwareBackButtonEvent;

        if(pauseViewEnabled != null)
        {
            pauseViewEnabled(this, System.EventArgs.Empty);
        }
    }

    void OnDisable()
    {
        PropGestureManager.HardwareBackButtonEvent -= OnHardwareBackButtonEvent;

        if(pauseViewDisabled != null)
        {
            pauseViewDisabled(this, System.EventArgs.Empty);
        }
    }

    void OnHardwareBackButtonEvent(object sender, System.EventArgs args)
    {
        OnResume();
    }
    
    void OnMessageShowResults(int selectedButton)
    {
		// Only the button with index 1 quits; any other choice does nothing.
		if (selectedButton == 1)
		{
	        Application.Quit();
		}
    }
}
