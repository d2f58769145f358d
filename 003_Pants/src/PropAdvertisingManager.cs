using UnityEngine;
using System.Collections;

public class PropAdvertisingManager : MonoBehaviour
{
	private static PropAdvertising _advertising = null;
	public static PropAdvertising Advertising
	{
		get { return _advertising; }
	}
	
	private static bool _isInit = false;
	public static bool IsInit
	{
		get { return _isInit; }
	}
	private static bool _refreshCoroutineRunning = false;
	public static bool RefreshCoroutineRunning
	{
		get { return _refreshCoroutineRunning; }
	}
	
	public PropBannerAdVendor[] bannerAdVendors;
	public string[] bannerAdVendorInitData;
	
	public Transform[] InHouseAds320x50;
	public Transform[] InHouseAds728x90;
	public Transform[] InHouseAds160x600;
    public Transform[] InHouseAds300x250;
    public Camera InHouseAdsCamera;
	
	public PropVideoAdVendor[] videoAdVendors;
	public string[] videoAdVendorInitData;
	
    private static PropAdvertisingManager s_instance;
    public static PropAdvertisingManager Instance { get { return s_instance; } }
	
	public static System.Action RefreshInHouseAd;
	public static System.Action RetryAdVendors;
	
	public void StartRefreshInHouseAdCoroutine()
	{
		if (!_refreshCoroutineRunning) {
			StartCoroutine("RefreshInHouseAdCoroutine");
			_refreshCoroutineRunning = true;
		}
	}
	
	public void StopRefreshInHouseAdCoroutine()
	{
		StopCoroutine("RefreshInHouseAdCoroutine");
		StopCoroutine("RetryAdVendorsCoroutine");
		_refreshCoroutineRunning = false;
	}
	
	// awake is called before start so we can initialize our stuff here
    private void Awake()
    {
		if( s_instance == null ) {
			s_instance = this;
		} else if( s_instance != this ) {
			// A reloaded scene's copy goes; the persistent manager keeps the shared advertising.
			Destroy( gameObject );
			return;
		}
		
		DontDestroyOnLoad( this );
		
		#if UNITY_ANDROID
		PropAdvertisingImplementor implementer = new PropAdvertisingAndroid();
		#elif UNITY_IOS 
		PropAdvertisingImplementor implementer = null;
		#else
		PropAdvertisingImplementor implementer = null;
		#endif
		if (implementer != null) {
			_advertising = new PropAdvertising(implementer);
			EnableListeners();
			Init();
		}
    }
	
	private void OnEnable()
	{
		if (_advertising != null) {
			EnableListeners();
		}
	}
	
	private void OnDisable()
	{
		if (_advertising != null) {
			DisableListeners();
		}
	}
	
    /// based on Unity message system, handle app pause
    private void OnApplicationPause( bool theState )
    {
        if( theState )
        {
        }
        else
        {
        }
    }

	private void EnableListeners()
	{
		// Awake and the OnEnable right after it both attach; the handlers are taken off first so
		// each is attached once.
		DisableListeners();
		_advertising.PropBannerAdFailedToLoadEvent += new System.EventHandler(BannerAdFailedToLoad);
		_advertising.PropBannerAdLoadedEvent += new System.EventHandler(BannerAdLoaded);
		_advertising.PropVideoAdDismissedEvent += new System.EventHandler<PropVideoAdFinishedEventArgs>(VideoAdDismissed);
		_advertising.PropVideoAdFinishedEvent += new System.EventHandler<PropVideoAdFinishedEventArgs>(VideoAdFinished);
		_advertising.PropVideoAdShownEvent += new System.EventHandler(VideoAdShown);
	}
	
	private void DisableListeners()
	{
		_advertising.PropBannerAdFailedToLoadEvent -= new System.EventHandler(BannerAdFailedToLoad);
		_advertising.PropBannerAdLoadedEvent -= new System.EventHandler(BannerAdLoaded);
		_advertising.PropVideoAdDismissedEvent -= new System.EventHandler<PropVideoAdFinishedEventArgs>(VideoAdDismissed);
		_advertising.PropVideoAdFinishedEvent -= new System.EventHandler<PropVideoAdFinishedEventArgs>(VideoAdFinished);
		_advertising.PropVideoAdShownEvent -= new System.EventHandler(VideoAdShown);
	}

	private void BannerAdFailedToLoad(object sender, System.EventArgs e)
	{
	}
	
	private void BannerAdLoaded(object sender, System.EventArgs e)
	{
	}
	
	private void VideoAdDismissed(object sender, PropVideoAdFinishedEventArgs e)
	{
		
	}
	
	private void VideoAdFinished(object sender, PropVideoAdFinishedEventArgs e)
	{
		
	}
	
	private void VideoAdShown(object sender, System.EventArgs e)
	{
		
	}
	
	private IEnumerator RefreshInHouseAdCoroutine()
	{
		StartCoroutine("RetryAdVendorsCoroutine");
		float endTime = Time.realtimeSinceStartup + 60;
		while (true) {
			while (Time.realtimeSinceStartup < endTime) {
				yield return 0;
			}
			yield return 0;
			
			if (_advertising.RefreshInHouseAd()) {
				endTime = Time.realtimeSinceStartup + 60;
			}
		}
	}
	
	private IEnumerator RetryAdVendorsCoroutine()
	{
		float endTime = Time.realtimeSinceStartup + 60*2;
		while (Time.realtimeSinceStartup < endTime) {
			yield return 0;
		}
		StopCoroutine("RefreshInHouseAdCoroutine");
		_refreshCoroutineRunning = false;
		while (!_advertising.RetryAdVendors()) {
			yield return 0;
		}
	}
	
	private void Init()
	{
		// prefab for platform specific banner ad vendor initializations
		foreach (PropBannerAdVendor type in bannerAdVendors) {
			if (type == PropBannerAdVendor.MoPub) {
				Object.Instantiate(Resources.Load("pMoPubAndroidManager"));
			}
		}
		_advertising.RegisterBannerAdVendors(bannerAdVendors);
		_advertising.InitializeBannerAdVendors(bannerAdVendorInitData);
		
		// video ad vendor initializations
		_advertising.RegisterVideoAdVendors(videoAdVendors);
		_advertising.InitializeVideoAdVendors(videoAdVendorInitData);

		_advertising.RegisterInHouseAds(InHouseAdsCamera, InHouseAds320x50, InHouseAds728x90, InHouseAds160x600, InHouseAds300x250);
		
		_isInit = true;
	}
}
