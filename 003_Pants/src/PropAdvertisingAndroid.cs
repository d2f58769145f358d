using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Android ad backend. Banners go through the registered vendors in order and end with in-house
/// banners; video goes round the registered vendors. Call RegisterBannerAdVendors before any show
/// or hide, because the fallback and hide paths index _registeredBannerAdVendors.
/// </summary>
public class PropAdvertisingAndroid : PropAdvertisingImplementor {
	#region ---- VARIABLES ------------------------------------------------------------------------

	// app-initialization
	private bool _bannerAdVendorsRegistered = false;
	private bool _videoAdVendorsRegistered = false;
	private bool _bannerAdVendorsInitialized = false;
	private bool _videoAdVendorsInitialized = false;

	private PropBannerAdVendor _currentBannerAdVendor;
	private PropVideoAdVendor _currentVideoAdVendor;
	private PropBannerAdVendor[] _registeredBannerAdVendors;
	private PropVideoAdVendor[] _registeredVideoAdVendors;

	// banner ad-data
	private PropBannerAdSize _currentBannerAdSize;
	private PropBannerAdSize _lastBannerAdSize;
	private PropBannerAdPosition _currentBannerAdPosition;
	private PropBannerAdPosition _lastBannerAdPosition;

	// video ad-data
	private bool _currentVideoAdShowCloseButtonFlag;

	// public banner ad database. contains all registered ad data.
	private PropBannerAdDatabase _bannerAdDatabase;

	// inhouse ads
	private Transform[] _inHouseAds320x50;
	private Transform[] _inHouseAds728x90;
	private Transform[] _inHouseAds160x600;
	private Transform[] _inHouseAds300x250;
	private Transform[] _currentInHouseAds;
	private Vector3 _currentAdLocation;
	/// <summary>
	/// Off-screen spot where in-house banners are parked when hidden. Its y of 3000 is assumed to
	/// be far outside the in-house ads camera's view.
	/// </summary>
	private Vector3 _hiddenAdLocation = new Vector3(0.0f, 3000.0f, 0.0f);
	private bool _vendorAdHidden = false;
	private bool _inHouseAdHidden = false;
	/// <summary>
	/// Index into _currentInHouseAds of the banner on screen, or -1 when none has been picked since
	/// the last destroy.
	/// </summary>
	private int _adIndex = -1;
	/// <summary>
	/// The index shown last, so RefreshInHouseAd does not pick the same banner twice in a row.
	/// </summary>
	private int _previousAdIndex = -1;
	private Camera _inHouseAdsCamera;

	#endregion


	#region ---- INIT -----------------------------------------------------------------------------

	protected void EnableMoPubListeners() {
		MoPubAndroidManager.onAdLoadedEvent += BannerAdLoaded;
		MoPubAndroidManager.onAdFailedEvent += BannerAdFailedToLoad;
	}

	
	protected void DisableMoPubListeners() {
		MoPubAndroidManager.onAdLoadedEvent -= BannerAdLoaded;
		MoPubAndroidManager.onAdFailedEvent -= BannerAdFailedToLoad;
	}
	
	
	protected void EnableVungleListeners() {
	}
	
	
	protected void DisableVungleListeners() {
	}

	#endregion

	#region ---- ADVERTISING RECEIVERS ------------------------------------------------------------
	
	/// <summary>
	/// Also called for in-house banners, so listeners get a loaded event no matter which vendor is
	/// showing.
	/// </summary>
	private void BannerAdLoaded() {
		OnBannerAdLoadedEvent(new EventArgs());
	}

	
	/// <summary>
	/// The fallback runs before listeners are told, so when they get the failure event the next
	/// vendor or the in-house banner is already being shown.
	/// </summary>
	private void BannerAdFailedToLoad() {
		ExecuteBannerAdFallback();
		OnBannerAdFailedToLoadEvent(new EventArgs());
	}
	
	
	private void VideoAdShown() {
		OnVideoAdShownEvent(new EventArgs());
	}
	
	
	private void VideoAdFinished() {
		OnVideoAdFinishedEvent(new VideoAdFinishedEventArgs(null));
	}
	
	
	/// <summary>
	/// The watched and length values go to listeners under the keys "watched" and "length".
	/// </summary>
	private void VideoAdDismissed(double watched, double length) {
		Dictionary<string, object> data = new Dictionary<string, object>() {{"watched", watched}, {"length", length}};
		OnVideoAdDismissedEvent(new VideoAdFinishedEventArgs(data));
	}
	
	#endregion

	#region ---- PUBLIC INTERFACE -----------------------------------------------------------------
	
	#region - properties -

	public override PropBannerAdVendor CurrentBannerAdVendor { get { return _currentBannerAdVendor; } }
	public override PropVideoAdVendor CurrentVideoAdVendor { get { return _currentVideoAdVendor; } }

	#endregion


