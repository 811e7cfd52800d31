/*
 * Wraps the IronSource SDK for rewarded video and interstitial ads behind a small API. Init must
 * run before the other calls: it starts the SDK, subscribes private handlers to SDK events and
 * requests the first interstitial. Interstitials are requested again after every close or load
 * failure, so one is normally queued for ShowInterstitial. PlayRewardVideo stores a one-shot
 * callback that the rewarded or show-failed handler invokes and then clears, so each show reports
 * its result at most once.
 */
using System;
using UnityEngine;
using Firebase.Analytics;
using Firebase;
using Facebook.Unity;

public class IronSourceAdsManager
{
    static string key = "YOUR_IRONSOURCE_APP_KEY";
    Action<bool> videoAvailableCallback;
    Action<AdsManager.AdsVideoEndError> rewardVideoCallback;

    public void Init(Action<bool> rewardVideoAvailableCallback, Action<bool> offerWallAvailableCallback)
    {
        // Rewarded video availability changes go to the caller's callback.
        videoAvailableCallback = rewardVideoAvailableCallback;
        // Only the rewarded video and interstitial ad units are started here.
        IronSource.Agent.init(key, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);

        // Each call of Init adds another subscription to every event below, so a second call would
        // make each handler run twice per event.
        IronSourceEvents.onRewardedVideoAdOpenedEvent += OpenedRewardedVideoEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += ClosedVideoAd;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += AvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardAdShowFailedEvent;

        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        // Requests the first interstitial now so that ShowInterstitial can succeed before any
        // close event has triggered a reload.
        LoadInterstitial();
        IronSource.Agent.validateIntegration();
    }

    private void InterstitialAdLoadFailedEvent(IronSourceError obj)
    {
        // Requests again straight away after a failure, with no delay or retry limit.
        LoadInterstitial();
    }

    private void InterstitialAdClosedEvent()
    {
        // A shown interstitial is used up, so the next one is requested as soon as this one
        // closes.
        LoadInterstitial();
    }

    private void InterstitialAdOpenedEvent()
    {

    }

    private void InterstitialAdClickedEvent()
    {

    }

    private void LoadInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    private void InterstitialAdShowFailedEvent(IronSourceError obj)
    {
    }

    private void InterstitialAdShowSucceededEvent()
    {
       
    }

    private void AvailabilityChangedEvent(bool available)
    {
        videoAvailableCallback?.Invoke(available);
    }
    

    private void ClosedVideoAd()
    {
    }

    private void OpenedRewardedVideoEvent()
    {

    }

    private void RewardAdStartedEvent()
    {

    }

    private void RewardAdRewardedEvent(IronSourcePlacement obj)
    {
        // A granted reward reports None; clearing afterwards stops a later show failure from
        // invoking the same callback a second time.
        rewardVideoCallback?.Invoke(AdsManager.AdsVideoEndError.None);
        rewardVideoCallback = null;
    }

    private void RewardAdEndedEvent()
    {
       
    }

    private void RewardAdShowFailedEvent(IronSourceError obj)
    {
        // A failed show reports UserCancel, then the callback is cleared.
        rewardVideoCallback?.Invoke(AdsManager.AdsVideoEndError.UserCancel);
        rewardVideoCallback = null;
    }

    public bool IsVideoAvaiable()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// When no video is ready, this returns false without storing the callback, so the callback is
    /// never invoked for that request.
    /// </summary>
    public bool PlayRewardVideo(Action<AdsManager.AdsVideoEndError> callback)
    {
        if(IsVideoAvaiable())
        {
            rewardVideoCallback = callback;
            IronSource.Agent.showRewardedVideo();
            return true;
        }
        return false;
    }

    public bool IsInterstitialAvaiable()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    /// <summary>
    /// Returns true only when an interstitial was ready and its show was started.
    /// </summary>
    public bool ShowInterstitial()
    {
        if(IsInterstitialAvaiable())
        {
            IronSource.Agent.showInterstitial();
            return true;
        }
        return false;
    }

    public void OnApplicationPause(bool isPaused)
    {
        // Passes Unity's pause state on to the SDK.
        IronSource.Agent.onApplicationPause(isPaused);
    }
}
