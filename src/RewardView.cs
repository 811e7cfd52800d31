/*
 * Reads the match result from GameManager in Setup, computes a zeni reward and bonus, and shows
 * either a claim button or, on defeat, main-menu and reborn buttons. The zenieReward and bonus
 * fields hold those sums until a button handler pays them out. Claim either adds them directly or
 * offers a rewarded video that doubles the payout through OnSKip. Reborn costs 5 diamonds or a
 * completed rewarded video handled by OnReward. While enabled, the view listens for ad
 * availability and grays out the video reborn button when no video is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardView : View
{
  private int zenieReward;
  private int bonus;
  /// <summary>
  /// Counts walk-ins down to the next interstitial attempt; starting at 2, the first attempt comes
  /// on the second walk-in of this instance.
  /// </summary>
  private int showAdsCooldown = 2;
  private int showAdsInterval = 1;

  public Text LBL_TITLE;
  public Text LBL_ZENIE;
  public Text LBL_REWARD;
  public Text LBL_BONUS;
  public GameObject BTN_CLAIM;
  public GameObject BTN_MAIN_MENU;
  public GameObject BTN_REBORN;
  public GameObject BTN_REBORN_DIAMOND;

  /// <summary>
  /// Registering here and unregistering in OnDisable limits availability callbacks to the time the
  /// view is active.
  /// </summary>
  private void OnEnable()
  {
    SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(OnAdsAvailableCallback);
  }

  /// <summary>
  /// Plays a rewarded video whose result goes to OnSKip, which doubles the payout when the video
  /// completes.
  /// </summary>
  void OnSkipCLick()
  {
    SingletonMono<AdsManager>.I.ShowVideo(OnSKip);
  }

  public override void Setup(ViewParams viewParams)
  {
    SingletonMono<InGameGUI>.I.HideAll();

    LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
    if (SingletonMono<GameManager>.I.isWin)
    {
      // The rating dialog appears on wins while the counter is 0, 3, 6 or 9; counting stops once
      // it reaches 12.
      if (SingletonMono<DataManager>.I.saveData.ratingCounter < 12)
      {
        if (SingletonMono<DataManager>.I.saveData.ratingCounter %3 == 0)
          DialogManager.Show(DialogIndex.RatingDialog, null);
        SingletonMono<DataManager>.I.saveData.ratingCounter++;
        SingletonMono<DataManager>.I.SaveGameData();
      }
      LBL_TITLE.text = "你赢了";
      // A perfect win gives a fixed bonus of 5, which becomes 10 with buffgold.
      if (SingletonMono<GameManager>.I.isPrefectWin)
      {
        bonus = 5;
      }
      else
      {
        bonus = 0;
      }
      // Example: a reward of 30 with buffgold and a perfect win shows x60 and x10, and a plain
      // claim pays 70.
      zenieReward = SingletonMono<GameManager>.I.GetZenieReward();
      if (SingletonMono<DataManager>.I.saveData.buffgold)
      {
        bonus *= 2;
        zenieReward *= 2;
      }
      LBL_REWARD.text = string.Format("x{0}", zenieReward);
      LBL_BONUS.text = string.Format("x{0}", bonus);

      BTN_MAIN_MENU.SetActive(false);
      BTN_REBORN.SetActive(false);
      BTN_REBORN_DIAMOND.SetActive(false);
      BTN_CLAIM.SetActive(true);
    }
    else
    {
      // On a loss, the bonus comes from GameManager's accumulated totalBonus instead of the
      // perfect-win value.
      bonus = SingletonMono<GameManager>.I.totalBonus;
      zenieReward = SingletonMono<GameManager>.I.GetZenieReward();
      if (SingletonMono<DataManager>.I.saveData.buffgold)
      {
        bonus *= 2;
        zenieReward *= 2;
      }
      // A survival run that earned zeni is shown as a neutral result with a claim button, not as a
      // defeat.
      if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && zenieReward != 0)
      {
        LBL_TITLE.text = "结果";
        LBL_REWARD.text = string.Format("x{0}", zenieReward);
        LBL_BONUS.text = string.Format("x{0}", bonus);
        BTN_CLAIM.SetActive(true);
        BTN_MAIN_MENU.SetActive(false);
        BTN_REBORN.SetActive(false);
        BTN_REBORN_DIAMOND.SetActive(false);
      }
      else
      {
        LBL_TITLE.text = "失败";
        LBL_REWARD.text = "x0";
        LBL_BONUS.text = "x0";
        BTN_CLAIM.SetActive(false);
        BTN_MAIN_MENU.SetActive(true);
        // Both reborn options are offered only while RebornCounter is below sMaxReborn.
        if (SingletonMono<InGameManager>.I.RebornCounter < InGameManager.sMaxReborn)
        {
          BTN_REBORN_DIAMOND.SetActive(true);
          BTN_REBORN.SetActive(true);
        }
        else
        {
          BTN_REBORN_DIAMOND.SetActive(false);
          BTN_REBORN.SetActive(false);
        }
      }

    }

    // Each mode's daily mission advances by one for every result shown, whether won or lost.
    if (SingletonMono<GameManager>.I.gameMode == GameMode.STORYMODE)
    {
      SingletonMono<DataManager>.I.UpdateDailyMission((int)DailyMissionType.STORYMODE, 1);
    }
    else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
    {
      SingletonMono<DataManager>.I.UpdateDailyMission((int)DailyMissionType.VERSUS, 1);
    }
    else if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
    {
      SingletonMono<DataManager>.I.UpdateDailyMission((int)DailyMissionType.SURVIVAL, 1);
    }

    // Called directly so the button's gray state is set during Setup without waiting for an
    // availability event; the flag argument is not used.
    OnAdsAvailableCallback(false);
  }
  public override void WalkedIn()
  {
    // Interstitials are skipped entirely once isUnlockAds is set.
    if (!SingletonMono<DataManager>.I.saveData.isUnlockAds)
    {
      showAdsCooldown--;
      if (showAdsCooldown <= 0)
      {
        if (SingletonMono<AdsManager>.I.ShowInterstitial())
        {
          // After each interstitial that is shown, the gap alternates between 1 and 3 walk-ins; if
          // none is shown, the cooldown stays at or below zero and every later walk-in retries.
          if (showAdsInterval == 1)
            showAdsInterval = 3;
          else
            showAdsInterval = 1;
          showAdsCooldown = showAdsInterval;
        }
      }
    }
    base.WalkedIn();
  }

  public void OnClaim()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    // A doubling video is offered only below 20 counted rewarded views and when a video is ready;
    // otherwise the base sum is paid straight away.
    if (SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 &&
        SingletonMono<AdsManager>.I.IsVideoAvaiable())
    {
      int reward = zenieReward + bonus;
      MessageWithOptionDialogParams messageDialogParams = new MessageWithOptionDialogParams();
      messageDialogParams.option = "观看";
      messageDialogParams.defaultOption = "领取";
      // Declining the video pays the undoubled sum and leaves the match.
      messageDialogParams.OnBackButton = () => 
      {
        SingletonMono<DataManager>.I.AddZeni(zenieReward + bonus);
        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
      };
      messageDialogParams.OnOptionButton = () =>
      {
        SingletonMono<AdsManager>.I.ShowVideo(OnSKip);
      };
      messageDialogParams.msg = string.Format("观看广告获得奖励 x2 ({0}x6 龙珠)!!", reward);

      DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageDialogParams);
    }
    else
    {
      SingletonMono<DataManager>.I.AddZeni(zenieReward + bonus);

      SingletonMono<GameManager>.I.ClearToMenu();
      SingletonMono<InGameManager>.I.ChangeScene();
    }

  }

  void OnAdsAvailableCallback(bool isSuccess)
  {
    bool isAdsAvailable = SingletonMono<AdsManager>.I.IsVideoAvaiable();
    // A null material restores the default look; the grayed button can still be clicked, and
    // OnReborn checks availability again.
    BTN_REBORN.GetComponent<Button>().image.material = isAdsAvailable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
  }

  public void OnRebornDiamond()
  {
    // Needs at least 5 diamonds and spends exactly 5.
    if (SingletonMono<DataManager>.I.diamond < 5)
    {
      MessageDialogParams dialogParams = new MessageDialogParams();
      dialogParams.msg = "Don't have enought diamond!!";
      DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
      return;
    }
    SingletonMono<DataManager>.I.SpendDiamond(5);
    ViewManager.SwitchView(ViewIndex.EmptyView);
    SingletonMono<InGameManager>.I.Reborn();
  }

  public void OnReborn()
  {
    // Applies the same 20-view cap and video check as OnClaim.
    if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20 ||
        !SingletonMono<AdsManager>.I.IsVideoAvaiable())
    {
      MessageDialogParams dialogParams = new MessageDialogParams();
      dialogParams.msg = "Ads not available! Please come back later!";
      DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
      return;
    }

    // The view is switched before the video; if ShowVideo returns false, only the message appears
    // and no reborn happens.
    ViewManager.SwitchView(ViewIndex.EmptyView);
    bool isTriggered = SingletonMono<AdsManager>.I.ShowVideo(OnReward);
    if (!isTriggered)
    {
      MessageDialogParams dialogParams = new MessageDialogParams();
      dialogParams.msg = "Ads not available! Please come back later!";
      DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
    }
  }

  private void OnDisable()
  {
    SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(OnAdsAvailableCallback);
  }
  public void OnReplay()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    // VERSUS has its own reset, and every other mode starts a new match; both then reload the
    // scene.
    if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
    {
      SingletonMono<GameManager>.I.ResetVernusMatch();
    }
    else
    {
      SingletonMono<GameManager>.I.ResetNewMatch();
    }

    SingletonMono<InGameManager>.I.ChangeScene();
  }

  void OnReward(AdsManager.AdsVideoEndError status)
  {
    // Only a fully completed video revives the player; any other status goes to the main menu with
    // no reward.
    if (status == AdsManager.AdsVideoEndError.None)
    {
      SingletonMono<DataManager>.I.ViewRewaredAds();
      SingletonMono<DataManager>.I.UpdateDailyMission((int)DailyMissionType.VIEW_ADS, 1);
      SingletonMono<InGameManager>.I.Reborn();
    }
    else
    {
      OnMainMenu();
    }
  }

  void OnSKip(AdsManager.AdsVideoEndError error)
  {
    // Example: reward 60 plus bonus 10 pays 140 after a completed video, and 70 if the video is
    // skipped or fails.
    int multi = 1;
    if (error == AdsManager.AdsVideoEndError.None)
    {
      multi = 2;
      SingletonMono<DataManager>.I.ViewRewaredAds();

    }

    SingletonMono<DataManager>.I.AddZeni((zenieReward + bonus) * multi);

    SingletonMono<GameManager>.I.ClearToMenu();
    SingletonMono<InGameManager>.I.ChangeScene();
  }

  /// <summary>
  /// Leaves without adding any zeni.
  /// </summary>
  public void OnMainMenu()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    SingletonMono<GameManager>.I.ClearToMenu();
    SingletonMono<InGameManager>.I.ChangeScene();
  }
}
