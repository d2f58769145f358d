using UnityEngine;
using System;

/// <summary>
/// The touch state of a control, fed by the messages that PropGestureManager sends to the object
/// it hits: Active while pressed, Normal otherwise, and Disabled to ignore touches.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Base/Control")]
public class PropControl : MonoBehaviour
{
	public Action<PropControl, PropControlState, PropControlState> stateChanged;
	public Action<PropControl, PropGestureTouch> press;
	public Action<PropControl, PropGestureTouch> release;
	public Action<PropControl, PropGestureTouch> releaseOutside;
	/// <summary>
	/// A release on the control by the touch that pressed it, unless a gesture took the touch.
	/// </summary>
	public Action<PropControl, PropGestureTouch> releaseAsButton;
	public Action<PropControl, PropGestureTouch> dragOver;
	public Action<PropControl, PropGestureTouch> dragOutside;
	public Action<PropControl, PropGestureTouch> dragExit;

	/// <summary>
	/// Raised with releaseAsButton, for the triggers on this object.
	/// </summary>
	internal event Action<PropControl> releasedAsButton;

	[SerializeField] protected PropControlState _state = PropControlState.Normal;
	private PropGestureTouch _pressedBy;

	public PropControlState State
	{
		get { return _state; }
		set
		{
			if (_state == value)
			{
				return;
			}
			PropControlState from = _state;
			_state = value;
			if (stateChanged != null)
			{
				stateChanged(this, from, value);
			}
		}
	}

	private bool Enabled { get { return enabled && State != PropControlState.Disabled; } }

	private void Raise(Action<PropControl, PropGestureTouch> action, PropGestureTouch touch)
	{
		if (action != null)
		{
			action(this, touch);
		}
	}

	void OnPress(PropGestureTouch touch)
	{
		if (!Enabled)
		{
			return;
		}
		_pressedBy = touch;
		State = PropControlState.Active;
		Raise(press, touch);
	}

	void OnDragEnter(PropGestureTouch touch)
	{
		if (Enabled && _pressedBy == touch)
		{
			State = PropControlState.Active;
		}
	}

	void OnDragOver(PropGestureTouch touch)
	{
		if (Enabled)
		{
			Raise(dragOver, touch);
		}
	}

	void OnDragExit(PropGestureTouch touch)
	{
		if (!Enabled)
		{
			return;
		}
		if (_pressedBy == touch)
		{
			State = PropControlState.Normal;
		}
		Raise(dragExit, touch);
	}

	void OnDragOutside(PropGestureTouch touch)
	{
		if (Enabled)
		{
			Raise(dragOutside, touch);
		}
	}

	void OnRelease(PropGestureTouch touch)
	{
		if (!Enabled)
		{
			return;
		}
		bool asButton = _pressedBy == touch;
		_pressedBy = null;
		State = PropControlState.Normal;
		Raise(release, touch);
		if (asButton)
		{
			Raise(releaseAsButton, touch);
			if (releasedAsButton != null)
			{
				releasedAsButton(this);
			}
		}
	}

	void OnReleaseOutside(PropGestureTouch touch)
	{
		if (!Enabled)
		{
			return;
		}
		_pressedBy = null;
		State = PropControlState.Normal;
		Raise(releaseOutside, touch);
	}

	/// <summary>
	/// A gesture took the touch: the press no longer counts as a button press.
	/// </summary>
	void OnTouchConsumed(PropGestureTouch touch)
	{
		if (Enabled && _pressedBy == touch)
		{
			_pressedBy = null;
			State = PropControlState.Normal;
		}
	}
}
