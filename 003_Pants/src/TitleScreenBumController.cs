using UnityEngine;

/// <summary>
/// The bum of the title screen: he pushes his cart in from the left and stops in the middle while
/// the cart shows the lava lamp (showingCollectable), or walks across and off when the lamp is
/// already taken. When the lamp is collected he runs off to the right.
/// </summary>
public class TitleScreenBumController : BumController
{
	/// <summary>
	/// Where he comes in from and where he stops to show the cart.
	/// </summary>
	public Vector3 entry = new Vector3(-550, 0, 0);
	public Vector3 showPosition = Vector3.zero;

	public bool showingCollectable;

	/// <summary>
	/// Starts his walk in (true) or stops him out of sight (false).
	/// </summary>
	public void Run(bool run)
	{
		Init();
		transform.localPosition = entry;
		PowerUpCollectable collectable = GetComponentInChildren<PowerUpCollectable>(true);
		showingCollectable = run && collectable != null && TrackedStats.CollectedPowerUpType == (int)PowerUpType.None;
		if (collectable != null)
		{
			collectable.transform.parent.gameObject.SetActive(showingCollectable);
		}
		Destination = showingCollectable ? showPosition : -entry;
		IsRunning = run;
	}
}
