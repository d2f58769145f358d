/*
 * Moves a view so that a chosen point of its bounding frame (min, center or max) lines up with a
 * chosen point on a target's frame, plus padding. Layout gets View and Target from the base class,
 * which defaults them to this object's PropView and its parent's PropView. For each axis flagged
 * in ViewAxis, it measures both points in the view's parent space and takes their difference. That
 * offset is then added either to the view's local position or, when LayoutFrame is set, to its
 * Frame center.
 */
using UnityEngine;

/// <summary>
/// A component that positions the view relative to a target.
/// </summary>
[ExecuteInEditMode]
public class PropPositionLayout: PropLayout
{
	/// <summary>
	/// The padding added to the laid out position.
	/// </summary>
	[SerializeField] protected float _padding;
	
	/// <summary>
	/// The point on the view that the layout should concentrate on.
	/// </summary>
	[SerializeField] protected PropLayoutPoint _viewPoint = PropLayoutPoint.Center;
	
	/// <summary>
	/// The point on the target that the layout should concentrate on.
	/// </summary>
	[SerializeField] protected PropLayoutPoint _targetPoint = PropLayoutPoint.Center;
	
	/// <summary>
	/// The point on the view that the layout should concentrate on.
	/// </summary>
	public virtual PropLayoutPoint ViewPoint
	{
		get
		{
			return _viewPoint;
		}
		set
		{
			_viewPoint = value;
		}
	}
	
	/// <summary>
	/// The point on the target that the layout should concentrate on.
	/// </summary>
	public virtual PropLayoutPoint TargetPoint
	{
		get
		{
			return _targetPoint;
		}
		set
		{
			_targetPoint = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the padding.
	/// </summary>
	/// <value>
	/// The padding.
	/// </value>
	public virtual float Padding
	{
		get
		{
			return _padding;
		}
		set
		{
			_padding = value;
		}
	}
	
	/// <summary>
	/// Layout this instance.
	/// </summary>
	public override void Layout()
	{
		// If either reference cannot be resolved, the view is left untouched; both getters may
		// look up components on first use.
		if (View == null || Target == null)
		{
			return;
		}
		
		// Axes not flagged in ViewAxis keep a zero offset, so those coordinates do not move.
		Vector3 heading = Vector3.zero;
		
		// Calculate X.
		if ((ViewAxis & PropAxis.x) == PropAxis.x)
		{
			float inX = 0;
			switch (ViewPoint)
			{
			case PropLayoutPoint.Min:
				// The view's frame point is mapped into its parent's space by multiplying by
				// localScale and adding localPosition; rotation is not taken into account.
				inX = View.Frame.min.x * View.CachedTransform.localScale.x + View.CachedTransform.localPosition.x;
				break;
			case PropLayoutPoint.Center:
				inX = View.Frame.center.x * View.CachedTransform.localScale.x + View.CachedTransform.localPosition.x;
				break;
			case PropLayoutPoint.Max:
				inX = View.Frame.max.x * View.CachedTransform.localScale.x + View.CachedTransform.localPosition.x;
				break;
			}
			
			float outX = 0;
			// The target's point must be in the same space as inX.
			switch (TargetPoint)
			{
			case PropLayoutPoint.Min:
				// When the target is the view's parent, its Frame is already in that space and is
				// used as is; otherwise the target is treated as a sibling and mapped with its own
				// scale and position.
				outX = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.min.x : (Target.Frame.min.x * Target.CachedTransform.localScale.x + Target.CachedTransform.localPosition.x);
				break;
			case PropLayoutPoint.Center:
				outX = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.center.x : (Target.Frame.center.x * Target.CachedTransform.localScale.x + Target.CachedTransform.localPosition.x);
				break;
			case PropLayoutPoint.Max:
				outX = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.max.x : (Target.Frame.max.x * Target.CachedTransform.localScale.x + Target.CachedTransform.localPosition.x);
				break;
			}

			// Example: view min x -10, scale 2, position 5 gives inX -15; a parent target with max
			// x 100 gives outX 100; padding 3 adds 6, so heading.x is 121 and the view's min lands
			// at 106.
			heading.x = outX - inX + Padding * View.CachedTransform.localScale.x;
		}
		
		// Calculate Y.
		if ((ViewAxis & PropAxis.y) == PropAxis.y)
		{
			// Y repeats the X steps using the y components of the same frames and transforms.
			float inY = 0;
			switch (ViewPoint)
			{
			case PropLayoutPoint.Min:
				inY = View.Frame.min.y * View.CachedTransform.localScale.y + View.CachedTransform.localPosition.y;
				break;
			case PropLayoutPoint.Center:
				inY = View.Frame.center.y * View.CachedTransform.localScale.y + View.CachedTransform.localPosition.y;
				break;
			case PropLayoutPoint.Max:
				inY = View.Frame.max.y * View.CachedTransform.localScale.y + View.CachedTransform.localPosition.y;
				break;
			}
			
			
			float outY = 0;
			switch (TargetPoint)
			{
			case PropLayoutPoint.Min:
				outY = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.min.y : (Target.Frame.min.y * Target.CachedTransform.localScale.y + Target.CachedTransform.localPosition.y);
				break;
			case PropLayoutPoint.Center:
				outY = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.center.y : (Target.Frame.center.y * Target.CachedTransform.localScale.y + Target.CachedTransform.localPosition.y);
				break;
			case PropLayoutPoint.Max:
				outY = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.max.y : (Target.Frame.max.y * Target.CachedTransform.localScale.y + Target.CachedTransform.localPosition.y);
				break;
			}

			// Padding is multiplied by the view's scale on this axis, so it is given in the view's
			// own units.
			heading.y = outY - inY + Padding * View.CachedTransform.localScale.y;
		}
		
		// Calculate Z.
		if ((ViewAxis & PropAxis.z) == PropAxis.z)
		{
			// Z follows the same pattern, and together with X and Y this allows movement on any
			// combination of axes.
			float inZ = 0;
			switch (ViewPoint)
			{
			case PropLayoutPoint.Min:
				inZ = View.Frame.min.z * View.CachedTransform.localScale.z + View.CachedTransform.localPosition.z;
				break;
			case PropLayoutPoint.Center:
				inZ = View.Frame.center.z * View.CachedTransform.localScale.z + View.CachedTransform.localPosition.z;
				break;
			case PropLayoutPoint.Max:
				inZ = View.Frame.max.z * View.CachedTransform.localScale.z + View.CachedTransform.localPosition.z;
				break;
			}
			
			float outZ = 0;
			switch (TargetPoint)
			{
			case PropLayoutPoint.Min:
				outZ = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.min.z : (Target.Frame.min.z * Target.CachedTransform.localScale.z + Target.CachedTransform.localPosition.z);
				break;
			case PropLayoutPoint.Center:
				outZ = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.center.z : (Target.Frame.center.z * Target.CachedTransform.localScale.z + Target.CachedTransform.localPosition.z);
				break;
			case PropLayoutPoint.Max:
				outZ = Target.CachedTransform == View.CachedTransform.parent ? Target.Frame.max.z : (Target.Frame.max.z * Target.CachedTransform.localScale.z + Target.CachedTransform.localPosition.z);
				break;
			}
			
			heading.z = outZ - inZ + Padding * View.CachedTransform.localScale.z;
		}

		// With LayoutFrame set, only the frame center is shifted and the transform stays put;
		// otherwise the transform moves and the frame keeps its local values.
		if (LayoutFrame)
		{
			Bounds frame = View.Frame;
			frame.center += heading;
			View.Frame = frame;
		}
		else
		{
			View.CachedTransform.localPosition += heading;
		}
	}
}
