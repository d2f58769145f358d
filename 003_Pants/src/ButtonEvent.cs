/*
 * A tap on the attached PropControlTrigger plays the button sound and a squash animation, whose
 * completion calls the overridable Animate.
 */
using UnityEngine;
using Pants;
using Common;


public class ButtonEvent : MonoBehaviour 
{
	protected PropControlTrigger trigger;
	private PropControlTrigger Trigger
	{
		get
		{
			if(trigger == null)
				trigger = gameObject.GetComponent<PropControlTrigger>();
			
			if(trigger == null)
				trigger = gameObject.AddComponent<PropControlTrigger>();
			
			// Set on every read, so the callback is hooked even when the trigger already existed.
			trigger.triggerActivated = eventTriggered;
			return trigger;
		}
	}
	
	void OnEnable()
	{
		// Reading Trigger hooks the tap.
		trigger = Trigger;
	}

	private void eventTriggered(PropControlTrigger _t)
	{
		// Sound
		Game.SoundManager.SFXButton.Play();

		// Tweening
		Extensions.ButtonAnim(transform, Animate);
	}

	protected virtual void Animate(PropAnimator anim)
	{
	
	}
}
