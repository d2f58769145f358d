using System;
using UnityEngine;

/// <summary>
/// Abstracts ad unit actions. The implementor receives and handles requests.
/// </summary>
public class PropAdvertising
{
    private PropAdvertisingImplementor _implementor;

    public PropAdvertising(PropAdvertisingImplementor implementation) // Constructor injection
    {
        _implementor = implementation;
        // Listeners are attached at construction, so a null implementor throws here.
        EnableListeners();
    }

    #region public events

    public event EventHandler PropBannerAdFailedToLoadEvent;

    public event EventHandler PropBannerAdLoadedEvent;

    public event EventHandler PropVideoAdShownEvent;

    public event EventHandler<PropVideoAdFinishedEventArgs> PropVideoAdFinishedEvent;

    public event EventHandler<PropVideoAdFinishedEventArgs> PropVideoAdDismissedEvent;

    #endregion


    public PropAdvertisingImplementor Implementor
    {
        get
        {
            return _implementor;
        }
    }

    /// <summary>
    /// Gets the current banner ad vendor.
    /// </summary>
    /// <value>
    /// The current banner ad vendor.
    /// </value>
    public PropBannerAdVendor CurrentBannerAdVendor
    {
        get
        {
            return _implementor.CurrentBannerAdVendor;
        }
    }

    /// <summary>
    /// Gets the current video ad vendor.
    /// </summary>
    /// <value>
    /// The current video ad vendor.
    /// </value>
    public PropVideoAdVendor CurrentVideoAdVendor
    {
        get
        {
            return _implementor.CurrentVideoAdVendor;
        }
    }

    #region Event dispatchers
    protected virtual void OnPropBannerAdFailedToLoadEvent(EventArgs e)
    {
        // Copying the handler before the null check avoids a race with unsubscribe between check
        // and call.
        EventHandler handler = this.PropBannerAdFailedToLoadEvent;
        if(handler != null)
        {
            handler(this, e);
        }
    }

    protected virtual void OnPropBannerAdLoadedEvent(EventArgs e)
    {
        EventHandler handler = this.PropBannerAdLoadedEvent;
        if(handler != null)
        {
            handler(this, e);
        }
    }

    protected virtual void OnPropVideoAdShownEvent(EventArgs e)
    {
        EventHandler handler = this.PropVideoAdShownEvent;
        if(handler != null)
        {
            handler(this, e);
        }
    }

    protected virtual void OnPropVideoAdFinishedEvent(PropVideoAdFinishedEventArgs e)
    {
        EventHandler<PropVideoAdFinishedEventArgs> handler = this.PropVideoAdFinishedEvent;
        if(handler != null)
        {
            handler(this, e);
        }
    }

    protected virtual void OnPropVideoAdDismissedEvent(PropVideoAdFinishedEventArgs e)
    {
        EventHandler<PropVideoAdFinishedEventArgs> handler = this.PropVideoAdDismissedEvent;
        if(handler != null)
        {
            handler(this, e);
        }
    }
    #endregion

    protected void EnableListeners()
    {
        _implementor.BannerAdFailedToLoadEvent += ConcreteImplementorBannerAdFailedToLoadEvent;
        _implementor.BannerAdLoadedEvent += ConcreteImplementorBannerAdLoadedEvent;
        _implementor.VideoAdShownEvent += ConcreteImplementorVideoAdShownEvent;
        _implementor.VideoAdFinishedEvent += ConcreteImplementorVideoAdFinishedEvent;
        _implementor.VideoAdDismissedEvent += ConcreteImplementorVideoAdDismissedEvent;
    }

    /// <summary>
    /// Not called by this class; callers must pair it with the constructor's subscription to stop
    /// forwarding.
    /// </summary>
    protected void DisableListeners()
    {
        _implementor.BannerAdFailedToLoadEvent -= ConcreteImplementorBannerAdFailedToLoadEvent;
        _implementor.BannerAdLoadedEvent -= ConcreteImplementorBannerAdLoadedEvent;
        _implementor.VideoAdShownEvent -= ConcreteImplementorVideoAdShownEvent;
        _implementor.VideoAdFinishedEvent -= ConcreteImplementorVideoAdFinishedEvent;
        _implementor.VideoAdDismissedEvent -= ConcreteImplementorVideoAdDismissedEvent;
    }

    #region Event listeners

    private void ConcreteImplementorBannerAdFailedToLoadEvent(object sender, EventArgs e)
    {
        // Subscribers receive this object as sender and fresh empty args, never the implementor's
        // own sender or args.
        OnPropBannerAdFailedToLoadEvent(new EventArgs());
    }

