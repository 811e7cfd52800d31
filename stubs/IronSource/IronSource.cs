// Stand-in for the IronSource ads SDK: a video and an interstitial are always ready and play through at once, raising IronSourceEvents in the network's order.
using System;
using System.Reflection;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedVideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError { }

public class IronSourcePlacement { }

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();
    bool initialized, interstitialReady;

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("IronSource: init " + appKey + " [" + string.Join(", ", adUnits) + "]");
        initialized = true;
    }

    public void validateIntegration() { Debug.Log("IronSource: integration valid"); }

    public void onApplicationPause(bool isPaused) { Debug.Log("IronSource: pause " + isPaused); }

    /// <summary>
    /// This is true as soon as init has run; IronSource answers true only once a video has loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() { return initialized; }

    public void showRewardedVideo()
    {
        Debug.Log("IronSource: rewarded video plays");
        IronSourceEvents.PlayRewardedVideo();
    }

    /// <summary>
    /// The interstitial is ready at once, with no ready or load-failed event; IronSource loads it
    /// in the background and reports through its events.
    /// </summary>
    public void loadInterstitial() { interstitialReady = initialized; }

    public bool isInterstitialReady() { return interstitialReady; }

    public void showInterstitial()
    {
        Debug.Log("IronSource: interstitial plays");
        interstitialReady = false;
        IronSourceEvents.PlayInterstitial();
    }
}

#pragma warning disable 67
public static class IronSourceEvents
{
    static Action<bool> availabilityChanged;

    static IronSourceEvents()
    {
        Engine.resetHooks.Add(() => { foreach (var f in typeof(IronSourceEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null); });
    }

    // The network reports its video once initialised; callers subscribe right after init, so each handler hears it on subscribing.
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent
    {
        add { availabilityChanged += value; if (IronSource.Agent.isRewardedVideoAvailable()) value(true); }
        remove { availabilityChanged -= value; }
    }
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent, onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    /// <summary>
    /// This stub never raises these events, so failure handlers run only against the real SDK.
    /// </summary>
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent, onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdOpenedEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdClosedEvent;

    internal static void PlayRewardedVideo()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void PlayInterstitial()
    {
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }
}
