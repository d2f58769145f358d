/*
 * Holds the game's audio sources and applies the saved sound setting to them: while enabled it
 * listens to TrackedStats.volumeChanged and maps levels 0 to 2 onto muting or unmuting the effect
 * sources and fading the title music. CartCrash and BumMuble each pick a random clip from their
 * array, avoiding a repeat of the previous pick when there is more than one clip, and swap it onto
 * a single shared source before playing.
 */
using UnityEngine;
using Propulsion.Animation;

public class SoundManager : MonoBehaviour
{
	public AudioSource MUSICTitle;
	public AudioSource MUSICGame;

	
	public AudioLowPassFilter MUSICFilter;
	
	public AudioSource SFXButton;
	public AudioSource SFXSplat;
	public AudioSource SFXCollect_1;
	public AudioSource SFXCollect_2;
	public AudioSource SFXCollect_3;
	public AudioSource SFXCoin;
	public AudioSource SFXGameOver;
	public AudioSource SFXHighscore;
	public AudioSource SFXMatch;
	public AudioSource SFXSpecialMatch;
	public AudioSource SFXScream;
	public AudioSource SFXAah;
	public AudioSource SFXClothesLine;
	public AudioSource SFXThunder;
	public AudioSource SFXMumble;
	public AudioSource SFXCartCrash;
	public AudioSource SFXFireworks;
	public AudioSource SFXGetPowerUp;
	public AudioSource SFXMumbleNo;
	public AudioSource SFXUseLava;
	
	public SoundState soundState = SoundState.All;
	
	// cart crash sounds
	public AudioClip[] cartCrashClips;
	/// <summary>
	/// Index of the last crash clip played; -1 means none yet, so any index is allowed on the first
	/// call.
	/// </summary>
	protected int previousCartCrash = -1;
	
	// bum mumble sounds
	public AudioClip[] bumMubleClips;
	protected int previousBumMuble = -1;

	public void CartCrash()
	{
		if (cartCrashClips.Length == 0) {
			return;
		}
		
		int clip = 0;
		if (cartCrashClips.Length > 1) {
			clip = Random.Range(0, cartCrashClips.Length);
			// Rerolls until the pick differs from the last one; with two clips this simply
			// alternates, e.g. after 0 only 1 can come next.
			while (clip == previousCartCrash) {
				clip = Random.Range(0, cartCrashClips.Length);
			}
		}
		previousCartCrash = clip;
		// Stopping first cuts off a crash still playing, so the new clip starts from its
		// beginning.
		SFXCartCrash.Stop();		// stop current sound
		SFXCartCrash.clip = cartCrashClips[clip];		// change clip
		SFXCartCrash.Play();
	}
	
	public void BumMuble()
	{
		if (bumMubleClips.Length == 0) {
			return;
		}
		
		int clip = 0;
		if (bumMubleClips.Length > 1) {
			clip = Random.Range(0, bumMubleClips.Length);
			while (clip == previousBumMuble) {
				clip = Random.Range(0, bumMubleClips.Length);
			}
		}
		previousBumMuble = clip;
		SFXMumble.Stop();		// stop current sound
		SFXMumble.clip = bumMubleClips[clip];		// change clip
		SFXMumble.Play();
	}
	
	private void OnEnable()
	{
		TrackedStats.volumeChanged += OnVolumeChanged;
	}
	
	private void OnDisable()
	{
		TrackedStats.volumeChanged -= OnVolumeChanged;
	}
	
	private void OnVolumeChanged(object sender, System.EventArgs args)
	{
		// 0 = no sounds
		// 1 = sfx, no music
		// 2 = sfx & music
		switch(TrackedStats.Volume)
		{
		case 0:
			SFXEnable(0);
			MusicEnable(0);
			break;
		case 1:
			SFXEnable(1);
			MusicEnable(0);
			break;
		case 2:
			SFXEnable(1);
			MusicEnable(1);
			break;
		// Any other value leaves all volumes as they are; the Volume setter in TrackedStats wraps
		// values into 0 to 2 before raising the event.
		default:
			break;
		}
	}
	
	/// <summary>
	/// Sets each effect source listed here to 0 (silent) or 1 (full volume).
	/// </summary>
	private void SFXEnable(int volume)
	{
		SFXButton.volume = volume;
		SFXSplat.volume = volume;
		SFXCollect_1.volume = volume;
		SFXCollect_2.volume = volume;
		SFXCollect_3.volume = volume;
		SFXCoin.volume = volume;
		SFXGameOver.volume = volume;
		SFXHighscore.volume = volume;
		SFXMatch.volume = volume;
		SFXScream.volume = volume;
		SFXAah.volume = volume;
		SFXClothesLine.volume = volume;
		SFXThunder.volume = volume;
		SFXMumble.volume = volume;
		SFXCartCrash.volume = volume;
		SFXFireworks.volume = volume;
		SFXGetPowerUp.volume = volume;
		SFXMumbleNo.volume = volume;
		SFXUseLava.volume = volume;
	}
	
	/// <summary>
	/// Fades only MUSICTitle, and only when its playing state would change, over
	/// Pants.Game.VolumeFadeDuration.
	/// </summary>
	private void MusicEnable(int volume)
	{
		if (volume == 1) {
			if (!MUSICTitle.isPlaying) {
				MUSICTitle.FadeIn(1, Pants.Game.VolumeFadeDuration);
			}
		} else if (volume == 0) {
			if (MUSICTitle.isPlaying) {
				MUSICTitle.FadeOut(0, Pants.Game.VolumeFadeDuration);
			}
		}
	}
}
