/*
 * Quit prompt: OK calls Application.Quit with no click sound, and Cancel plays a click and closes
 * the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExitGameDialog : BaseDialog
{
  public void OnOK()
  {
    Application.Quit();
  }

  public void OnCancel()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
