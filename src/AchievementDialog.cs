using UnityEngine;
using UnityEngine.UI;

public class AchievementDialog : BaseDialog
{
  public Text LBL_ADS;

  public override void Setup(DialogParams dialogParams)
  {
    LBL_ADS.text = string.Format("Ads watched: {0}", SingletonMono<DataManager>.I.saveData.totalAdsWatched);
  }

  /// <summary>
  /// Each video counts toward the ADS fighters; ViewRewaredAds unlocks those whose price the total reaches.
  /// </summary>
  public void OnWatchAds()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError error)
    {
      SingletonMono<DataManager>.I.ViewRewaredAds();
      SingletonMono<DataManager>.I.SaveGameData();
      Setup(null);
      ViewManager.RefreshView();
    });
  }

  public void OnOK()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
