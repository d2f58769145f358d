using UnityEngine;
using System;

/// <summary>
/// A tween: drives its own PropAnimationControl and reports each update and the end. Used bare as a
/// 0 to 1 timer, or made by the tween helpers (MoveToLocal, ScaleToLocal, ColorTo, FadeIn, ...), which
/// apply the value and remove the tween when it ends.
/// </summary>
[AddComponentMenu("Propulsion/Animation/Animator")]
public class PropAnimator : MonoBehaviour
{
	public Action<PropAnimator> animatorDidUpdate;
	public Action<PropAnimator> animatorDidComplete;

	/// <summary>
	/// What a tween helper applies at each update, given the eased value.
	/// </summary>
	internal Action<float> tween;

	/// <summary>
	/// What a tween helper does at the end, before animatorDidComplete.
	/// </summary>
	internal Action finish;

	/// <summary>
	/// The property a tween helper animates; a newer tween of the same property replaces it.
	/// </summary>
	internal string tweenKey;

	private PropAnimationControl _animationControl;

	public PropAnimationControl AnimationControl
	{
		get
		{
			if (_animationControl == null)
			{
				_animationControl = gameObject.AddComponent<PropAnimationControl>();
				_animationControl.updateDelegate = AnimationUpdate;
				_animationControl.completionDelegate = AnimationComplete;
			}
			return _animationControl;
		}
	}

	public virtual void AnimationUpdate(PropAnimationControl animControl)
	{
		if (tween != null)
		{
			tween(animControl.currentValue);
		}
		if (animatorDidUpdate != null)
		{
			animatorDidUpdate(this);
		}
	}

	protected virtual void AnimationComplete(PropAnimationControl animControl)
	{
		if (finish != null)
		{
			finish();
		}
		if (animatorDidComplete != null)
		{
			animatorDidComplete(this);
		}
		if (tweenKey != null)
		{
			Remove();
		}
	}

	/// <summary>
	/// A helper's tween of one property of the object, played at once; it replaces an earlier tween of
	/// that property and removes itself when it ends.
	/// </summary>
	internal static PropAnimator Create(GameObject go, string key, float duration, PropEasingEquations.EaseType easeType, Action<float> apply)
	{
		foreach (PropAnimator old in go.GetComponents<PropAnimator>())
		{
			if (old.tweenKey == key)
			{
				old.Remove();
			}
		}
		PropAnimator anim = go.AddComponent<PropAnimator>();
		anim.tweenKey = key;
		anim.tween = apply;
		anim.AnimationControl.duration = duration;
		anim.AnimationControl.EaseType = easeType;
		anim.AnimationControl.Play();
		return anim;
	}

	/// <summary>
	/// Stops and removes the tween with its control.
	/// </summary>
	internal void Remove()
	{
		AnimationControl.Stop();
		Destroy(_animationControl);
		Destroy(this);
	}
}
