/*
 * Drives a fighter-select screen. Setup shows one slot per offered fighter record and wires each
 * slot's button to OnChooseFighter, which plays a sound and passes the index on to ChooseFighter.
 * The first valid pick must be an unlocked fighter, and it becomes GameManager.player. In VERSUS
 * and TRANING modes that pick also switches the screen to opponent picking, and from then on each
 * pick overwrites GameManager.npc until Setup runs again. OnNext opens the booster dialog, and
 * OnBack returns to mode select behind the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ArcadeView : View
{
    #region [events]

    public void OnChooseFighter(int fighterIndex)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        ChooseFighter(fighterIndex);
    }

    #endregion

    public CharacterItem[] characterItems;

    // In the modes whose GameManager.OnPlay keeps the chosen opponent, the pick after the player's
    // is the opponent.
    private bool choosingOpponent;

    public override void Setup(ViewParams viewParams)
    {
        choosingOpponent = false;
        var records = ConfigDataManager.configFighter.records;
        for (int i = 0; i < characterItems.Length; i++)
        {
            // Each slot's listener captures its own copy of the index; capturing the shared loop
            // variable i would leave every button reporting its final value.
            int index = i;
            // A slot is shown only when a record exists at the same index and is not COMMING_SOON.
            // With 5 records and 8 slots, for example, slots 5 to 7 are hidden.
            bool offered = i < records.Count && records[i].price_type != CurrencyType.COMMING_SOON;
            characterItems[i].gameObject.SetActive(offered);
            if (!offered)
                continue;
            characterItems[i].ShowData(records[i].image, SingletonMono<DataManager>.I.IsUnlockCharacter(records[i].name));
            // Highlights the slot that matches the current player index, so an earlier pick stays
            // marked when this screen opens again.
            characterItems[i].SetChoosed(i == SingletonMono<GameManager>.I.player);
            // Clearing the listeners first stops repeated Setup calls from stacking them, which
            // would otherwise run ChooseFighter several times per click.
            characterItems[i].BTN_CHOOSE.onClick.RemoveAllListeners();
            characterItems[i].BTN_CHOOSE.onClick.AddListener(() => OnChooseFighter(index));
        }
    }

    public override bool PreWalkIn()
    {
        // viewID chooses the versus or the arcade 2D overlay, so one class serves both screens.
        SingletonMono<UI2DManager>.I.ShowUI(viewID == ViewIndex.VersusView ? UI2DManager.UI2D.VERSUS : UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    private void ChooseFighter(int fighterIndex)
    {
        ConfigFighterRecord record = ConfigDataManager.configFighter.records[fighterIndex];
        // An opponent pick skips the lock check and leaves the highlight on the player's slot.
        if (choosingOpponent)
        {
            SingletonMono<GameManager>.I.npc = fighterIndex;
            return;
        }
        if (!SingletonMono<DataManager>.I.IsUnlockCharacter(record.name))
        {
            MessageDialogParams dialogParams = new MessageDialogParams();
            dialogParams.msg = "This warrior is locked!";
            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
            return;
        }
        SingletonMono<GameManager>.I.player = fighterIndex;
        // Moves the highlight to the new pick and clears it from every other slot.
        for (int i = 0; i < characterItems.Length; i++)
            characterItems[i].SetChoosed(i == fighterIndex);
        GameMode mode = SingletonMono<GameManager>.I.gameMode;
        // Only these two modes go on to an opponent pick; in any other mode, each later pick
        // replaces the player.
        choosingOpponent = mode == GameMode.VERSUS || mode == GameMode.TRANING;
    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Show(DialogIndex.BoosterDialog);
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.SwitchView(ViewIndex.SelectModeView);
        });
    }
}
