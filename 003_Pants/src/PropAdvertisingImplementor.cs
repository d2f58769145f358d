/*
 * Declares the contract a platform subclass fills in for banner ads, video ads and in-house
 * banners, and raises five events that callers subscribe to. The subclass registers vendors first:
 * the first array entry becomes the current vendor, and Initialize walks the registered array.
 * Per-size data must then be added before ShowBannerAd can show anything. Vendor callbacks in the
 * subclass call the protected On methods below, which pass this object as sender.
 */
using System;
using UnityEngine;

/// <summary>
/// Base object that establishes the contact between Prop
/// and its dependent platform.
/// </summary>
/// <remarks>
/// Should be derived by a Platform class.
/// </remarks>
public abstract class PropAdvertisingImplementor {
	
	#region ---- Event Handlers ---------------------------------------------------------------
	/// <summary>
	/// In the Android subclass this fires only after the fallback has already switched to the next
	/// vendor, or to in-house ads, and asked it to show.
	/// </summary>
	public event EventHandler BannerAdFailedToLoadEvent; // "failed to load"
		public event EventHandler BannerAdLoadedEvent; // "load finished"
	public event EventHandler VideoAdShownEvent; // "started"
		public event EventHandler<VideoAdFinishedEventArgs> VideoAdFinishedEvent; // "finished"
		/// <summary>
		/// Dismissed passes a dictionary with "watched" and "length" doubles, while Finished passes
		/// null VideoData.
		/// </summary>
		public event EventHandler<VideoAdFinishedEventArgs> VideoAdDismissedEvent; // "skipped!"
	#endregion
	
	#region ---- Abstract variables -----------------------------------------------------------
	public abstract PropBannerAdVendor CurrentBannerAdVendor { get; }
	public abstract PropVideoAdVendor CurrentVideoAdVendor { get; }
	#endregion
	
	#region ---- Prefix methods ---------------------------------------------------------------
	
	#region - app initialization -
	/// <summary>
	/// Later calls are ignored once registration has run, so the vendor order can only be set once.
	/// </summary>
	public abstract void RegisterBannerAdVendors(PropBannerAdVendor[] bannerAdVendors);
	public abstract void InitializeBannerAdVendors(string[] initData);
	
	public abstract void AddBannerAdDataToDatabase(PropBannerAdData data);
	/// <summary>
	/// Without data added for the requested size, nothing is shown and an error is logged.
	/// </summary>
	public abstract void ShowBannerAd(PropBannerAdSize size);
	public abstract void ShowBannerAd(PropBannerAdSize size, PropBannerAdPosition position);
	public abstract void HideBannerAd(bool destroyBannerView);
	
	public abstract void RegisterVideoAdVendors(PropVideoAdVendor[] videoAdVendors);
	public abstract void InitializeVideoAdVendors(string[] initData);
	
	public abstract void ShowVideoAd(bool showCloseButton);
	
	public abstract void RegisterInHouseAds(Camera inHouseAdsCamera,
	                                        Transform[] ads320x50,
	                                        Transform[] ads728x90,
	                                        Transform[] ads160x600,
	                                        Transform[] ads300x250);
	#endregion
	
	#region - ad fallback -
	/// <summary>
	/// False means the banner is hidden, and the refresh timer is expected to skip that tick.
	/// </summary>
	public abstract bool RefreshInHouseAd();
	public abstract bool RetryAdVendors();
	#endregion
	#endregion
	
	/// <summary>
	/// Copying the event into a local before the null check means the delegate that is invoked is
	/// the same one that was checked, even if the last subscriber leaves in between.
	/// </summary>
	protected virtual void OnBannerAdFailedToLoadEvent(EventArgs e) {
		EventHandler handler = BannerAdFailedToLoadEvent;
		if (handler != null) {
			handler(this, e);
		}
	}
	
	protected virtual void OnBannerAdLoadedEvent(EventArgs e) {
		EventHandler handler = BannerAdLoadedEvent;
		if (handler != null) {
			handler(this, e);
		}
	}
	
	protected virtual void OnVideoAdShownEvent(EventArgs e) {
		EventHandler handler = VideoAdShownEvent;
		if (handler != null) {
			handler(this, e);
		}
	}
	
	protected virtual void OnVideoAdFinishedEvent(VideoAdFinishedEventArgs e) {
		EventHandler<VideoAdFinishedEventArgs> handler = VideoAdFinishedEvent;
		if (handler != null) {
			handler(this, e);
		}
	}
	
	protected virtual void OnVideoAdDismissedEvent(VideoAdFinishedEventArgs e) {
		EventHandler<VideoAdFinishedEventArgs> handler = VideoAdDismissedEvent;
		if (handler != null) {
			handler(this, e);
		}
	}
}
