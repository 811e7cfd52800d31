/*
 * Checks the screens before and after a fight: mode and difficulty, fighter choice, boosters,
 * pause, and the win and loss results with their rewards, revives and rating prompt. Each test
 * starts a fresh game, through Game.Start, ChooseScreen or FightTests.StartFight. It then taps
 * handlers by name and reads the host's screen text, current view and dialogs. Manager reads the
 * GameManager singleton on every access, and the tests read it both on the menus and after the
 * battle scene loads. Lose and Win reuse FightTests.Run.
 */
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The screens around a fight.</summary>
public class MatchTests
{
    static GameManager Manager => SingletonMono<GameManager>.I;

    [Fact]
    public void SelectModeShowsTheModeRecordAndSavesTheDifficulty()
    {
        Game.Start();
        Game.Tap("OnStartGame");
        Assert.Contains("LBL_MODE_NAME: VERSUS 模式", Game.Screen);
        // A fresh save opens on VERSUS with a reward of x 100; mode 1 shows x??? instead.
        Assert.Contains("LBL_REWARD: x 100", Game.Screen);
        Game.Tap("OnSelectMode", 1);
        Assert.Contains("LBL_REWARD: x???", Game.Screen);
        Game.Tap("OnSelectMode", 3);
        // From EASY, the first tap gives MEDIUM and raises mode 3's shown reward to x 400. Taps
        // three and four reach HELL and wrap back to EASY, and each step is written into
        // Game.Save.
        Game.Tap("OnDifficultChange");
        Assert.Contains("LBL_REWARD: x 400", Game.Screen);
        Assert.Equal(GameDifficult.MEDIUM, Game.Save.gameDifficult);
        Game.Tap("OnDifficultChange");
        Game.Tap("OnDifficultChange");
        Assert.Contains("难度: HELL", Game.Screen);
        Game.Tap("OnDifficultChange");
        Assert.Equal(GameDifficult.EASY, Game.Save.gameDifficult);

        Game.Tap("OnGo");
        // Mode 3 is SURVIVALx2. OnBack steps back one screen at a time: fighter choice, mode
        // choice, then menu.
        Assert.Equal(ViewIndex.ArcadeView, Host.CurrentView().viewID);
        Assert.Equal(GameMode.SURVIVALx2, Manager.gameMode);
        Game.Tap("OnBack");
        Assert.Equal(ViewIndex.SelectModeView, Host.CurrentView().viewID);
        Game.Tap("OnBack");
        Assert.Equal(ViewIndex.MenuView, Host.CurrentView().viewID);
    }

    /// <summary>
    /// Takes a fresh game to the fighter choice for the given mode. The cast throws
    /// InvalidCastException if the view shown is not an ArcadeView.
    /// </summary>
    static ArcadeView ChooseScreen(int mode)
    {
        Game.Start();
        Game.Tap("OnStartGame");
        Game.Tap("OnSelectMode", mode);
        Game.Tap("OnGo");
        return (ArcadeView)Host.CurrentView();
    }

    [Fact]
    public void ChooseFighterRefusesLockedFightersAndPicksTheOpponentWhereTheModeKeepsIt()
    {
        var arcade = ChooseScreen((int)GameMode.VERSUS);
        Assert.Equal(ViewIndex.VersusView, arcade.viewID);
        var records = ConfigDataManager.configFighter.records;
        // Item indexes follow the record order. These two are the first coming-soon record and the
        // MONK record, and fighter 1 is unlocked.
        int soon = records.FindIndex(r => r.price_type == CurrencyType.COMMING_SOON), locked = records.FindIndex(r => r.name == "MONK");
        // Coming-soon fighters are hidden, and a locked fighter's avatar carries a material where
        // an unlocked one has none.
        Assert.False(arcade.characterItems[soon].gameObject.activeSelf);
        Assert.NotNull(arcade.characterItems[locked].IMG_AVATAR.material);
        Assert.Null(arcade.characterItems[1].IMG_AVATAR.material);

        // As the player's pick, a locked fighter is refused with a message and the player stays 0.
        // Once fighter 1 is chosen, the same tap in VERSUS sets the opponent instead.
        Game.Tap("OnChooseFighter", locked);
        Assert.Contains("This warrior is locked!", Game.Screen);
        Game.Tap("OnBack");
        Assert.Equal(0, Manager.player);
        Host.Click("characterItems1/BTN_CHOOSE");
        Game.Tap("OnChooseFighter", locked);
        Assert.Equal(1, Manager.player);
        Assert.Equal(locked, Manager.npc);
        Game.Tap("OnNext");
        Assert.Equal(DialogIndex.BoosterDialog, Host.Dialogs()[0].dialogID);

        ChooseScreen((int)GameMode.SURVIVAL);
        // In SURVIVAL a second tap replaces the player's pick, 1 by 0, since no opponent is chosen
        // there.
        Game.Tap("OnChooseFighter", 1);
        Game.Tap("OnChooseFighter", 0);
        Assert.Equal(0, Manager.player);
    }

