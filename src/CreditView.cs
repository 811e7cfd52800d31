/// <summary>
/// Credits screen: hides the loader on entry; closing plays a back sound, then returns to the
/// previous view behind the loader.
/// </summary>
public class CreditView : View
{
    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public void OnClose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate
        {
            ViewManager.SwitchPrevious(null, null);
        });
    }
}
