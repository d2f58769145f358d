using UnityEngine;
using Pants;

/// <summary>
/// The collected lava lamp in its slot. A tap while a round is running turns the lamp on and uses
/// it up; a tap at any other time does nothing.
/// </summary>
public class LavaLampPowerUp : MonoBehaviour
{
	void Use()
	{
		if (!Game.Instance.Running || Game.Paused)
		{
			return;
		}

		Game.Instance.EnableLavaLamp();
		Game.SoundManager.SFXUseLava.Play();

		TrackedStats.UsedLavaLamp = true;
		TrackedStats.UsedLavaLampFirstTime = 1;
		TrackedStats.CollectedPowerUpType = (int)PowerUpType.None;
		PlayerPrefs.Save();

		Destroy(gameObject);
	}
}
