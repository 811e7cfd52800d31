/*
 * Asks the player to rate the game. No just closes with a click. Yes closes, tracks a RATING
 * event, sets ratingCounter to 12, adds 3 diamonds, saves, then opens a store listing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RatingDialog : BaseDialog
{
  public Text msg;
  private System.Action onYesAction;
  private System.Action onNoAction;
  
  public override void Setup(DialogParams dialogParams)
  {
  }

  public void OnYes()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
    SingletonMono<TrackingManager>.I.TrackEvent("RATING");
    
    SingletonMono<DataManager>.I.saveData.ratingCounter = 12;
    SingletonMono<DataManager>.I.AddDiamond(3);
    // The save comes before OpenURL, so the counter and diamonds are already stored when the link
    // opens.
    SingletonMono<DataManager>.I.SaveGameData();
    
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.sellarel.stickfighter.saiyan");
  }

  public void OnNo()
  {
    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    DialogManager.Hide();
  }
}
