/*
 * Shows a diamond amount from BuyDiamondDialogParams as "x" plus the number, so 50 reads "x50",
 * and closes with a click on OK.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondDialog : BaseDialog
{
  public Text LBL_DIAMOND;
  
  public override void Setup(DialogParams dialogParams)
  {
    // Params of another type make this cast null, and the next line then throws.
    BuyDiamondDialogParams buyDiamondDialogParams = dialogParams as BuyDiamondDialogParams;
    LBL_DIAMOND.text = string.Format("x{0}", buyDiamondDialogParams.diamond);
  }

  public void OnOK()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
