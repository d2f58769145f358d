/*
 * Holds one current State and switches it for an owner, calling the exit hook then the enter hook.
 */
using UnityEngine;

public class StateMachine<T> : MonoBehaviour 
	where T : MonoBehaviour

{
	public string CurrentStateDebug;
	
	public State<T> CurrentState { get; protected set; }
	public State<T> LastState { get; protected set; }
	
	/// <summary>
	/// The same target is ignored and the current state's CanChangeState may veto. A null target
	/// clears the state, and LastState updates only when a state was left.
	/// </summary>
	public virtual void ChangeState(T owner, State<T> targetState)
	{
		if (CurrentState == targetState)
		{
			return;
		}

		if (CurrentState != null)
		{
			if (CurrentState.CanChangeState != null && !CurrentState.CanChangeState(targetState))
			{
				return;
			}

			LastState = CurrentState;
			LastState.ExitState(owner);
		}
		
		CurrentState = targetState;

		if (targetState != null)
		{
			CurrentState.EnterState(owner);
		}

		CurrentStateDebug = CurrentState != null ? CurrentState.GetType().ToString() : string.Empty;
	}

	public virtual void UpdateState(T owner)
	{
		if (CurrentState != null)
		{
			CurrentState.UpdateState(owner);	
		}
	}
}
