/*
 * Shows a message with an option button and a back/OK button. Each button runs an optional
 * callback from MessageWithOptionDialogParams after the dialog hides. Setup copies the texts and
 * callbacks in and rewires the option button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageWithOptionDialog : BaseDialog
{
  public Text msg;
  public Text optionText;
  public Text okText;
  public Button optionButton;
  private System.Action onOptionButton;
  private System.Action onBackButton;
  
  public void OnBack()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();

    // The callback runs after Hide, and a null callback just closes the dialog.
    if (onBackButton != null)
      onBackButton();
  }
  
  public override void Setup(DialogParams dialogParams)
  {
    MessageWithOptionDialogParams messageWithOptionDialogParams = dialogParams as MessageWithOptionDialogParams;
    msg.text = messageWithOptionDialogParams.msg;
    onOptionButton = messageWithOptionDialogParams.OnOptionButton;
    onBackButton = messageWithOptionDialogParams.OnBackButton;

    // Clears the listeners from an earlier Setup, so one click does not also run stale handlers.
    optionButton.onClick.RemoveAllListeners();
    optionButton.onClick.AddListener(() =>
    {
      SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
      DialogManager.Hide();
      
      if (onOptionButton != null)
        onOptionButton();
    });

    optionText.text = messageWithOptionDialogParams.option;

    // A null or empty defaultOption leaves okText with whatever text it already had, including one
    // from an earlier Setup.
    if (!string.IsNullOrEmpty(messageWithOptionDialogParams.defaultOption))
    {
      okText.text = messageWithOptionDialogParams.defaultOption;
    }
  }

}
