/*
 * Shows a zeni amount from BuyZeniDialogParams as "x" plus the number, so 200 reads "x200", and
 * closes with a click on OK.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyZeniDialog : BaseDialog
{
  public Text LBL_ZENI;

  public override void Setup(DialogParams dialogParams)
  {
    BuyZeniDialogParams buyZeniDialogParams = dialogParams as BuyZeniDialogParams;
    LBL_ZENI.text = string.Format("x{0}", buyZeniDialogParams.zeni);

  }

  public void OnOK()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