	#region - app initialization -
	
	/// <summary>
	/// Only the first call has any effect, and later calls are ignored. The first element becomes
	/// the starting vendor, so the array must not be empty. The array order is the fallback order.
	/// </summary>
	public override void RegisterBannerAdVendors(PropBannerAdVendor[] bannerAdVendors) {
		if (!_bannerAdVendorsRegistered) {
			_currentBannerAdVendor = bannerAdVendors[0];
			_registeredBannerAdVendors = bannerAdVendors;
		
			foreach (PropBannerAdVendor vendor in _registeredBannerAdVendors) {
				switch (vendor) {
				case PropBannerAdVendor.MoPub:
					EnableMoPubListeners();
					break;
				}
			}
		
			_bannerAdVendorsRegistered = true;
		}
	}

	
	/// <summary>
	/// Runs once and records that the banner vendors are initialized. It reads
	/// _registeredBannerAdVendors, so RegisterBannerAdVendors must be called first.
	/// </summary>
	public override void InitializeBannerAdVendors(string[] initData) {
		if (!_bannerAdVendorsInitialized) {
			foreach (PropBannerAdVendor vendor in _registeredBannerAdVendors) {
				switch (vendor) {
				case PropBannerAdVendor.MoPub:
					break;
				}
			}
			
			_bannerAdVendorsInitialized = true;
		}
	}

	
	public override void AddBannerAdDataToDatabase(PropBannerAdData data) {
		if (_bannerAdDatabase == null) {
			_bannerAdDatabase = new PropBannerAdDatabase();
		}
		_bannerAdDatabase.AddBannerAdDataToDatabase(data);
	}
	
	
	/// <summary>
	/// The size must already be in the database through AddBannerAdDataToDatabase, even for
	/// in-house banners. Otherwise an error is logged and nothing is shown.
	/// </summary>
	public override void ShowBannerAd(PropBannerAdSize size) {
		if (_bannerAdDatabase != null && _bannerAdDatabase.DataExistsForSize(size)) {
			_currentBannerAdSize = size;
			
			switch (_currentBannerAdVendor) {
			case PropBannerAdVendor.MoPub:
				ShowMoPubBannerAd();
				break;
			case PropBannerAdVendor.InHouse:
				ShowInHouseBannerAd();
				break;
			}
			
			// The last size and position are saved after the vendor call. The Show methods compare
			// them against the current values to decide whether to rebuild the banner or only
			// re-show it.
			_lastBannerAdSize = _currentBannerAdSize;
			_lastBannerAdPosition = _currentBannerAdPosition;
		} else {
			Debug.LogError("ERROR: Cannot show banner ad because the banner ad database has no data for the requested ad size! " + 
				"You must call AddBannerAdDataToDatabase for each ad banner you want to ever create.");
		}
	}
	
	
	public override void ShowBannerAd(PropBannerAdSize size, PropBannerAdPosition position) {
		if (_bannerAdDatabase != null && _bannerAdDatabase.DataExistsForSize(size)) {
			_currentBannerAdSize = size;
			_currentBannerAdPosition = position;
			
			switch (_currentBannerAdVendor) {
			case PropBannerAdVendor.MoPub:
				ShowMoPubBannerAd(position);
				break;
			case PropBannerAdVendor.InHouse:
				ShowInHouseBannerAd(position);
				break;
			}
			
			_lastBannerAdSize = _currentBannerAdSize;
			_lastBannerAdPosition = _currentBannerAdPosition;
		} else {
			Debug.LogError("ERROR: Cannot show banner ad because the banner ad database has no data for the requested ad size! " + 
				"You must call AddBannerAdDataToDatabase for each ad banner you want to ever create.");
		}
	}
	
	
	/// <summary>
	/// After a destroy, BannerCreated is cleared, so the next show builds a new banner. For
	/// in-house banners a destroy also sets the vendor back to the first registered one.
	/// </summary>
	public override void HideBannerAd(bool destroyBanner) {
		switch (_currentBannerAdVendor) {
		case PropBannerAdVendor.MoPub:
			HideMoPubBannerAd(destroyBanner);
			break;
		case PropBannerAdVendor.InHouse:
			HideInHouseBannerAd(destroyBanner);
			break;
		}
		
		if (destroyBanner && _bannerAdDatabase != null) {
			_bannerAdDatabase.BannerCreated = false;
		}
	}
	
	
	/// <summary>
	/// Only the first call has any effect. The first element becomes the starting video vendor, so
	/// the array must not be empty.
	/// </summary>
	public override void RegisterVideoAdVendors(PropVideoAdVendor[] videoAdVendors) {
		if (!_videoAdVendorsRegistered) {
			_currentVideoAdVendor = videoAdVendors[0];
			_registeredVideoAdVendors = videoAdVendors;
			
			foreach (PropVideoAdVendor vendor in _registeredVideoAdVendors) {
				switch (vendor) {
				case PropVideoAdVendor.Vungle:
					Debug.Log("Registering Vungle");
					EnableVungleListeners();
					break;
				}
			}
			
			_videoAdVendorsRegistered = true;
		}
	}
	

