/*
 * A pack-offer dialog: OK plays a click and closes it, while buy plays a click, closes it, then
 * asks ShopManager to buy game pack 8.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyComboPack1Dialog : BaseDialog
{
  private int GamePackId = 8;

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
