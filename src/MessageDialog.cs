/*
 * Shows the text from MessageDialogParams.msg, as GiftCodeDialog sends it, and closes with a click
 * on back; params of another type make the cast null and Setup throw.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : BaseDialog
{
  public Text msg;

  public override void Setup(DialogParams dialogParams)
  {
    MessageDialogParams messageDialogParams = dialogParams as MessageDialogParams;
    msg.text = messageDialogParams.msg;
  }

  public void OnBack()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
