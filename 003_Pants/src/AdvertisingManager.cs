/*
 * Sets up banner ads on Awake and tracks their results for analytics. It picks a banner size and
 * key from the screen's narrow side, measured in pixels and in density-scaled units. It then
 * builds a shared static advertising object over an Android implementor and registers vendors,
 * banner data, in-house ads and event handlers. Load, failure and click events become analytics
 * events. Two coroutines work together: the refresh one retries an in-house ad refresh on a timer,
 * and the retry one ends that cycle after 30 seconds and asks the vendors to retry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdvertisingManager : MonoBehaviour
{
	private static bool	_isInit						= false;
	/// <summary>
	/// This is static, so it is shared by every manager instance. StartRefreshInHouseAdCoroutine
	/// sets it, and StopRefreshInHouseAdCoroutine and RetryAdVendorsCoroutine clear it.
	/// </summary>
	private static bool	_refreshCoroutineRunning	= false;

	private PropBannerAdData				bannerAdData = null;
	private PropBannerAdVendor[]			bannerAdVendors = new PropBannerAdVendor[1];
	private string[]						bannerAdVendorInitData = new string[] { string.Empty };
	private static PropAdvertising			_advertising = null;

	public Transform[]						InHouseAds320x50;
	public Transform[]						InHouseAds728x90;
	public Transform[]						InHouseAds160x600;
	public Transform[]						InHouseAds300x250;

	#region public members

	public static PropAdvertising Advertising
	{
		get
		{
			return _advertising;
		}
	}

	public static bool IsInit
	{
		get
		{
			return _isInit;
		}
	}

	public static bool RefreshCoroutineRunning
	{
		get
		{
			return _refreshCoroutineRunning;
		}
	}

	public static Action	RefreshInHouseAd;
	public static Action	RetryAdVendors;

	#endregion


	#region MonoBehaviour methods

	private void Awake()
	{
		int width;

		// In Landscape the height is taken instead, so the size choice below works from the narrow
		// side of the screen.
		if(Screen.orientation == ScreenOrientation.Landscape)
		{
			width = Screen.height;
		}
		else
		{
			width = Screen.width;
		}

		int widthDPI = width;
		// Converts pixels to density-scaled units. For example, 1080 pixels at density 3 gives
		// 360.
		widthDPI = (int)(widthDPI / DisplayMetricsAndroid.Density);

		PropBannerAdSize defaultSize;
		string[] defaultVendorKeys =  new string[] { string.Empty };
		
		// Tracing the cases: 1080 pixels at density 3 gives 360, so it gets 320x50 with the large
		// key. 800 pixels at density 1 gets 728x90. 720 pixels gets plain 320x50.
		if(width >= 768)
		{
			defaultSize = PropBannerAdSize.Size728x90;
			if(widthDPI >= 768)
			{
				defaultVendorKeys[0] = "YOUR_MOPUB_AD_UNIT_ID_728x90";
			}
			else
			{
				defaultSize = PropBannerAdSize.Size320x50;
				defaultVendorKeys[0] = "YOUR_MOPUB_AD_UNIT_ID_320x50_LARGE";
			}
		}
		else
		{
			defaultSize = PropBannerAdSize.Size320x50;
			defaultVendorKeys[0] = "YOUR_MOPUB_AD_UNIT_ID_320x50";
		}

		bannerAdData = new PropBannerAdData(defaultSize, defaultVendorKeys, new PropBannerAdPosition[] { PropBannerAdPosition.TopCenter });

		gameObject.AddComponent<MoPubAndroidManager>();
		
		PropAdvertisingImplementor implementator = new PropAdvertisingAndroid();
		
		// Each Awake replaces this static field, and the static Advertising property and every
		// instance read it.
		_advertising = new PropAdvertising(implementator);
		Debug.Log(_advertising);
		_advertising.RegisterBannerAdVendors(bannerAdVendors);
		_advertising.InitializeBannerAdVendors(new string[] {string.Empty});

		_advertising.AddBannerAdDataToDatabase(bannerAdData);
		
		_advertising.PropBannerAdLoadedEvent += OnPropBannerAdLoadedEvent;
		_advertising.PropBannerAdFailedToLoadEvent += OnPropBannerAdFailedToLoadEvent;

		_advertising.RegisterInHouseAds(Camera.main, InHouseAds320x50, InHouseAds728x90, InHouseAds160x600, InHouseAds300x250);
		MoPubAndroidManager.onAdClickedEvent += OnAdClickedEvent;
		
		if (_advertising == null)
		{
			enabled = false;
		}
	}

	private void OnDestroy()
	{
		// The click event is static, so a destroyed manager must leave it.
		MoPubAndroidManager.onAdClickedEvent -= OnAdClickedEvent;
	}

	#endregion


	#region public methods


	public void ShowBanner()
	{
		Debug.Log("Show Banner1");
		if(_advertising != null)
		{
			Debug.Log("Show Banner2");
			// This relies on Awake having built bannerAdData, so it must not be called before
			// Awake.
			_advertising.ShowBannerAd(bannerAdData.Size);
		}
	}

	public void HideBanner()
	{
		if(_advertising != null)
		{
			// Passing false means the banner view is not destroyed.
			_advertising.HideBannerAd(false);
		}
	}

	#endregion

	#region Private methods

	private void OnPropBannerAdLoadedEvent(object sender, EventArgs args)
	{
		PropAnalyticsManager.LogEvent("ad_mopub_fill");
		TrackedStats.AdsFilled++;
	}

	private void OnPropBannerAdFailedToLoadEvent(object sender, EventArgs args)
	{
		string eventName = "ad_mopub_nofill";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The reachability flag lets no-fill events be split by whether the device had a
		// connection.
		parameters.Add("Internet", Application.internetReachability != NetworkReachability.NotReachable ? "YES" : "NO");

		PropAnalyticsManager.LogEventWithParameters(eventName, parameters);
	}


	private void OnAdClickedEvent()
	{
		PropAnalyticsManager.LogEvent("ad_mopub_clickthrough");
	}

	public void StartRefreshInHouseAdCoroutine()
	{
		// The static flag stops a second refresh cycle from starting while one is running.
		if(_refreshCoroutineRunning == false)
		{
			StartCoroutine("RefreshInHouseAdCoroutine");
			_refreshCoroutineRunning = true;
		}
	}

	public void StopRefreshInHouseAdCoroutine()
	{
		// Both coroutines were started by name, and Unity's string overload of StopCoroutine only
		// stops coroutines started that way.
		StopCoroutine("RefreshInHouseAdCoroutine");
		StopCoroutine("RetryAdVendorsCoroutine");
		_refreshCoroutineRunning = false;
	}
	
	private IEnumerator RefreshInHouseAdCoroutine()
	{
		StartCoroutine("RetryAdVendorsCoroutine");
		
		float endTime = Time.realtimeSinceStartup + 30f;
		
		// Waits until endTime, then tries one refresh a frame later.
		while(true)
		{
			while(Time.realtimeSinceStartup < endTime)
			{
				yield return 0;
			}

			yield return 0;
			
			// On success the next try is 10 seconds later. On failure endTime is already past, so
			// it tries again on the next frame.
			if(_advertising.RefreshInHouseAd() == true)
			{
				endTime = Time.realtimeSinceStartup + 10f;
			}
		}
	}
	
	private IEnumerator RetryAdVendorsCoroutine()
	{
		float endTime = Time.realtimeSinceStartup + 30f;
		
		while(Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}

		// This ends the refresh cycle and clears the flag, so StartRefreshInHouseAdCoroutine can
		// start a new one.
		StopCoroutine("RefreshInHouseAdCoroutine");
		_refreshCoroutineRunning = false;
		_advertising.RetryAdVendors();
	}

	#endregion
}
