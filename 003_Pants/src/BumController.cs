using UnityEngine;

/// <summary>
/// A bum that walks to Destination, in local space, while IsRunning; SetSpeed sets how fast,
/// as a multiple of his walk.
/// </summary>
public class BumController : MonoBehaviour
{
	/// <summary>
	/// Units a second at speed 1.
	/// </summary>
	public float walkSpeed = 100f;

	/// <summary>
	/// The multiple of walkSpeed that he moves at.
	/// </summary>
	public float exitScreenSpeed = 1f;

	public Vector3 Destination;
	public bool IsRunning;

	public void SetSpeed(float speed)
	{
		exitScreenSpeed = speed;
	}

	/// <summary>
	/// Ready for another walk: standing still, at walking speed.
	/// </summary>
	public void Init()
	{
		IsRunning = false;
		exitScreenSpeed = 1f;
		Destination = transform.localPosition;
	}

	private void Update()
	{
		if (!IsRunning)
		{
			return;
		}
		Vector3 position = transform.localPosition;
		Vector3 step = Destination - position;
		float travel = walkSpeed * exitScreenSpeed * Time.deltaTime;
		if (step.magnitude <= travel)
		{
			transform.localPosition = Destination;
			IsRunning = false;
		}
		else
		{
			transform.localPosition = position + step.normalized * travel;
		}
	}
}
