/*
 * Shows a gift fighter that can be claimed once NoelGiftManager's remaining time reaches zero.
 * While time remains, Setup shows OK and a cooldown label and starts a coroutine that polls the
 * time every second; at zero it swaps OK for Claim and stops. Claiming unlocks
 * NoelGiftManager.sNoelGiftFighter through DataManager, refreshes the view and closes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoelGiftDialog : BaseDialog
{
  public Button OKButton;
  public Button ClaimButton;
  public Text CooldownText;
  
  public override void Setup(DialogParams dialogParams)
  {
    // The cast drops the fraction, so 0.7 seconds left already counts as zero and claimable.
    int cooldown = (int)Singleton<NoelGiftManager>.I.GetRemainTime();
    if (cooldown > 0)
    {
      OKButton.gameObject.SetActive(true);
      ClaimButton.gameObject.SetActive(false);
      CooldownText.gameObject.SetActive(true);
      StartCoroutine(IEUpdateTime());
    }
    else
    {
      OKButton.gameObject.SetActive(false);
      ClaimButton.gameObject.SetActive(true);
      CooldownText.gameObject.SetActive(false);
    }
  }

  private IEnumerator IEUpdateTime()
  {
    while (true)
    {
      // The wait comes before the first read, so the cooldown text is first written one second
      // after Setup.
      yield return new WaitForSeconds(1.0f);
      int cooldown = (int)Singleton<NoelGiftManager>.I.GetRemainTime();
      
      if (cooldown <= 0)
      {
        OKButton.gameObject.SetActive(false);
        ClaimButton.gameObject.SetActive(true);
        CooldownText.gameObject.SetActive(false);
        yield break;
      }
      else
      {
        CooldownText.text = "Cooldown: " + FormatTime(cooldown);
      }
    }
  }
  
  private string FormatTime(int time)
  {
    // 3725 seconds formats as 01:02:05; hours are not wrapped at 24.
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

  public void OnClaim()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ADS, 0,
      NoelGiftManager.sNoelGiftFighter);
    ViewManager.RefreshView();
    DialogManager.Hide();
  }
}
