/*
 * Offers game pack 6 for 24 hours from saveData.starterPackTime, the same timestamp the 48-hour
 * pack dialog reads. WalkIn closes the dialog if a day has passed. Otherwise, while the object is
 * active, it shows a countdown label that a coroutine updates once a second. That coroutine closes
 * the dialog itself when the time is up.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BuyStarterPackDialog : BaseDialog
{
  public Text LBL_LIMIT;
  private int GamePackId = 6;
  
  public override void Setup(DialogParams dialogParams)
  {
  }

  public override void WalkIn()
  {
    base.WalkIn();
    
    // 24 × 3600 = 86400 seconds; a pack time 25 hours old closes the dialog here.
    if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 24.0 * 3600)
    {
      DialogManager.Hide();
      LBL_LIMIT.gameObject.SetActive(false);
    }
    else
    {
      // Unity cannot start a coroutine on an inactive object, so the countdown runs only when this
      // object is itself active; otherwise the label stays hidden.
      if (gameObject.activeSelf)
      {
        LBL_LIMIT.gameObject.SetActive(true);
        StartCoroutine(IEUpdateTime());
      }
      else
      {
        LBL_LIMIT.gameObject.SetActive(false);
      }
    }
  }

  private IEnumerator IEUpdateTime()
  {
    double remain = 0;
    while (remain >= 0)
    {
      // With 86400 − 82675 = 3725 seconds left, the label reads 01:02:05.
      remain = 24.0 * 3600 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
      LBL_LIMIT.text = "Limit times: " + FormatTime((int)remain);
      yield return new WaitForSeconds(1.0f);
    }

    yield return null;
    // Unlike the 48-hour pack, expiry here closes the whole dialog rather than just hiding the
    // label.
    DialogManager.Hide();
  }
  
  private string FormatTime(int time)
  {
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