	public override void InitializeVideoAdVendors(string[] initData) {
		if (!_videoAdVendorsInitialized) {
			foreach (PropVideoAdVendor vendor in _registeredVideoAdVendors) {
				switch (vendor) {
				case PropVideoAdVendor.Vungle:
					break;
				}
			}
			
			_videoAdVendorsInitialized = true;
		}
	}
	
	
	/// <summary>
	/// The close-button flag is stored so the video fallback can re-issue the same request on the
	/// next vendor.
	/// </summary>
	public override void ShowVideoAd(bool showCloseButton) {
		_currentVideoAdShowCloseButtonFlag = showCloseButton;
		
		switch (_currentVideoAdVendor) {
		case PropVideoAdVendor.Vungle:
			ShowVungleVideoAd();
			break;
		}
	}
	
	
	/// <summary>
	/// Each array holds the in-house banners for one size. They are moved on and off screen by
	/// position, never enabled or disabled.
	/// </summary>
	public override void RegisterInHouseAds(Camera inHouseAdsCamera, Transform[] ads320x50, Transform[] ads728x90, Transform[] ads160x600, Transform[] ads300x250) {
		_inHouseAdsCamera = inHouseAdsCamera;
		_inHouseAds320x50 = ads320x50;
		_inHouseAds728x90 = ads728x90;
		_inHouseAds160x600 = ads160x600;
		_inHouseAds300x250 = ads300x250;
	}
	#endregion
	#region - ad fallback -
	
	/// <summary>
	/// With one vendor, or when the last vendor fails, the fallback goes to in-house banners.
	/// Example: vendors [MoPub, X] with MoPub failing gives X, and X failing gives InHouse.
	/// </summary>
	private void ExecuteBannerAdFallback() {
		// This method places all banner-ads in an idle position because the
		// cufrenlty displayed ad vendor has encountered an error.
		// It then displays the next ad vendor on the list (or the in-house ads
		// if there are no other ad vendors on the list).
		
		if (_registeredBannerAdVendors.Length < 2) {
			// HideBannerAd runs while the failing vendor is still current, so that vendor's banner
			// is the one torn down.
			HideBannerAd(true);
			_currentBannerAdVendor = PropBannerAdVendor.InHouse;
			ShowBannerAd(_currentBannerAdSize); // show the in-house banner-ads as a fallback
		} else {
			// get the index of the current ad vendor in the _registeredBannerAdVendors array
			int index = GetCurrentBannerAdVendorIndex();
			
			if (index != -1) {
				HideBannerAd(true);
				
				if (index == _registeredBannerAdVendors.Length - 1) {
					_currentBannerAdVendor = PropBannerAdVendor.InHouse;
				} else {
					_currentBannerAdVendor = _registeredBannerAdVendors[index + 1];
				}
				
				ShowBannerAd(_currentBannerAdSize);
			} else {
				Debug.LogError("ERROR: Could not determine CurrentBannerAdVendorIndex! Fallback system terminating.");
			}
		}
	}
	
	
	private int GetCurrentBannerAdVendorIndex() {
		int currentIndex = -1;
		for(int i = 0; i < _registeredBannerAdVendors.Length; i++) {
			if (_currentBannerAdVendor == _registeredBannerAdVendors[i]) {
				currentIndex = i;
				break;
			}
		}
		
		return currentIndex;
	}
	
	
	/// <summary>
	/// With two or more vendors the selection wraps back to index 0. Example: with three vendors, a
	/// failure on index 2 tries index 0 next.
	/// </summary>
	private void ExecuteVideoAdFallback() {
		// Unlike the banner video system, if the current ad vendor cannot provide
		// another video ad there is no in-house videos system, so the user will
		// simply be unble to get any video ads at all. That's why this method 
		// only shows a fallback if there are more than 1 ad vendors available. 
		// Also, there has to be no in-between step in order to go to the next 
		// ad vendor because the __ad vendor is never on display__.
		
		if (_registeredVideoAdVendors.Length < 2) {
			// With a single video vendor the player only gets an alert and no retry is made.
			EtceteraAndroid.showAlert("Ad Unavailable", "No ad is currently available. Try again later.", "OK");
		} else {
			int index = GetCurrentVideoAdVendorIndex();
			
			if (index != -1) {
				if (index == _registeredVideoAdVendors.Length - 1) {
					_currentVideoAdVendor = _registeredVideoAdVendors[0];
				} else {
					_currentVideoAdVendor = _registeredVideoAdVendors[index + 1];
				}
				
				ShowVideoAd(_currentVideoAdShowCloseButtonFlag);
			} else {
				Debug.LogError("ERROR: Could not determine CurrentVideoAdVendorIndex! Fallback system terminating.");
			}
		}
	}
	
	
	private int GetCurrentVideoAdVendorIndex() {
		int currentIndex = -1;
		for(int i = 0; i < _registeredVideoAdVendors.Length; i++) {
			if (_currentVideoAdVendor == _registeredVideoAdVendors[i]) {
				currentIndex = i;
				break;
			}
		}
		
		return currentIndex;
	}
	
