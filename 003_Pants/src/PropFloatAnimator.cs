using UnityEngine;

/// <summary>
/// Eases a number from start to end: current holds the value at each update.
/// </summary>
[AddComponentMenu("Propulsion/Animation/Float Animator")]
public class PropFloatAnimator : PropAnimator
{
	public float start;
	public float end;
	public float current;

	public override void AnimationUpdate(PropAnimationControl animControl)
	{
		current = start + (end - start) * animControl.currentValue;
		base.AnimationUpdate(animControl);
	}
}
