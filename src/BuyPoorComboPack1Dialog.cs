/*
 * Offers game pack 10 for a 48-hour window counted from saveData.starterPackTime. WalkIn closes
 * the dialog at once if the window has passed. Otherwise it shows the limit label and starts a
 * coroutine that rewrites the countdown each second and hides the label when the time runs out.
 * Buying closes the dialog and asks ShopManager for the pack.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BuyPoorComboPack1Dialog : BaseDialog
{
  public Text LBL_LIMIT;
  private int GamePackId = 10;
  
  public override void Setup(DialogParams dialogParams)
  {
  }

  public override void WalkIn()
  {
    base.WalkIn();

    // 2 × 24 × 3600 = 172800 seconds, so a pack time 49 hours old takes this branch and closes the
    // dialog.
    if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 2.0 * 24.0 * 3600)
    {
      DialogManager.Hide();
      LBL_LIMIT.gameObject.SetActive(false);
    }
    else
    {
      LBL_LIMIT.gameObject.SetActive(true);
      StartCoroutine(IEUpdateTime());
    }
  }

  private IEnumerator IEUpdateTime()
  {
    double remain = 0;
    while (remain >= 0)
    {
      // With 1 hour elapsed, remain = 172800 − 3600 = 169200.
      remain = (2.0 * 24.0 * 3600) - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
      LBL_LIMIT.text = "Limit time: " + FormatTime((int)remain);
      yield return new WaitForSeconds(1.0f);
    }

    yield return null;
    LBL_LIMIT.gameObject.SetActive(false);
  }
  
  private string FormatTime(int time)
  {
    // Hours are not wrapped at 24, so 169200 seconds formats as 47:00:00.
    int sec = time % 60;
    int min = (time / 60) % 60;
    int hours = time / 3600;

    return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, min, sec);
  }

  public void OnOK()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }

  public void OnBuyIAPPack()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
    SingletonMono<ShopManager>.I.BuyAGamePack(GamePackId);
  }
}