	#endregion
	#region - in-house implementors -

	/// <summary>
	/// Before a new size's layout is built: the layout is for this size, so its show call only
	/// shows it; the last size's banner goes off screen, and its index is not one of the new size's.
	/// </summary>
	private void LeaveLastBannerAdSize() {
		_lastBannerAdSize = _currentBannerAdSize;
		if (_currentInHouseAds != null && _adIndex >= 0) _currentInHouseAds[_adIndex].position = _hiddenAdLocation;
		_adIndex = _previousAdIndex = -1;
	}

	/// <summary>
	/// Uses the stored _currentBannerAdPosition. It only rebuilds the layout when the size changed
	/// or no banner exists; otherwise it re-shows or rotates the current banner.
	/// </summary>
	private void ShowInHouseBannerAd() {
		if (_lastBannerAdSize != _currentBannerAdSize) { // check if we need to create a new banner because the ad size changed
			LeaveLastBannerAdSize();
			_bannerAdDatabase.BannerCreated = false;
			InitializeInHouseAds();
		} else {
			if (_bannerAdDatabase.BannerCreated) {
				if (!_inHouseAdHidden) {
					// When the refresh timer is already running, the current banner is put back in
					// place instead of picking a new one, so the rotation interval is kept.
					if (AdvertisingManager.RefreshCoroutineRunning) {
						// With no banner picked yet (index -1) it goes through RefreshInHouseAd.
						if (_adIndex >= 0 && _adIndex < _currentInHouseAds.Length) {
							_currentInHouseAds[_adIndex].position = _currentAdLocation;
						} else {
							RefreshInHouseAd();
						}
					} else {
						RefreshInHouseAd();
						Pants.Game.AdvertisingManager.StartRefreshInHouseAdCoroutine(); // kick off the ad refresh timers
					}
				} else {
					// the banner is not destroyed but it is not placed at the center of the camera, don't refresh the ad
					if (_adIndex >= 0 && _adIndex < _currentInHouseAds.Length) {
						_currentInHouseAds[_adIndex].position = _currentAdLocation; // show the array-ad at the center of the camera
					} else {
						RefreshInHouseAd();
					}
					_inHouseAdHidden = false;
					BannerAdLoaded();
				}
			} else {
				InitializeInHouseAds();
			}
		}
	}
	
	
	/// <summary>
	/// Lays the banner out in world units of the orthographic camera. The view height is 2 *
	/// orthographicSize. Example: orthographicSize 5 at 1920x1080 gives a height of 10 and a width
	/// of 10 * 1920 / 1080 ≈ 17.8.
	/// </summary>
	private void InitializeInHouseAds() {
		if (_inHouseAdsCamera != null) {
			PropBannerAdPosition pos = _currentBannerAdPosition;
			
			Vector2 adSize = Vector2.zero; // store the final height and width of the ad here in the correct aspect ratio
			Vector2 screenRes = new Vector2(_inHouseAdsCamera.pixelWidth, _inHouseAdsCamera.pixelHeight);
			
			// The banner width is set from the view height, not the view width. Example: height 10
			// makes a 320x50 banner 10 wide and 10 * 50 / 320 = 1.5625 tall.
			float newSize = _inHouseAdsCamera.orthographicSize * 2.0f;
			float newWidth = newSize * screenRes.x / screenRes.y;
			Vector3 inHouseAdsCameraPosition = _inHouseAdsCamera.transform.position;
			
			switch (_currentBannerAdSize) {
			case PropBannerAdSize.Size320x50:
				_currentInHouseAds = _inHouseAds320x50; // in original form the image is 320x50 = 6.4/1.0 = 6.4
				adSize.x = newSize;
				adSize.y = (adSize.x * 50.0f / 320.0f); // must be the same aspect ratio as the actual image file
				break;
			case PropBannerAdSize.Size728x90:
				_currentInHouseAds = _inHouseAds728x90; // in original form the image is 728x90 = ~8.09/1.0
				// The width is scaled by 728/768. Example: with a view height of 10 the width is
				// 9.48 and the height 9.48 * 90 / 728 ≈ 1.17.
				adSize.x = newSize * 728.0f / 768.0f;
				adSize.y = (adSize.x * 90.0f / 728.0f); // must be the same aspect ratio as the actual image file
				break;
			case PropBannerAdSize.Size160x600:
				_currentInHouseAds = _inHouseAds160x600; // in original form the image is 160x600 = 0.26/1.0
				adSize.x = newSize;
				adSize.y = (adSize.x * 600.0f / 160.0f); // must be the same aspect ratio as the actual image file
				break;
			case PropBannerAdSize.Size300x250:
				_currentInHouseAds = _inHouseAds300x250; // in original for the image is 300x250 = 1.2/1.0 = 1.2
				adSize.x = newSize;
				adSize.y = (adSize.x * 250.0f / 300.0f); // must be the same aspect ratio as the actual image file
				break;
			}
			
			// adSize should be the right size of the ad for the current size settings
			
			// now determine the position of the ad relative to the in-house ads camera
			Vector3 adPosition = new Vector3(0.0f, 0.0f, inHouseAdsCameraPosition.z + (_inHouseAdsCamera.nearClipPlane + 1.0f)); // the z position should be the same for all screens and never changed
			
			switch (pos) {
			case PropBannerAdPosition.BottomCenter:
				adPosition.x = inHouseAdsCameraPosition.x;
				// Bottom edge: half the banner height minus half the view height. Example: banner
				// height 1.5625 in a view height of 10 gives y = 0.78 - 5 = -4.22 from the camera.
				adPosition.y = (adSize.y / 2.0f) - (newSize * 0.5f) + inHouseAdsCameraPosition.y;
				break;
			case PropBannerAdPosition.BottomLeft:
				adPosition.x = inHouseAdsCameraPosition.x + (adSize.x * 0.5f) - (newWidth * 0.5f);
				adPosition.y = (adSize.y / 2.0f) - (newSize * 0.5f) + inHouseAdsCameraPosition.y;
				break;
			case PropBannerAdPosition.BottomRight:
				adPosition.x = inHouseAdsCameraPosition.x + (newWidth * 0.5f) - (adSize.x * 0.5f);
				adPosition.y = (adSize.y / 2.0f) - (newSize * 0.5f) + inHouseAdsCameraPosition.y;
				break;
			case PropBannerAdPosition.Centered:
				adPosition.x = inHouseAdsCameraPosition.x;
				adPosition.y = inHouseAdsCameraPosition.y;
				break;
			case PropBannerAdPosition.TopCenter:
				adPosition.x = inHouseAdsCameraPosition.x;
				adPosition.y = (newSize * 0.5f) - (adSize.y / 2.0f) + inHouseAdsCameraPosition.y;
				break;
			case PropBannerAdPosition.TopLeft:
				adPosition.x = inHouseAdsCameraPosition.x + (adSize.x * 0.5f) - (newWidth * 0.5f);
				adPosition.y = (newSize * 0.5f) - (adSize.y / 2.0f) + inHouseAdsCameraPosition.y;
				break;
			case PropBannerAdPosition.TopRight:
				adPosition.x = inHouseAdsCameraPosition.x + (newWidth * 0.5f) - (adSize.x * 0.5f);
				adPosition.y = (newSize * 0.5f) - (adSize.y / 2.0f) + inHouseAdsCameraPosition.y;
				break;
			}
			
			_currentAdLocation = adPosition;
			_currentBannerAdPosition = pos;
			
			// BannerCreated is set before the recursive call. That makes ShowInHouseBannerAd take
			// the show branch and not call back in here without end.
			_bannerAdDatabase.BannerCreated = true;
			
			ShowInHouseBannerAd();
		}
	}
	
	
	/// <summary>
	/// Like the overload without a position, but a change of position also forces a rebuild.
	/// </summary>
	private void ShowInHouseBannerAd(PropBannerAdPosition position) {
		// This method determines if a new banner needs to be created or not,
		// or just a position update performed.
		
		if (_lastBannerAdSize != _currentBannerAdSize) { // check if we need to create a new banner because the ad size changed
			LeaveLastBannerAdSize();
			_bannerAdDatabase.BannerCreated = false;
			InitializeInHouseAds(position);
		} else { // otherwise the ad size is the same as the last time we showed an ad
			if (_bannerAdDatabase.BannerCreated) {  // check if we have a banner created already
				if (_lastBannerAdPosition != _currentBannerAdPosition) { // if the banner ad position has changed
					_bannerAdDatabase.BannerCreated = false;
					InitializeInHouseAds(position);
				} else {
					if (!_inHouseAdHidden) {
						if (AdvertisingManager.RefreshCoroutineRunning) {
							if (_adIndex >= 0 && _adIndex < _currentInHouseAds.Length) {
								_currentInHouseAds[_adIndex].position = _currentAdLocation;
							} else {
								RefreshInHouseAd();
							}
						} else {
							RefreshInHouseAd();
							Pants.Game.AdvertisingManager.StartRefreshInHouseAdCoroutine(); // kick off the ad refresh timers
						}
					} else {
						// the banner is not destroyed but it is not placed where it was before, don't refresh the ad
						if (_adIndex >= 0 && _adIndex < _currentInHouseAds.Length) {
							_currentInHouseAds[_adIndex].position = _currentAdLocation; // show the array-ad
						} else {
							RefreshInHouseAd();
						}
						_inHouseAdHidden = false;
						BannerAdLoaded();
					}
				}
			} else {
				InitializeInHouseAds(position);
			}
		}
	}
	
	
	/// <summary>
	/// Places the banner in screen pixels, then converts it with ScreenToWorldPoint. adSize, in
	/// world units about twice orthographicSize wide, is turned into pixels first. The z value is
	/// the distance from the camera used for that conversion.
	/// </summary>
	private void InitializeInHouseAds(PropBannerAdPosition pos) {
		if (_inHouseAdsCamera != null) {
			Vector2 adSize = Vector2.zero; // store the final height and width of the ad here in the correct aspect ratio
			Vector2 screenRes = new Vector2(_inHouseAdsCamera.pixelWidth, _inHouseAdsCamera.pixelHeight);
			
			float newSize = _inHouseAdsCamera.orthographicSize;
			adSize.x = newSize * 2.0f;
			
			switch (_currentBannerAdSize) {
			case PropBannerAdSize.Size320x50:
				_currentInHouseAds = _inHouseAds320x50; // in original form the image is 320x50 = 6.4/1.0 = 6.4
				adSize.y = (adSize.x * 50.0f / 320.0f); // must be the same aspect ratio as the actual image file
				break;
			case PropBannerAdSize.Size728x90:
				_currentInHouseAds = _inHouseAds728x90; // in original form the image is 728x90 = ~8.09/1.0
				adSize.y = (adSize.x * 90.0f / 728.0f); // must be the same aspect ratio as the actual image file
				break;
			case PropBannerAdSize.Size160x600:
				_currentInHouseAds = _inHouseAds160x600; // in original form the image is 160x600 = 0.26/1.0
				adSize.y = (adSize.x * 600.0f / 160.0f); // must be the same aspect ratio as the actual image file
				break;
			case PropBannerAdSize.Size300x250:
				_currentInHouseAds = _inHouseAds300x250; // in original for the image is 300x250 = 1.2/1.0 = 1.2
				adSize.y = (adSize.x * 250.0f / 300.0f); // must be the same aspect ratio as the actual image file
				break;
			}
			
			// adSize should be the right size of the ad for the current size settings
			adSize *= screenRes.y / (newSize * 2.0f); // in pixels, as the view height is 2 * orthographicSize
			
			// now determine the position of the ad relative to the in-house ads camera
			Vector3 adPosition = new Vector3(0.0f, 0.0f, (_inHouseAdsCamera.nearClipPlane + 1.0f)); // the z position should be the same for all screens and never changed
			
			switch (pos) {
			case PropBannerAdPosition.BottomCenter:
				adPosition.x = screenRes.x / 2.0f;
				adPosition.y = adSize.y / 2.0f;
				break;
			case PropBannerAdPosition.BottomLeft:
				adPosition.x = adSize.x / 2.0f;
				adPosition.y = adSize.y / 2.0f;
				break;
			case PropBannerAdPosition.BottomRight:
				adPosition.x = screenRes.x - (adSize.x / 2.0f);
				adPosition.y = adSize.y / 2.0f;
				break;
			case PropBannerAdPosition.Centered:
				adPosition.x = screenRes.x / 2.0f;
				adPosition.y = screenRes.y / 2.0f;
				break;
			case PropBannerAdPosition.TopCenter:
				adPosition.x = screenRes.x / 2.0f;
				adPosition.y = screenRes.y - (adSize.y / 2.0f);
				break;
			case PropBannerAdPosition.TopLeft:
				adPosition.x = adSize.x / 2.0f;
				adPosition.y = screenRes.y - (adSize.y / 2.0f);
				break;
			case PropBannerAdPosition.TopRight:
				adPosition.x = screenRes.x - (adSize.x / 2.0f);
				adPosition.y = screenRes.y - (adSize.y / 2.0f);
				break;
			}
			
			_currentAdLocation = _inHouseAdsCamera.ScreenToWorldPoint(adPosition);
			_currentBannerAdPosition = pos;
			
			_bannerAdDatabase.BannerCreated = true;
			
			// Goes through the overload without a position. BannerCreated is already true and the
			// size is unchanged, so it only shows the banner.
			ShowInHouseBannerAd();
		}
	}
	
	
	/// <summary>
	/// Only moves the current size's banners off screen and leaves them in the scene. A destroy
	/// also stops the rotation timer and clears the hidden flags and indices, so the next show
	/// starts fresh.
	/// </summary>
	private void HideInHouseBannerAd(bool destroy) {
		// This method moves all ads off screen.
		if (destroy) {
			Pants.Game.AdvertisingManager.StopRefreshInHouseAdCoroutine(); // stop the ad refresh timers
			_currentBannerAdVendor = _registeredBannerAdVendors[0];
			_vendorAdHidden = false;
			_inHouseAdHidden = false;
			_adIndex = -1;
			_previousAdIndex = -1;
		} else {
			_inHouseAdHidden = true;
		}
		
		// Throws if no in-house banner was ever laid out, because _currentInHouseAds is still null
		// then.
		foreach (Transform t in _currentInHouseAds) {
			t.position = _hiddenAdLocation;
		}
	}
	
	
	/// <summary>
	/// The timer coroutine calls this. It returns false while either hidden flag is set, so no
	/// rotation happens when the banner is not visible.
	/// </summary>
	public override bool RefreshInHouseAd() {
		// Programatically iterates through in-house ads and returns true if it changes an ad.
		// It returns false if dependencies argue the refresh should be skipped for this time.
		// It assumes the timer coroutine will check its return value and only proceed if it
		// is true.
		
		if (!_inHouseAdHidden && !_vendorAdHidden) {
			if (_adIndex != -1 && _currentInHouseAds[_adIndex] != null) {
				_currentInHouseAds[_adIndex].position = _hiddenAdLocation;
			}
			
			// A new random index is drawn until it differs from the last one. With a single banner
			// only the first pick (from -1) loops. The array must not be empty, or Random.Range
			// returns 0 and indexing fails.
			while (_adIndex == _previousAdIndex && (_adIndex == -1 || _currentInHouseAds.Length > 1)) {
				_adIndex = UnityEngine.Random.Range(0, _currentInHouseAds.Length);
			}
			
			_previousAdIndex = _adIndex;
			
			if (_currentInHouseAds[_adIndex] != null) {
				_currentInHouseAds[_adIndex].position = _currentAdLocation;
			}
			
			BannerAdLoaded();
			
			return true;
		} else {
			return false;
		}
	}
	
	
	/// <summary>
	/// A destroy sets the vendor back to the first registered one, and then the show tries that
	/// vendor again at the current size. It is skipped while the in-house banner is hidden, and
	/// returns false then.
	/// </summary>
	public override bool RetryAdVendors() {
		// This method attempts to go back to the first ad vendor again and retry
		// it. If for some reason we're at the end of the list the first ad vendor
		// is the in-house ad vendor...
		
		if (!_inHouseAdHidden) {
			HideBannerAd(true);
			ShowBannerAd(_currentBannerAdSize);
			return true;
		} else {
			return false;
		}
	}
	#endregion
	#region - MoPub implementors -

