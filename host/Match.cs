/*
 * Yields the view prefabs around a fight in order: mode select, the two fighter-choice screens,
 * prepare, pause, help and reward. A second method yields the booster, message and rating dialogs.
 * Scenes adds both sets to the view and dialog pools.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The prefabs of the screens around a fight: mode, fighter choice, boosters, prepare, pause, result.</summary>
public static class Match
{
    public static IEnumerable<Component> Views()
    {
        var modes = Prefabs.Make<SelectModeView>("SelectModeView");
        // There are four mode buttons.
        Prefabs.Fill(modes, "BTN_MODES", 4);
        yield return modes;
        foreach (var name in new[] { "ArcadeView", "VersusView" })
        {
            var arcade = Prefabs.Make<ArcadeView>(name);
            // There is one character row for each ConfigFighter record.
            Prefabs.Fill(arcade, "characterItems", Scenes.ConfigRows("ConfigFighter"));
            // The null target only names the button, and the argument is the row index, so the
            // third row answers OnChooseFighter 2.
            for (int i = 0; i < arcade.characterItems.Length; i++) Prefabs.Wire(arcade.characterItems[i].BTN_CHOOSE.gameObject, null, "OnChooseFighter", i.ToString());
            yield return arcade;
        }
        yield return Prefabs.Make<PrepareFightView>("PrepareFightView");
        yield return Prefabs.Make<PauseView>("PauseView");
        yield return Prefabs.Make<HelpView>("HelpView");
        var reward = Prefabs.Make<RewardView>("RewardView");
        Prefabs.Wire(reward.BTN_CLAIM, reward, "OnClaim");
        Prefabs.Wire(reward.BTN_MAIN_MENU, reward, "OnMainMenu");
        Prefabs.Wire(reward.BTN_REBORN, reward, "OnReborn");
        Prefabs.Wire(reward.BTN_REBORN_DIAMOND, reward, "OnRebornDiamond");
        yield return reward;
    }

    public static IEnumerable<Component> Dialogs()
    {
        var booster = Prefabs.Make<BoosterDialog>("BoosterDialog");
        // The booster dialog gets three remaining-count texts and three use texts.
        Prefabs.Fill(booster, "BoosterRemainText", 3);
        Prefabs.Fill(booster, "BoosterUseText", 3);
        yield return booster;
        yield return Prefabs.Make<MessageWithOptionDialog>("MessageWithOptionDialog");
        yield return Prefabs.Make<RatingDialog>("RatingDialog");
    }
}
