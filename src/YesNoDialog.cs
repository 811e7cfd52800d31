using UnityEngine;
using UnityEngine.UI;

public class YesNoDialog : BaseDialog
{
  public Text msg;
  private System.Action onYesOption;
  private System.Action onNoOption;

  public override void Setup(DialogParams dialogParams)
  {
    YesNoDialogParams yesNoDialogParams = dialogParams as YesNoDialogParams;
    msg.text = yesNoDialogParams.msg;
    onYesOption = yesNoDialogParams.OnYesOption;
    onNoOption = yesNoDialogParams.OnNoOption;
  }

  /// <summary>
  /// The dialog is hidden before the handler runs, so a dialog it shows stacks on what was beneath.
  /// </summary>
  public void OnYes()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
    if (onYesOption != null)
      onYesOption();
  }

  public void OnNo()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
    if (onNoOption != null)
      onNoOption();
  }
}