	private void ShowMoPubBannerAd() {
		// This method determines if a new banner needs to be created or not,
		// or just a position update performed.
		
		if (_lastBannerAdSize != _currentBannerAdSize) { // check if we need to create a new banner because the ad size changed
			MoPubAndroid.destroyBanner();
			if (_bannerAdDatabase != null) {
				_bannerAdDatabase.BannerCreated = false;
			}
			CreateMoPubBannerAd();
		} else { // otherwise the ad size is the same as the last time we showed an ad
			if (_bannerAdDatabase != null && _bannerAdDatabase.BannerCreated) { // check if we have a banner created already
				// hideBanner(false) un-hides the existing native banner instead of creating a new
				// one.
				MoPubAndroid.hideBanner(false);
				BannerAdLoaded();
			} else {
				CreateMoPubBannerAd();
			}
		}
	}
	

	/// <summary>
	/// The vendor's index in the registration list selects its ID and position from the size's
	/// data. The data arrays must be parallel to _registeredBannerAdVendors. A -1 index throws.
	/// </summary>
	private void CreateMoPubBannerAd() {
		if (_bannerAdDatabase != null) {
			int vendorIndex = GetCurrentBannerAdVendorIndex();
			PropBannerAdPosition positionToShow = PropBannerAdPosition.BottomCenter; // default
			switch(_currentBannerAdSize) {
			case PropBannerAdSize.Size160x600:
				positionToShow = _bannerAdDatabase.Size160x600.Positions[vendorIndex];
				MoPubAndroid.createBanner(_bannerAdDatabase.Size160x600.IDs[vendorIndex],
				                          ConvertPropBannerPosToMoPubBannerPos(positionToShow));
				break;
			case PropBannerAdSize.Size300x250:
				positionToShow = _bannerAdDatabase.Size300x250.Positions[vendorIndex];
				MoPubAndroid.createBanner(_bannerAdDatabase.Size300x250.IDs[vendorIndex],
				                          ConvertPropBannerPosToMoPubBannerPos(positionToShow));
				break;
			case PropBannerAdSize.Size320x50:
				positionToShow = _bannerAdDatabase.Size320x50.Positions[vendorIndex];
				MoPubAndroid.createBanner(_bannerAdDatabase.Size320x50.IDs[vendorIndex],
				                          ConvertPropBannerPosToMoPubBannerPos(positionToShow));
				break;
			case PropBannerAdSize.Size728x90:
				positionToShow = _bannerAdDatabase.Size728x90.Positions[vendorIndex];
				MoPubAndroid.createBanner(_bannerAdDatabase.Size728x90.IDs[vendorIndex],
				                          ConvertPropBannerPosToMoPubBannerPos(positionToShow));
				break;
			}
			
			// The position comes from the database entry, so the in-house fallback later uses the
			// same spot.
			_currentBannerAdPosition = positionToShow;
			_bannerAdDatabase.BannerCreated = true;
		}
	}
	
	
	private void ShowMoPubBannerAd(PropBannerAdPosition position) {
		// This method determines if a new banner needs to be created or not,
		// or just a position update performed.
		
		if (_lastBannerAdSize != _currentBannerAdSize) { // check if we need to create a new banner because the ad size changed
			MoPubAndroid.destroyBanner();
			if (_bannerAdDatabase != null) {
				_bannerAdDatabase.BannerCreated = false;
			}
			CreateMoPubBannerAd(position);
		} else { // otherwise the ad size is the same as the last time we showed an ad
			if (_bannerAdDatabase != null && _bannerAdDatabase.BannerCreated) {  // check if we have a banner created already
				// MoPub cannot move a banner, so a new position means destroying it and creating
				// it again.
				if (_lastBannerAdPosition != _currentBannerAdPosition) { // if the banner ad position has changed
					MoPubAndroid.destroyBanner();
					_bannerAdDatabase.BannerCreated = false;
					CreateMoPubBannerAd(position);
				} else {
					MoPubAndroid.hideBanner(false);
				}
			} else {
				CreateMoPubBannerAd(position);
			}
		}
	}
	
	
	private void CreateMoPubBannerAd(PropBannerAdPosition position) {
		if (_bannerAdDatabase != null) {
			int vendorIndex = GetCurrentBannerAdVendorIndex();
			MoPubAdPlacement nativePos = ConvertPropBannerPosToMoPubBannerPos(position);
			switch(_currentBannerAdSize) {
			case PropBannerAdSize.Size160x600:
				MoPubAndroid.createBanner(_bannerAdDatabase.Size160x600.IDs[vendorIndex],
				                          nativePos);
				break;
			case PropBannerAdSize.Size300x250:
				MoPubAndroid.createBanner(_bannerAdDatabase.Size300x250.IDs[vendorIndex],
				                          nativePos);
				break;
			case PropBannerAdSize.Size320x50:
				MoPubAndroid.createBanner(_bannerAdDatabase.Size320x50.IDs[vendorIndex],
				                          nativePos);
				break;
			case PropBannerAdSize.Size728x90:
				MoPubAndroid.createBanner(_bannerAdDatabase.Size728x90.IDs[vendorIndex],
				                          nativePos);
				break;
			}
			
			_currentBannerAdPosition = position;
			_bannerAdDatabase.BannerCreated = true;
		}
	}
	
	
	private void HideMoPubBannerAd(bool destroy) {
		if (destroy) {
			MoPubAndroid.destroyBanner();
		} else {
			MoPubAndroid.hideBanner(true);
		}
	}
	
	
	private MoPubAdPlacement ConvertPropBannerPosToMoPubBannerPos(PropBannerAdPosition propPos) {
		// BottomCenter is returned for any value not listed below.
		MoPubAdPlacement nativePos = MoPubAdPlacement.BottomCenter;

		switch (propPos) {
		case PropBannerAdPosition.BottomCenter:
			nativePos = MoPubAdPlacement.BottomCenter;
			break;
		case PropBannerAdPosition.BottomLeft:
			nativePos = MoPubAdPlacement.BottomLeft;
			break;
		case PropBannerAdPosition.BottomRight:
			nativePos = MoPubAdPlacement.BottomRight;
			break;
		case PropBannerAdPosition.Centered:
			nativePos = MoPubAdPlacement.Centered;
			break;
		case PropBannerAdPosition.TopCenter:
			nativePos = MoPubAdPlacement.TopCenter;
			break;
		case PropBannerAdPosition.TopLeft:
			nativePos = MoPubAdPlacement.TopLeft;
			break;
		case PropBannerAdPosition.TopRight:
			nativePos = MoPubAdPlacement.TopRight;
			break;
		}

		return nativePos;
	}
	#endregion
	#region - Vungle implementors -

	/// <summary>
	/// A show never calls the vendor directly. It always goes through the fallback, which alerts
	/// with a single vendor or moves to the next one and calls ShowVideoAd again. With two or more
	/// vendors, ShowVideoAd and the fallback keep calling each other with no stopping point.
	/// </summary>
	private void ShowVungleVideoAd() {
		ExecuteVideoAdFallback();
	}
	#endregion
	#endregion
}
