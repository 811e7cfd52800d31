/*
 * Plays whole fights through the host, from the menus to the result, and checks the states, HP, KI
 * and banners the fights pass through. StartFight taps the menu handlers by name and waits until
 * the player stands idle. Until advances engine frames one Host.Frame at a time until a condition
 * holds or the time runs out. Run holds keys during Until and collects what each frame shows.
 * Match and Gui read their singletons anew on every access, so they follow an npc replaced
 * mid-test. StartFight must come before Run, because Run reads Match.player and Match.npc from its
 * first frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The fight, from the menu to the KO, and the rules it rests on.</summary>
public class FightTests
{
    internal static InGameManager Match => SingletonMono<InGameManager>.I;
    static InGameGUI Gui => SingletonMono<InGameGUI>.I;

    /// <summary>Menu to fight as the user goes (mode, difficulty, fighters, boosters), until the fighters stand ready.</summary>
    internal static void StartFight(int mode = 0, int hardSteps = 0, bool boostPower = false)
    {
        Game.Start();
        // Seeding after Game.Start makes the random draws that follow repeat from run to run.
        UnityEngine.Random.InitState(7);
        Game.Tap("OnStartGame");
        Game.Tap("OnSelectMode", mode);
        // Each tap moves the difficulty one step. From a fresh save, three taps reach HELL, as the
        // Hell test asserts, and a fourth wraps back to EASY.
        for (int i = 0; i < hardSteps; i++) Game.Tap("OnDifficultChange");
        Game.Tap("OnGo");
        Game.Tap("OnChooseFighter", 1);
        // Survival takes a single pick, the player's; the other modes pick the opponent with the
        // second tap.
        if (mode != (int)GameMode.SURVIVAL) Game.Tap("OnChooseFighter", 2);
        Game.Tap("OnNext");
        if (boostPower)
        {
            // One power booster in stock lets AdsBoost 0 mark it for use without the video button,
            // and the next OnNext spends it, leaving 0.
            Game.Save.boostPower = 1;
            Game.Tap("AdsBoost", 0);
        }
        Game.Tap("OnNext", wait: 0);
        // A wait of 0 hands straight over to this loop, which gives up to 8 seconds of frames.
        // Match && Match.player uses the objects' bool conversion, so the check stays false until
        // both exist.
        Assert.True(Until(() => Match && Match.player && Match.player.stateID == StateID.IdleStateID, 8));
    }

    static bool Until(Func<bool> done, float seconds)
    {
        // Checks before each step and once more after the loop. A condition that turns true on the
        // last frame still counts, and a time of 0 or less runs no frame but still tests done
        // once.
        for (float t = 0; t < seconds; t += Host.Frame)
        {
            if (done()) return true;
            Engine.Step(Host.Frame);
        }
        return done();
    }

    /// <summary>Holds the keys while frames run (until done, if given); returns the fighters' states and the banners seen.</summary>
    internal static HashSet<string> Run(float seconds, Func<bool> done = null, params KeyCode[] keys)
    {
        // Keys go down before the first frame and up after the last, so a held key spans the whole
        // run. Entries are "P " or "N " plus the StateID name, or a banner's name, so a state held
        // for a single checked frame is still caught.
        var seen = new HashSet<string>();
        foreach (var key in keys) Input.SetKey(key, true);
        Until(() =>
        {
            seen.Add("P " + Match.player.stateID);
            seen.Add("N " + Match.npc.stateID);
            foreach (var banner in new Component[] { Gui.koImg, Gui.winImg, Gui.loseImg })
                if (banner.gameObject.activeSelf) seen.Add(banner.name);
            // Without done the run lasts the full time; with it, the run stops on the first frame
            // where done is true, after that frame's entries are added.
            return done != null && done();
        }, seconds);
        foreach (var key in keys) Input.SetKey(key, false);
        return seen;
    }

    internal static bool RewardShown() => Host.CurrentView() is RewardView;

    [Fact]
    public void WithNoKeyHeldTheAiComesAttacksAndWinsByKo()
    {
        StartFight();
        Assert.Contains("fightImg/label: FIGHT", Game.Screen);
        Assert.Contains("p2Hub/HP: HP 100%", Game.Screen);
        // The AI alone must approach, attack and knock the idle player out within 60 seconds,
        // ending on the reward view. Superset only needs each listed entry to have been seen at
        // least once.
        var seen = Run(60, RewardShown);
        Assert.Superset(new HashSet<string> { "N MoveStateID", "N AtkComboStateID", "koImg", "loseImg" }, seen);
        Assert.True(Match.player.isDead);
        Assert.Equal(0f, Gui.p1Hub.IMG_HP.fillAmount);
        Assert.False(SingletonMono<GameManager>.I.isWin);
        Assert.Contains("LBL_TITLE: 失败", Game.Screen);
    }

    [Fact]
    public void HoldingAttackThePlayerWinsByKo()
    {
        StartFight();
        var blows = new List<int>();
        int hp = Match.npc.HP;
        var seen = Run(60, () =>
        {
            // The old hp is read before the assignment, so a drop from 600 to 580 adds 20 and
            // leaves hp at 580 for the next frame.
            if (Match.npc.HP != hp) blows.Add(hp - (hp = Match.npc.HP));
            return RewardShown();
        }, KeyCode.J);
        // The four combo steps land ATK_COMBO_1..4 (the second is no dash attack).
        Assert.Contains("20 20 25 35", string.Join(" ", blows));
        Assert.Superset(new HashSet<string> { "P AtkComboStateID", "N HitHardStateID", "winImg", "P WinStateID" }, seen);
        Assert.True(Match.npc.isDead);
        Assert.Equal(0f, Gui.p2Hub.IMG_HP.fillAmount);
        Assert.True(SingletonMono<GameManager>.I.isWin);
        Assert.Contains("LBL_TITLE: 你赢了", Game.Screen);
    }

    [Fact]
    public void TheKeysMoveChargeTransformShootTeleportCounterDashAndFireTheBeamAndTrainingTakesNoHp()
    {
        // In training the npc keeps its 600 HP through every blow below. The HP and KI figures
        // checked come from the player's own charging.
        StartFight((int)GameMode.TRANING);
        var player = Match.player;
        Assert.DoesNotContain("P DashStateID", Run(0.3f, null, KeyCode.I));
        float x = player._trans.position.x;
        Run(1, null, KeyCode.D);
        Assert.True(player._trans.position.x > x + 100);
        // Holding charge for 2.5 seconds fills KI to 100%. The key is then released for 0.3
        // seconds, so the next hold is a fresh press.
        Run(2.5f, null, KeyCode.L);
        Assert.Contains("p1Hub/TXT_KI: 100%", Game.Screen);
        Run(0.3f);
        // Charging again at full KI gives the "super" form, with HP at 800 and KI down to 50%.
        Assert.Contains("P ChargeEnergyStateID", Run(0.3f, null, KeyCode.L));
        Assert.Equal("super", player.currentPowerData.fighterName);
        Assert.Equal(800, player.HP);
        Assert.Contains("p1Hub/TXT_KI: 50%", Game.Screen);
        Run(1.2f);

        var seen = Run(0.1f, null, KeyCode.U);
        seen.UnionWith(Run(1));
        Assert.Superset(new HashSet<string> { "P NormalMoveStateID", "N HitNormalStateID" }, seen);
        // KI is refilled before L and U are held together, which must bring UltimateMoveStateID
        // and a hard hit where U alone gave a normal shot.
        Run(2.5f, null, KeyCode.L);
        seen = Run(0.1f, null, KeyCode.L, KeyCode.U);
        seen.UnionWith(Run(3));
        Assert.Superset(new HashSet<string> { "P UltimateMoveStateID", "N HitHardStateID" }, seen);

        // Walks right for up to 5 seconds and stops once the fighters are closer than 50 units, so
        // the combo, dash, counter and super move below happen at close range.
        Run(5, () => Vector3.Distance(player._trans.position, Match.npc._trans.position) < 50, KeyCode.D);
        Assert.Contains("N HitHardStateID", Run(1.1f, null, KeyCode.J));
        Until(() => player.stateID == StateID.IdleStateID, 1);
        Assert.Contains("P DashStateID", Run(0.5f, null, KeyCode.I));
        // Each combined hold, L with K for the counter and L with J for the super move, follows a
        // short L press, and only the combined hold's state is asserted.
        Run(0.5f, null, KeyCode.L);
        Assert.Contains("P CounterStateID", Run(0.7f, null, KeyCode.L, KeyCode.K));
        Run(0.5f, null, KeyCode.L);
        Assert.Contains("P SuperMoveStateID", Run(1, null, KeyCode.L, KeyCode.J));
        Run(1);
        Assert.Contains("P BlockStateID", Run(0.3f, null, KeyCode.K));

        // The npc still has 600 after every blow above. A direct OnGetHit with the 20-damage combo
        // blow leaves the player at 800 as well.
        Assert.Equal(600, Match.npc.HP);
        player.OnGetHit(Match.npc.GetHitData(HitDataIndexName.ATK_COMBO_1), Vector3.zero);
        Assert.Equal(800, player.HP);
    }

    [Fact]
    public void AtTheTopLevelWithFullKiReleasingChargeGoesBackToIdle()
    {
        StartFight((int)GameMode.TRANING);
        var player = Match.player;
        // Starts at the top level with KI at its maximum. Holding L still shows a charge, and 0.2
        // seconds after release the player must be back in IdleStateID.
        player.PowerUpLevel();
        player.KI = player.currentPowerData.maxKI;
        Assert.Contains("P ChargeEnergyStateID", Run(0.2f, null, KeyCode.L));
        Run(0.2f);
        Assert.Equal(StateID.IdleStateID, player.stateID);
    }

    [Fact]
    public void AKnockoutInTheAirFacingRightFliesBackLeft()
    {
        StartFight();
        var player = Match.player;
        // Holding jump for 0.4 seconds leaves the player airborne and facing right. Setting HP to
        // 0 there must carry the player more than 50 units left within half a second.
        Run(0.4f, null, KeyCode.W);
        Assert.False(player.moveHandler.isGrounded);
        Assert.True(player.isFacingRight);
        float x = player._trans.position.x;
        player.HP = 0;
        Run(0.5f);
        Assert.True(player._trans.position.x < x - 50);
    }

    [Fact]
    public void HellTakesAFifthMoreFromThePlayerAndBoostPowerGivesTheOpponentOnePointThreeTimes()
    {
        // Three difficulty steps reach HELL, and the power booster is spent on this fight, leaving
        // 0 in stock.
        StartFight(hardSteps: 3, boostPower: true);
        Assert.Equal(GameDifficult.HELL, Game.Save.gameDifficult);
        Assert.Equal(0, Game.Save.boostPower);
        var blow = Match.npc.GetHitData(HitDataIndexName.ATK_COMBO_1);
        Assert.Equal(20, blow.dame);
        Match.player.OnGetHit(blow, Vector3.zero);
        Match.npc.OnGetHit(blow, Vector3.zero);
        // Worked numbers from the 20-damage blow, both starting from 600. Under HELL the player
        // takes 20 × 1.2 = 24. With the player's power booster on, the npc takes 20 × 1.3 = 26.
        Assert.Equal(600 - 24, Match.player.HP);
        Assert.Equal(600 - 26, Match.npc.HP);
    }

    [Fact]
    public void BlockingTakesNoHpAndACounterSendsTheBlowBack()
    {
        StartFight();
        // Holding block for 12 seconds must outlast at least one AI combo without the player
        // losing any of the 600 HP.
        Assert.Contains("N AtkComboStateID", Run(12, null, KeyCode.K));
        Assert.Equal(600, Match.player.HP);

        var was = StateID.NullStateID;
        // Waits for the frame where the npc enters AtkComboStateID, having not been in it the
        // frame before, while the player is idle. Since was starts at NullStateID, an attack
        // already under way on the first frame also counts.
        Assert.True(Until(() =>
        {
            bool attacks = was != StateID.AtkComboStateID && Match.npc.stateID == StateID.AtkComboStateID;
            was = Match.npc.stateID;
            return attacks && Match.player.stateID == StateID.IdleStateID;
        }, 30));
        int hp = Match.player.HP, npcHp = Match.npc.HP;
        // L is held for one frame, then L with K for 0.6 seconds. The counter must cost the player
        // nothing and take at least 30 HP from the npc.
        Run(Host.Frame, null, KeyCode.L);
        var seen = Run(0.6f, null, KeyCode.L, KeyCode.K);
        Assert.Superset(new HashSet<string> { "P CounterStateID", "N HitHardStateID" }, seen);
        Assert.Equal(hp, Match.player.HP);
        Assert.True(Match.npc.HP <= npcHp - 30);
    }

    [Fact]
    public void SurvivalBringsTheNextOpponentsUntilTheFourthIsBeaten()
    {
        StartFight((int)GameMode.SURVIVAL);
        var first = Match.npc;
        // Holding attack for up to 200 seconds beats each opponent in turn, so by the end the npc
        // singleton is a different object from the first.
        var seen = Run(200, RewardShown, KeyCode.J);
        Assert.NotSame(first, Match.npc);
        // The AI's states each run and hand back (none hangs or stays).
        Assert.Superset(new HashSet<string> { "N MoveStateID", "N ChargeEnergyStateID", "N NormalMoveStateID", "N BlockStateID", "N CounterStateID", "N SuperMoveStateID", "N HitNormalStateID", "N HitHardStateID", "winImg" }, seen);
        Assert.Contains("LBL_REWARD: x600", Game.Screen);
    }
}
