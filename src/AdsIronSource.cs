/*
 * Wraps the IronSource SDK for rewarded videos and interstitials behind a singleton. Init starts
 * the SDK for both ad units, subscribes handlers to its events and requests the first
 * interstitial, so it must run before the other methods. A rewarded request keeps its callback
 * until the SDK reports either a reward, which yields None, or a show failure, which yields
 * UserCancel; both paths clear it, so the callback fires once. A new interstitial is requested
 * after each close and after each failed load.
 */
using System;

public class AdsIronSource : Singleton<AdsIronSource> {
    private static string APP_ID = "YOUR_IRONSOURCE_APP_KEY";
    /// <summary>
    /// Holds the callback of the rewarded video now showing; it is null when none is pending.
    /// </summary>
    private Action<AdsManager.AdsVideoEndError> RewardVideoCallback = null;
    /// <summary>
    /// Set by Init and invoked on every availability change the SDK reports.
    /// </summary>
    private Action<bool> VideoAvailableCallback;

    public AdsIronSource() { }

    private void OnInterstitialAdOpened() {
    }

    public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback) {
        VideoAvailableCallback = rewardVideoAvailableCallback;
        // Both ad units start together; the rewarded availability event later drives
        // VideoAvailableCallback.
        IronSource.Agent.init(APP_ID, new string[] { IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL });

        IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent += OnRewardedVideoAdStarted;
        IronSourceEvents.onRewardedVideoAdEndedEvent += OnRewardedVideoAdEnded;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailed;

        IronSourceEvents.onInterstitialAdLoadFailedEvent += OnInterstitialAdLoadFailed;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += OnInterstitialAdShowSucceeded;
        IronSourceEvents.onInterstitialAdShowFailedEvent += OnInterstitialAdShowFailed;
        IronSourceEvents.onInterstitialAdClickedEvent += OnInterstitialAdClicked;
        IronSourceEvents.onInterstitialAdOpenedEvent += OnInterstitialAdOpened;
        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialAdClosed;

        // Requests the first interstitial so ShowInterstitial can succeed before any close event
        // has triggered a load.
        LoadInterstitial();
        IronSource.Agent.validateIntegration();
    }

    public void OnApplicationPause(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    /// <summary>
    /// Reports the failure as UserCancel, then clears the pending callback so a later reward event
    /// cannot be credited to this failed request.
    /// </summary>
    private void OnRewardedVideoAdShowFailed(IronSourceError error) {
        RewardVideoCallback?.Invoke(AdsManager.AdsVideoEndError.UserCancel);
        RewardVideoCallback = null;
    }

    private void OnRewardedVideoAdEnded() {
        
    }

    private void OnRewardedVideoAvailabilityChanged(bool hasVideo) {
        if (VideoAvailableCallback != null) {
            VideoAvailableCallback(hasVideo);
        }
    }

    private void OnRewardedVideoAdStarted() {
        
    }

    private void OnRewardedVideoAdClosed() {
        
    }

    private void OnRewardedVideoAdOpened() {
        
    }

    /// <summary>
    /// Returns true when a video is shown, and the callback is then answered later by an SDK event.
    /// Otherwise the callback, if given, is called at once with UserCancel and false is returned.
    /// For example, with no video ready the caller receives UserCancel before this method returns.
    /// </summary>
    public bool PlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback) {
        if (IsVideoAvaiable()) {
            // Stored before showing so that the reward or failure event raised by the SDK finds
            // it.
            RewardVideoCallback = callback;
            IronSource.Agent.showRewardedVideo();
            return true;
        }

        if (callback != null) {
            callback(AdsManager.AdsVideoEndError.UserCancel);
        }
        return false;
    }

    public bool IsVideoAvaiable() {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    private void OnRewardedVideoAdRewarded(IronSourcePlacement placement) {
        if (RewardVideoCallback != null) {
            RewardVideoCallback(AdsManager.AdsVideoEndError.None);
            // Cleared so that a repeated reward event cannot credit the same request twice.
            RewardVideoCallback = null;
        }
    }

    /// <summary>
    /// When no interstitial is ready, a load is requested and false is returned, so a later call
    /// may succeed.
    /// </summary>
    public bool ShowInterstitial() {
        if (IsInterstitialAvaiable()) {
            IronSource.Agent.showInterstitial();
            return true;
        } else {
            LoadInterstitial();
            return false;
        }
    }

    private void LoadInterstitial() {
        IronSource.Agent.loadInterstitial();
    }

    public bool IsInterstitialAvaiable() {
        return IronSource.Agent.isInterstitialReady();
    }

    /// <summary>
    /// Requests the next interstitial as soon as one is closed.
    /// </summary>
    private void OnInterstitialAdClosed() {
        LoadInterstitial();
    }

    private void OnInterstitialAdClicked() {

    }

    private void OnInterstitialAdShowFailed(IronSourceError error) {
        
    }

    private void OnInterstitialAdShowSucceeded() {
        
    }

    /// <summary>
    /// A failed load requests a new one right away.
    /// </summary>
    private void OnInterstitialAdLoadFailed(IronSourceError error) {
        LoadInterstitial();
    }
}
