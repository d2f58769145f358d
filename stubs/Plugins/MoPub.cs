// Stand-in for the MoPub ads plug-in (MoPubAndroid, MoPubAndroidManager, MoPubAdPlacement): a banner is printed with its unit
// and placement, and the manager reports it loaded on the next frame, or failed when the internet is not reachable.
using System;
using UnityEngine;

public enum MoPubAdPlacement
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight,
}

public static class MoPubAndroid
{
	internal static bool loading;

	static MoPubAndroid()
	{
		Player.resetPlugins += () =>
		{
			loading = false;
			MoPubAndroidManager.Reset();
		};
	}

	public static void createBanner(string adUnitId, MoPubAdPlacement position)
	{
		Debug.Log("MoPub: banner " + adUnitId + " at " + position);
		loading = true;
	}

	public static void hideBanner(bool shouldHide)
	{
		Debug.Log("MoPub: banner " + (shouldHide ? "hidden" : "shown"));
	}

	public static void destroyBanner()
	{
		Debug.Log("MoPub: banner destroyed");
		loading = false;
	}
}

/// <summary>
/// Hears from the native side (onAdLoaded, onAdFailed, onAdClicked messages) and raises the events.
/// </summary>
public class MoPubAndroidManager : MonoBehaviour
{
	public static event Action onAdLoadedEvent;
	public static event Action onAdFailedEvent;
	public static event Action onAdClickedEvent;

	void Update()
	{
		if (MoPubAndroid.loading)
		{
			MoPubAndroid.loading = false;
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				onAdFailed("");
			}
			else
			{
				onAdLoaded("");
			}
		}
	}

	public void onAdLoaded(string empty) { if (onAdLoadedEvent != null) onAdLoadedEvent(); }

	public void onAdFailed(string empty)
	{
		MoPubAndroid.loading = false;
		if (onAdFailedEvent != null)
		{
			onAdFailedEvent();
		}
	}

	public void onAdClicked(string empty) { if (onAdClickedEvent != null) onAdClickedEvent(); }

	internal static void Reset()
	{
		onAdLoadedEvent = null;
		onAdFailedEvent = null;
		onAdClickedEvent = null;
	}
}

public static class DisplayMetricsAndroid
{
	/// <summary>
	/// The screen's density: its dots per inch over the 160 of a baseline screen.
	/// </summary>
	public static float Density { get { return Screen.dpi / 160f; } }
}
