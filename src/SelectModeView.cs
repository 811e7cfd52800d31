/*
 * Lets the player pick a game mode and a difficulty, shows the configured name, rule and reward
 * for that pair, then passes both to GameManager and loads the next view. Setup reads the coin
 * count and saved difficulty, then draws everything through UpdateModeInfo. The mode and
 * difficulty button handlers change one field and redraw through the same method. Difficulty
 * changes are saved at once.
 */
using UnityEngine.UI;
using UnityEngine;

public class SelectModeView : View
{
    public Text LBL_ZENI;
    public Text LBL_MODE_NAME;
    public Text LBL_REWARD;
    public Text LBL_DIFFICULT;
    public Text LBL_RULE;
    public Button[] BTN_MODES;

    /// <summary>
    /// The mode starts as VERSUS and Setup does not reset it, so a reused instance keeps the last
    /// chosen mode.
    /// </summary>
    GameMode mode = GameMode.VERSUS;
    GameDifficult difficult;
    /// <summary>
    /// This tint marks the selected mode button. UpdateModeInfo sets every other button back to
    /// white.
    /// </summary>
    static Color selectedColor = new Color(241.0f / 255.0f, 1.0f, 0.0f);
    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENI.text = SingletonMono<DataManager>.I.zeni.ToString();
        // The difficulty must be loaded before UpdateModeInfo, because the record id is built from
        // it.
        difficult = SingletonMono<DataManager>.I.saveData.gameDifficult;
        UpdateModeInfo();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

	public void OnSelectMode(int mode)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // The raw int also indexes BTN_MODES in UpdateModeInfo, so it must be below that array's
        // length.
        this.mode = (GameMode)mode;
        UpdateModeInfo();
    }

    void UpdateModeInfo()
    {
        int modeIndex = (int)mode;
        int difficultIndex = (int)difficult;
        // Records are laid out four modes per difficulty row. For example, difficulty index 2 with
        // mode index 1 gives id 9.
        int id = difficultIndex * 4 + modeIndex;
        ConfigGameModeRecord record = ConfigDataManager.configGameMode.GetRecord(id);
        LBL_MODE_NAME.text = string.Format("{0} 模式", record.name);
        LBL_RULE.text = record.rule;
        LBL_DIFFICULT.text = string.Format("难度: {0}", difficult.ToString());
        // Survival hides its reward as "x???" instead of showing the record value.
        if (mode == GameMode.SURVIVAL)
        {
            LBL_REWARD.text = "x???";
        }  else
        {
            LBL_REWARD.text = string.Format("x {0}", record.reward);
        }

        // Clearing every button first leaves exactly one tinted, the one at the mode's index.
        for (int i = 0; i < BTN_MODES.Length; i++)
        {
            BTN_MODES[i].image.color = Color.white;
        }
        BTN_MODES[(int)mode].image.color = selectedColor;
    }

	public void OnDifficultChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // Cycles EASY, MEDIUM, HARD, HELL and back to EASY. Any other value also lands on EASY.
        if (difficult == GameDifficult.EASY)
            difficult = GameDifficult.MEDIUM;
        else if (difficult == GameDifficult.MEDIUM)
            difficult = GameDifficult.HARD;
        else if (difficult == GameDifficult.HARD)
            difficult = GameDifficult.HELL;
        else
            difficult = GameDifficult.EASY;

        // Saving here means the next Setup restores this difficulty.
        SingletonMono<DataManager>.I.saveData.gameDifficult = difficult;
        SingletonMono<DataManager>.I.SaveGameData();
        UpdateModeInfo();
    }

    public void OnGo()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // GameManager gets both choices before loading starts, so the view opened in the callback
        // can read them.
        SingletonMono<GameManager>.I.gameMode = mode;
        SingletonMono<GameManager>.I.gameDifficult = difficult;
        // The survival modes open ArcadeView. Versus and training, which keep a chosen opponent,
        // open VersusView.
        if (mode == GameMode.SURVIVALx2 || mode == GameMode.SURVIVAL)
        {
            // The view switch runs only in the loading view's callback. The target view's WalkedIn
            // is expected to end it, as this view's WalkedIn does.
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
            {
                ViewManager.SwitchView(ViewIndex.ArcadeView);
            });

        } else
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
            {
                ViewManager.SwitchView(ViewIndex.VersusView);
            });
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
        });
        
    }
}
