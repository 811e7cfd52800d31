/*
 * Daily login reward dialog; OK closes it with a click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginDialog : BaseDialog
{
  public override void Setup(DialogParams dialogParams)
  {
    // The 15 zeni are added on every Setup, before the player presses anything.
    SingletonMono<DataManager>.I.AddZeni(15);
  }

  public void OnOK()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
