/*
 * Drives a low-pass filter's cutoff frequency from the animation's current value, then runs the
 * base animator update.
 */
using UnityEngine;

public class PropAudioFilterCutoffAnimator : PropAnimator
{
	public AudioLowPassFilter source;
	
	public override void AnimationUpdate(PropAnimationControl animControl)
	{
		source.cutoffFrequency = animControl.currentValue;
		
		base.AnimationUpdate(animControl);
	}
}