    [Fact]
    public void BoostersMarkStockUsedOrAddThreeByVideoAndNextSpendsTheChosenOnes()
    {
        ChooseScreen((int)GameMode.VERSUS);
        // With one power booster in stock, AdsBoost 0 marks it USED. The HP booster has none, so
        // AdsBoost 1 goes through the video button and adds 3, leaving it at USE and not chosen.
        Game.Save.boostPower = 1;
        Game.Tap("OnNext");
        Game.Tap("AdsBoost", 0);
        Assert.Contains("BoosterUseText0: USED", Game.Screen);
        Game.Tap("AdsBoost", 1);
        Host.Click("optionButton");
        Host.Wait(0.5f);
        Assert.Equal(3, Game.Save.boostHp);
        Assert.Contains("BoosterUseText1: USE", Game.Screen);
        // The free booster adds 3 to the power stock: 1 + 3 = 4.
        Game.Tap("OnClickFreeBooster", 0);
        Assert.Equal(4, Game.Save.boostPower);

        // Next spends only the chosen booster: power goes on at 4 - 1 = 3 left, and HP stays off.
        // Six seconds after the prepare view, the battle scene is active.
        Game.Tap("OnNext");
        Assert.True(Manager.BoostPower);
        Assert.False(Manager.BoostHp);
        Assert.Equal(3, Game.Save.boostPower);
        Assert.Equal(ViewIndex.PrepareFightView, Host.CurrentView().viewID);
        Host.Wait(6f);
        Assert.Equal(SceneIndex.Battle, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TrainingSpendsNoBooster()
    {
        ChooseScreen((int)GameMode.TRANING);
        // With two KI boosters in stock and one chosen, training turns none on and the stock stays
        // at 2.
        Game.Save.boostKi = 2;
        Game.Tap("OnNext");
        Game.Tap("AdsBoost", 2);
        Game.Tap("OnNext");
        Assert.False(Manager.BoostKi);
        Assert.Equal(2, Game.Save.boostKi);
    }

    /// <summary>
    /// Runs up to 60 seconds until the reward view. With no key the AI wins; with attack (J) held
    /// the player does.
    /// </summary>
    static void Lose() => FightTests.Run(60, FightTests.RewardShown);

    static void Win() => FightTests.Run(60, FightTests.RewardShown, UnityEngine.KeyCode.J);

    [Fact]
    public void PauseStopsTimeShowsHelpAndResumesOrExitsToTheModeChoice()
    {
        FightTests.StartFight();
        // While paused, timeScale is 0 and the npc does not move over a full second. OnResume
        // returns to the empty view with timeScale 1.
        Host.Click("InGameGUI/pauseButton");
        Host.Wait(0.5f);
        Assert.Equal(ViewIndex.PauseView, Host.CurrentView().viewID);
        var at = FightTests.Match.npc.transform.position;
        Host.Wait(1f);
        Assert.Equal(0f, UnityEngine.Time.timeScale);
        Assert.Equal(at, FightTests.Match.npc.transform.position);
        Game.Tap("OnHelp");
        Assert.Equal(ViewIndex.HelpView, Host.CurrentView().viewID);
        Game.Tap("OnClose");
        Game.Tap("OnResume");
        Assert.Equal(ViewIndex.EmptyView, Host.CurrentView().viewID);
        Assert.Equal(1f, UnityEngine.Time.timeScale);

        Host.Click("InGameGUI/pauseButton");
        Host.Wait(0.5f);
        // Exit waits 2 seconds for the main scene to load, which opens on the mode choice rather
        // than the menu.
        Game.Tap("OnExit", null, 2f);
        Assert.Equal(SceneIndex.MainScene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(ViewIndex.SelectModeView, Host.CurrentView().viewID);
    }

    [Fact]
    public void AWinAsksForARatingAndPaysTheRewardDoubledByVideo()
    {
        FightTests.StartFight();
        Game.Save.buffgold = true;
        Win();
        // The first win here shows the rating dialog. OnYes pays 3 diamonds and sets ratingCounter
        // to 12.
        Assert.Equal(DialogIndex.RatingDialog, Host.Dialogs()[0].dialogID);
        Game.Tap("OnYes");
        Assert.Equal(3, Game.Data.diamond);
        Assert.Equal(12, Game.Save.ratingCounter);
        // Worked reward: (100 + 5 for a perfect win) × 2 gives 200, or 210 after a perfect win.
        // The video claim doubles that again, to 400 or 420 zeni.
        int reward = (100 + (Manager.isPrefectWin ? 5 : 0)) * 2;
        Assert.Contains("LBL_REWARD: x200", Game.Screen);
        // The win also counts 1 toward the VERSUS daily mission.
        Assert.Equal(1, Game.Data.GetDailyMission((int)DailyMissionType.VERSUS).number);
        Game.Tap("OnClaim");
        // OnClaim offers the video and optionButton takes it. After 2 seconds the doubled pay is
        // in and the mode choice is back.
        Host.Click("optionButton");
        Host.Wait(2f);
        Assert.Equal(reward * 2, Game.Data.zeni);
        Assert.Equal(ViewIndex.SelectModeView, Host.CurrentView().viewID);
    }

    [Fact]
    public void ALossOffersOneReviveByDiamondsOrVideoThenReplayKeepsTheVersusOpponent()
    {
        FightTests.StartFight();
        Lose();
        Assert.Contains("LBL_TITLE: 失败", Game.Screen);
        // With no diamonds the revive is refused with a message. With 5 it costs all 5, the player
        // stands again and the empty view returns.
        Game.Tap("OnRebornDiamond");
        Assert.Contains("Don't have enought diamond!!", Game.Screen);
        Game.Tap("OnBack");
        Game.Save.diamond = 5;
        Game.Tap("OnRebornDiamond");
        Assert.Equal(0, Game.Data.diamond);
        Assert.False(FightTests.Match.player.isDead);
        Assert.Equal(ViewIndex.EmptyView, Host.CurrentView().viewID);

        Lose();
        var result = (RewardView)Host.CurrentView();
        // After a revive, both revive buttons stay hidden on the next loss.
        Assert.False(result.BTN_REBORN.activeSelf);
        Assert.False(result.BTN_REBORN_DIAMOND.activeSelf);
        int npc = Manager.npc;
        // ratingCounter starts at 1, and the replayed win raises it to 2 without a rating dialog.
        // OnReplay waits 8 seconds for the battle to reload with the same opponent index.
        Game.Save.ratingCounter = 1;
        Game.Tap("OnReplay", null, 8f);
        Assert.Equal(SceneIndex.Battle, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(npc, Manager.npc);
        Win();
        Assert.Empty(Host.Dialogs());
        Assert.Equal(2, Game.Save.ratingCounter);
    }

    [Fact]
    public void AVideoReviveGetsThePlayerUpAndMainMenuLeavesTheResult()
    {
        FightTests.StartFight();
        Lose();
        // The video revive counts 1 toward the VIEW_ADS daily mission.
        Game.Tap("OnReborn");
        Assert.False(FightTests.Match.player.isDead);
        Assert.Equal(1, Game.Data.GetDailyMission((int)DailyMissionType.VIEW_ADS).number);
        Lose();
        // The second loss offers no revive, so the tap throws and the player stays dead. Leaving
        // by the main menu pays no zeni.
        Assert.Throws<InvalidOperationException>(() => Game.Tap("OnReborn"));
        Assert.True(FightTests.Match.player.isDead);
        Game.Tap("OnMainMenu", null, 2f);
        Assert.Equal(ViewIndex.SelectModeView, Host.CurrentView().viewID);
        Assert.Equal(0, Game.Data.zeni);
    }
}