    private void ConcreteImplementorBannerAdLoadedEvent(object sender, EventArgs e)
    {
        OnPropBannerAdLoadedEvent(new EventArgs());
    }

    private void ConcreteImplementorVideoAdShownEvent(object sender, EventArgs e)
    {
        OnPropVideoAdShownEvent(new EventArgs());
    }

    private void ConcreteImplementorVideoAdFinishedEvent(object sender, VideoAdFinishedEventArgs e)
    {
        // The implementor's video data is rewrapped in this library's own event args type.
        OnPropVideoAdFinishedEvent(new PropVideoAdFinishedEventArgs(e.VideoData));
    }

    private void ConcreteImplementorVideoAdDismissedEvent(object sender, VideoAdFinishedEventArgs e)
    {
        OnPropVideoAdDismissedEvent(new PropVideoAdFinishedEventArgs(e.VideoData));
    }


    #endregion

    /// <summary>
    /// Registers the banner ad vendors.
    /// </summary>
    /// <param name="bannerAdVendors">The banner ad vendors.</param>
    public void RegisterBannerAdVendors(PropBannerAdVendor[] bannerAdVendors)
    {
        _implementor.RegisterBannerAdVendors(bannerAdVendors);
    }

    /// <summary>
    /// Registers the in house ads.
    /// </summary>
    /// <param name="inHouseAdsCamera">The in house ads camera.</param>
    /// <param name="ads320x50">The ads320x50.</param>
    /// <param name="ads728x90">The ads728x90.</param>
    /// <param name="ads160x600">The ads160x600.</param>
    /// <param name="ads300x250">The ads300x250.</param>
    public void RegisterInHouseAds(Camera inHouseAdsCamera, Transform[] ads320x50, Transform[] ads728x90, Transform[] ads160x600, Transform[] ads300x250)
    {
        _implementor.RegisterInHouseAds(inHouseAdsCamera, ads320x50, ads728x90, ads160x600, ads300x250);
    }

    /// <summary>
    /// Initializes the banner ad vendors.
    /// </summary>
    /// <param name="initData">The initialization data.</param>
    public void InitializeBannerAdVendors(string[] initData)
    {
        _implementor.InitializeBannerAdVendors(initData);
    }

    /// <summary>
    /// Adds the banner ad data to database.
    /// </summary>
    /// <param name="data">The data.</param>
    public void AddBannerAdDataToDatabase(PropBannerAdData data)
    {
        _implementor.AddBannerAdDataToDatabase(data);
    }

    /// <summary>
    /// Shows the banner ad.
    /// </summary>
    /// <param name="size">The size.</param>
    public void ShowBannerAd(PropBannerAdSize size)
    {
        _implementor.ShowBannerAd(size);
    }

    /// <summary>
    /// Shows the banner ad.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <param name="position">The position.</param>
    public void ShowBannerAd(PropBannerAdSize size, PropBannerAdPosition position)
    {
        _implementor.ShowBannerAd(size, position);
    }

    /// <summary>
    /// Hides the banner ad.
    /// </summary>
    /// <param name="destroyBannerView">if set to <c>true</c> [destroy banner view].</param>
    public void HideBannerAd(bool destroyBannerView)
    {
        _implementor.HideBannerAd(destroyBannerView);
    }

    /// <summary>
    /// Registers the video ad vendors.
    /// </summary>
    /// <param name="videoAdVendors">The video ad vendors.</param>
    public void RegisterVideoAdVendors(PropVideoAdVendor[] videoAdVendors)
    {
        _implementor.RegisterVideoAdVendors(videoAdVendors);
    }

    /// <summary>
    /// Initializes the video ad vendors.
    /// </summary>
    /// <param name="initData">The initialization data.</param>
    public void InitializeVideoAdVendors(string[] initData)
    {
        _implementor.InitializeVideoAdVendors(initData);
    }

    /// <summary>
    /// Shows the video ad.
    /// </summary>
    /// <param name="showCloseButton">if set to <c>true</c> [show close button].</param>
    public void ShowVideoAd(bool showCloseButton)
    {
        _implementor.ShowVideoAd(showCloseButton);
    }

    /// <summary>
    /// Refreshes the in-house ad.
    /// </summary>
    public bool RefreshInHouseAd()
    {
        return _implementor.RefreshInHouseAd();
    }

    /// <summary>
    /// Retries the ad vendors.
    /// </summary>
    public bool RetryAdVendors()
    {
        return _implementor.RetryAdVendors();
    }


} // class PropAdvertising
