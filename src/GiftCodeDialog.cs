/*
 * Lets the player type a gift code and shows the short device ID from GiftCodeManager. Using a
 * code sends it to GiftCodeManager, clears the field, and reports the result in a MessageDialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GiftCodeDialog : BaseDialog
{
  public InputField GiftCodeField;
  public Text DeviceIDText;
  
  public override void Setup(DialogParams dialogParams)
  {
    DeviceIDText.text = string.Format("User ID: {0}", SingletonMono<GiftCodeManager>.I.GetShortUDID());
  }
  
  /// <summary>
  /// Closes without the click sound the other dialogs' buttons play.
  /// </summary>
  public void OnClose()
  {
    DialogManager.Hide();
    return;
  }

  public void OnUse()
  {
    string giftCode = GiftCodeField.text;
    GiftCodeManager.eReturnCode ret = SingletonMono<GiftCodeManager>.I.SendGiftCode(giftCode);
    // The field is cleared whatever the result, so a failed code has to be typed again.
    GiftCodeField.text = string.Empty;

    // Only eReturnCode.None counts as success; for any other code, its enum name goes into the
    // error text.
    if (ret == GiftCodeManager.eReturnCode.None)
    {
      MessageDialogParams argDialog = new MessageDialogParams();
      argDialog.msg = "Receive gift success!!";
      DialogManager.Show(DialogIndex.MessageDialog, argDialog);
    }
    else
    {
      MessageDialogParams argDialog = new MessageDialogParams();
      argDialog.msg = string.Format("Giftcode error: {0}!!", ret.ToString());
      DialogManager.Show(DialogIndex.MessageDialog, argDialog);
    }
  }
}
