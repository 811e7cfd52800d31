/*
 * Wraps an ad service singleton for the rest of the game. Availability checks and interstitial
 * display are forwarded to Singleton<AdsIronSource>.I. Its Init call in Start receives this
 * class's private handlers, which pass availability reports on to subscribers of the two events.
 * Rewarded videos are shown through a static call on an Android Java class.
 */
using System;
using UnityEngine;

public class AdsManager : SingletonMono<AdsManager>
{
    public bool AutoRequestVideo = true;

    public bool IsVideoAvaiable()
    {
        return Singleton<AdsIronSource>.I.IsVideoAvaiable();
    }

    public bool IsInterstitialAvaiable()
    {
        return Singleton<AdsIronSource>.I.IsInterstitialAvaiable();
    }
    public bool ShowInterstitial()
    {
        return Singleton<AdsIronSource>.I.ShowInterstitial();
    }

    private event Action<bool> OnAdsVideoAvaiable;
    /// <summary>
    /// Subscribes the callback to video availability reports, which OnRewardVideoAvailable raises
    /// when the ad service calls it back.
    /// </summary>
    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable += callback;
        RequestVideo();
    }
    
    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable -= callback;
    }
    public event Action<bool> OnOfferRewardAvaiable;

    public bool IsOfferWallAvaiable()
    {
        return false;
    }

    public bool ShowOfferWall(Action<int> callback)
    {
        return false;
    }

    /// <summary>
    /// None is the value ShowVideo passes to its callback.
    /// </summary>
    public enum AdsVideoEndError
    {
        UserCancel = 0,
        None = 1,
    }

    // Use this for initialization
    void Start()
    {
        // The two handlers passed here are how availability reports from the ad service reach the
        // events.
        Singleton<AdsIronSource>.I.Init(OnRewardVideoAvailable, OnInterstitialAvailable);
    }


    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }
    void OnApplicationPause(bool isPaused)
    {
        // Forwards Unity's pause flag to the ad service.
        Singleton<AdsIronSource>.I.OnApplicationPause(isPaused);
    }
    #region Video

    public void RequestVideo()
    {
    }

    public bool ShowVideo(Action<AdsVideoEndError> callback)
    {
        // The callback runs with None before the Java call, so it does not wait for the video to
        // finish.
        callback?.Invoke(AdsVideoEndError.None);

        // A new Java class proxy is created on each call, and the integer 2 is passed to its
        // static method.
        new AndroidJavaClass("com.google.littleDog.Video_Ad").CallStatic("postShowVideo", 2);
        return true;
    }

    private void OnRewardVideoEnd(bool isSuccess)
    {
        if (OnOfferRewardAvaiable != null)
        {
            OnOfferRewardAvaiable(isSuccess);
        }
    }
    private void OnRewardVideoAvailable(bool isSuccess)
    {
        if (OnAdsVideoAvaiable != null)
        {
            OnAdsVideoAvaiable(isSuccess);
        }
    }
    /// <summary>
    /// Interstitial availability is reported through OnOfferRewardAvaiable, the same event that
    /// OnRewardVideoEnd raises.
    /// </summary>
    private void OnInterstitialAvailable(bool isSuccess)
    {
        if (OnOfferRewardAvaiable != null)
        {
            OnOfferRewardAvaiable(isSuccess);
        }
    }
    #endregion
}
