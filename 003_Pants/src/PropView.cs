using UnityEngine;
using System;

/// <summary>
/// A rectangle of the GUI: its frame in local space, the frame it was designed at, and the layouts
/// that place it.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Base/View")]
public class PropView : MonoBehaviour
{
	/// <summary>
	/// Raised at the end of each Layout.
	/// </summary>
	public Action<PropView> viewDidLayout;

	[SerializeField] protected Bounds _frame;
	[SerializeField] protected Bounds _baseFrame;
	private Transform _cachedTransform;

	/// <summary>
	/// The frame in the view's local space.
	/// </summary>
	public virtual Bounds Frame
	{
		get { return _frame; }
		set { _frame = value; }
	}

	/// <summary>
	/// The unscaled frame that size layouts scale from.
	/// </summary>
	public virtual Bounds BaseFrame
	{
		get { return _baseFrame; }
		set { _baseFrame = value; }
	}

	public Transform CachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	/// <summary>
	/// The frame on screen, in pixels, through the main camera.
	/// </summary>
	public Rect ScreenRect
	{
		get
		{
			Camera cam = Camera.main;
			if (cam == null)
			{
				return new Rect();
			}
			Vector3 a = cam.WorldToScreenPoint(CachedTransform.TransformPoint(Frame.min));
			Vector3 b = cam.WorldToScreenPoint(CachedTransform.TransformPoint(Frame.max));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}
	}

	/// <summary>
	/// Runs the layouts on this view, then raises viewDidLayout.
	/// </summary>
	public virtual void Layout()
	{
		foreach (PropLayout layout in GetComponents<PropLayout>())
		{
			layout.Layout();
		}
		if (viewDidLayout != null)
		{
			viewDidLayout(this);
		}
	}
}
