/*
 * Offers the game pack whose id is in the public PackIndex field, 0 unless set in the Inspector;
 * Setup and WalkIn add nothing to the base dialog, and buying closes the dialog before calling
 * ShopManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyFighterPackDialog : BaseDialog
{
  public int PackIndex;
  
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
