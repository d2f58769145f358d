using UnityEngine;
using System;
using Propulsion;

/// <summary>
/// Activates when the PropControl on its object is released as a button. A component that listens
/// to triggerActivated takes the tap over; with no listener the trigger sends MethodToRun, with
/// StringToPass, to ScriptToCall.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Base/Control Trigger")]
public class PropControlTrigger : MonoBehaviour
{
	public Action<PropControlTrigger> triggerActivated;

	public GameObject ScriptToCall;
	public string MethodToRun;
	public string StringToPass;

	private PropControl _control;

	void OnEnable()
	{
		_control = gameObject.FindOrAddComponent<PropControl>();
		_control.releasedAsButton += OnReleasedAsButton;
	}

	void OnDisable()
	{
		if (_control != null)
		{
			_control.releasedAsButton -= OnReleasedAsButton;
		}
	}

	protected virtual void OnReleasedAsButton(PropControl control)
	{
		if (triggerActivated != null)
		{
			triggerActivated(this);
		}
		else if (ScriptToCall)
		{
			ScriptToCall.SendMessage(MethodToRun, StringToPass, SendMessageOptions.DontRequireReceiver);
		}
	}
}
