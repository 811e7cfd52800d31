/*
 * Handles the free-booster button by playing a rewarded video. If the video finishes without an
 * error and cacheValue is 0, the reward adds 3 to the saved boostPower.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BoosterDialog: BaseDialog
{
    public void OnClickFreeBooster(int cacheValue)
    {
        // A saved rewardVideoView count of at least 62, or no available video, shows a message
        // dialog instead of the ad.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 62 ||
            !SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            MessageDialogParams messageDialogParams = new MessageDialogParams();
            #region [txt_not_available_ads]
            messageDialogParams.msg = "Ads not available! Please come back later!";
            #endregion

            DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            return;
        }

        // The reward is granted inside the callback, so it applies only after the video reports
        // how it ended.
        SingletonMono<AdsManager>.I.ShowVideo(status =>
        {

            if (status == AdsManager.AdsVideoEndError.None)
            {
                // Any other cacheValue, and any error status, grants nothing.
                if (cacheValue == 0)
                {
                    SingletonMono<DataManager>.I.saveData.boostPower += 3;
                }
            }
        });

    }
}
