using UnityEngine;

/// <summary>
/// A component that sizes the view relative to a target.
/// </summary>
[ExecuteInEditMode]
public class PropSizeLayout: PropLayout 
{
	/// <summary>
	/// The scale axis on the Target game objects in which to apply to the view.
	/// </summary>
	[SerializeField] protected PropAxis _targetAxis = PropAxis.x;
	
	/// <summary>
	/// The multiplier applied to the target's scale.
	/// </summary>
	[SerializeField] protected float _scaleMultiplier = 1;

	/// <summary>
	/// Gets or sets the target axis whose scale is applied to the view.
	/// </summary>
	public virtual PropAxis TargetAxis
	{
		get
		{
			return _targetAxis;
		}
		set
		{
			_targetAxis = value;
		}
	}

	public virtual float ScaleMultiplier
	{
		get
		{
			return _scaleMultiplier;
		}
		set
		{
			_scaleMultiplier = value;
		}
	}

	/// <summary>
	/// Layout this instance.
	/// </summary>
	public override void Layout()
	{
		if (View == null || Target == null)
		{
			return;
		}
		
		// This is the ratio of the target's current frame size to its base size on each axis. A
		// zero base size divides by 1 instead. For example, frame width 300 over base width 150
		// gives 2.
		Vector3 i = new Vector3(Target.Frame.size.x / (Target.BaseFrame.size.x != 0 ? Target.BaseFrame.size.x : 1), Target.Frame.size.y / (Target.BaseFrame.size.y != 0 ? Target.BaseFrame.size.y : 1), Target.Frame.size.z / (Target.BaseFrame.size.z != 0 ? Target.BaseFrame.size.z : 1));
		// It starts at one, so axes not selected in ViewAxis get unit scale rather than zero.
		Vector3 heading = Vector3.one;
		
		// Calculate X.
		if ((ViewAxis & PropAxis.x) == PropAxis.x)
		{
			// Only the first matching TargetAxis flag counts, checked in x, y, z order. With no
			// flag set, the axis stays at 1.
			if ((TargetAxis & PropAxis.x) == PropAxis.x)
			{
				heading.x = i.x * ScaleMultiplier;
			}
			else if ((TargetAxis & PropAxis.y) == PropAxis.y)
			{
				heading.x = i.y * ScaleMultiplier;
			}
			else if ((TargetAxis & PropAxis.z) == PropAxis.z)
			{
				heading.x = i.z * ScaleMultiplier;
			}
		}
		
		// Calculate Y.
		if ((ViewAxis & PropAxis.y) == PropAxis.y)
		{
			if ((TargetAxis & PropAxis.x) == PropAxis.x)
			{
				heading.y = i.x * ScaleMultiplier;
			}
			else if ((TargetAxis & PropAxis.y) == PropAxis.y)
			{
				heading.y = i.y * ScaleMultiplier;
			}
			else if ((TargetAxis & PropAxis.z) == PropAxis.z)
			{
				heading.y = i.z * ScaleMultiplier;
			}
		}
		
		// Calculate Z.
		if ((ViewAxis & PropAxis.z) == PropAxis.z)
		{
			if ((TargetAxis & PropAxis.x) == PropAxis.x)
			{
				heading.z = i.x * ScaleMultiplier;
			}
			else if ((TargetAxis & PropAxis.y) == PropAxis.y)
			{
				heading.z = i.y * ScaleMultiplier;
			}
			else if ((TargetAxis & PropAxis.z) == PropAxis.z)
			{
				heading.z = i.z * ScaleMultiplier;
			}
		}
		
		if (LayoutFrame)
		{
			Bounds frame = View.Frame;
			// The size is computed from the view's base size, so repeated calls don't compound.
			frame.size = new Vector3(View.BaseFrame.size.x * heading.x, View.BaseFrame.size.y * heading.y, View.BaseFrame.size.z * heading.z);
			View.Frame = frame;
		}
		else
		{
			// This replaces the whole scale, so axes not in ViewAxis are reset to 1.
			View.CachedTransform.localScale = heading;
		}
	}
}
