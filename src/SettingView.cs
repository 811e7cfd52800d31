/*
 * Shows the sound, music and vibrate flags held by DataManager as ON or OFF labels, and flips each
 * flag from its button. The other handlers open the credits, an external page or the gift code
 * dialog, or return to the menu behind the loading view.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingView : View
{
    public Text LBL_SOUND;
    public Text LBL_MUSIC;
    public Text LBL_VIBRATE;


    /// <summary>
    /// Each label simply reflects the current DataManager flag, so the screen matches state changed
    /// elsewhere.
    /// </summary>
    public override void Setup(ViewParams viewParams)
    {
        if(SingletonMono<DataManager>.I.isSoundOn)
            LBL_SOUND.text = "ON";
        else
            LBL_SOUND.text = "OFF";

        if (SingletonMono<DataManager>.I.isMusicOn)
            LBL_MUSIC.text = "ON";
        else
            LBL_MUSIC.text = "OFF";

        if (SingletonMono<DataManager>.I.isVibrateOn)
            LBL_VIBRATE.text = "ON";
        else
            LBL_VIBRATE.text = "OFF";
    }

    public void OnMusicChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The flag is flipped first and the label is then redrawn from the new value.
        SingletonMono<DataManager>.I.isMusicOn = !SingletonMono<DataManager>.I.isMusicOn;
        if (SingletonMono<DataManager>.I.isMusicOn)
            LBL_MUSIC.text = "ON";
        else
            LBL_MUSIC.text = "OFF";
    }

    public void OnVibrateChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<DataManager>.I.isVibrateOn = !SingletonMono<DataManager>.I.isVibrateOn;
        if (SingletonMono<DataManager>.I.isVibrateOn)
            LBL_VIBRATE.text = "ON";
        else
            LBL_VIBRATE.text = "OFF";
    }

    /// <summary>
    /// Closes the loading view opened by whichever screen switched here.
    /// </summary>
    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

	public void OnCredit()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The credits view is switched in only after the loading view has started, through its
        // callback.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.SwitchView(ViewIndex.CreditView);
        });
    }

    public void OnClose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
        });
    }

    public void OnSoundChange()
    {
        // Unlike the other toggles, this one plays its click after the flag flips, not before.
        SingletonMono<DataManager>.I.isSoundOn = !SingletonMono<DataManager>.I.isSoundOn;
        if (SingletonMono<DataManager>.I.isSoundOn)
            LBL_SOUND.text = "ON";
        else
            LBL_SOUND.text = "OFF";
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnFB()
    {
        // Opens an external page in the device browser.
        Application.OpenURL("http://www.studio.example/archives/3863?a=");
    }

    public void OnGiftCode()
    {
        // Only shows the dialog. Handling the code is left to the dialog.
        DialogManager.Show(DialogIndex.GiftCodeDialog);
    }
}
