/*
 * Base for one state of an owner; CanChangeState, when set, can veto leaving it.
 */
using UnityEngine;
using System;

public abstract class State<T> : MonoBehaviour 
	where T : MonoBehaviour
{
	public Func<State<T>, bool> CanChangeState;

	public virtual void EnterState(T owner)
	{}

	public virtual void ExitState(T owner)
	{}

	public virtual void UpdateState(T owner)
	{}
}
