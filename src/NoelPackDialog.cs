/*
 * Offers the game pack in PackIndex, 18 unless changed in the Inspector; Setup and WalkIn add
 * nothing, and buying closes the dialog before calling ShopManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoelPackDialog : BaseDialog
{
  public int PackIndex = 18;

  public override void Setup(DialogParams dialogParams)
  {
  }
  
  public override void WalkIn()
  {
    base.WalkIn();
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
    SingletonMono<ShopManager>.I.BuyAGamePack(PackIndex);
  }
}
