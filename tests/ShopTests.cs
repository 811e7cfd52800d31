/*
 * Tests that drive the game through the Game and Host helpers, taking in turn the casino wheel,
 * the zeni/diamond shop, the IAP shop, pack offers, the ads achievement and interstitial ads. Each
 * test resets the static casino reward table, starts a fresh game with chosen currency, taps
 * handlers or clicks UI paths, lets simulated time pass, then checks save fields, the rendered
 * Game.Screen text or the text written to Console.Error. Logged captures that error stream so that
 * billing, analytics and ad-network lines can be asserted. Random.InitState seeds make wheel draws
 * repeatable. Game.Start(keepSave: true) restarts over the existing save to check that values
 * persist.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OnePF;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>The casino, the shop, the IAP shop, the pack offers and ads achievement, ads and analytics.</summary>
public class ShopTests
{
    /// <summary>
    /// Clears the static reward table by reflection before Game.Start so that a table built by an
    /// earlier test is not reused, then overwrites both currencies with the requested amounts.
    /// </summary>
    static void Start(int zeni = 0, int diamond = 0)
    {
        // The casino's reward table is static: one per process in Unity, one per world here.
        typeof(CasinoView).GetField("_rewards", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Game.Start();
        Game.Save.zeni = zeni;
        Game.Save.diamond = diamond;
    }

    /// <summary>
    /// Seconds passed to Tap or Host.Wait after a spin, so the wheel has stopped before the
    /// assertions read it.
    /// </summary>
    const float Spin = 7f;

    static void Open(string handler) => Game.Tap(handler, null, 1f);

    /// <summary>
    /// Clicks the unlock button of the item-th cloned shop entry, then waits half a second.
    /// </summary>
    static void Unlock(int item) { Host.Click("itemListRoot/shopItem(Clone)#" + item + "/BTN_UNLOCK"); Host.Wait(0.5f); }

    static bool Unlocked(string fighter) => Game.Data.IsUnlockCharacter(fighter);

    /// <summary>
    /// FirstOrDefault yields the enum's default value when no dialog is open.
    /// </summary>
    static DialogIndex Top => Host.Dialogs().Select(d => d.dialogID).FirstOrDefault();

    /// <summary>
    /// Swaps Console.Error for a StringWriter, runs act, and restores the original writer in
    /// finally even if act throws, then returns everything written meanwhile.
    /// </summary>
    static string Logged(Action act)
    {
        var screen = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { act(); }
        finally { Console.SetError(screen); }
        return log.ToString();
    }

    /// <summary>
    /// Eight 45° slots: the wheel's z angle divided by 45 and rounded gives the slot. For example,
    /// 270° gives 6, and 350° rounds to 8, which the modulo wraps to slot 0.
    /// </summary>
    static int Slot(CasinoView casino) => Mathf.RoundToInt(casino.RotateObject.transform.rotation.eulerAngles.z / 45f) % 8;

    [Fact]
    public void Casino_FreeSpinTurnsTheWheelAndPaysTheDrawnSlot()
    {
        Start();
        Open("OnCasino");
        var casino = (CasinoView)Host.CurrentView();
        Assert.Contains("FreeText: FREE", Game.Screen);
        // Fixed seed so the drawn slot is the same on every run.
        UnityEngine.Random.InitState(1);
        Game.Tap("FreeSpin", null, Spin);
        Assert.Contains("Watch ads to x2 your reward", Game.Screen);
        Assert.Contains("FreeCooldownText: Free on 00:14:", Game.Screen);
        Game.Tap("OnBack");
        // Reads the label under the slot where the wheel stopped. The prize may be zeni or
        // diamonds, and both start at zero, so their sum must equal it.
        int amount = int.Parse(casino.RewardTexts[Slot(casino)].text);
        Assert.Equal(amount, Game.Save.zeni + Game.Save.diamond);
        Assert.Contains(" " + amount + " ", Game.Screen);
        Assert.Equal(1, Game.Save.dailyTask[(int)DailyMissionType.SPIN_CASINO].number);
        // Restarting over the save checks that the free-spin time was stored and is recent.
        Game.Start(keepSave: true);
        Assert.True((DateTime.Now - Game.Save.lastFreeCasino).TotalSeconds < 60);
        // A new casino view over the table already built still shows the wheel.
        Open("OnCasino");
        Assert.Contains("FreeCooldownText: Free on 00:14:", Game.Screen);
    }

    [Fact]
    public void Casino_CooldownCostsZeni_DiamondSpinCostsTen_VideosSpinAndDouble()
    {
        // 30 zeni is exactly the cooldown spin price, so a paid spin leaves zero.
        Start(zeni: 30, diamond: 9);
        // A free spin just taken puts the free spin on cooldown.
        Game.Save.lastFreeCasino = DateTime.Now;
        Open("OnCasino");
        var casino = (CasinoView)Host.CurrentView();
        UnityEngine.Random.InitState(2);
        Game.Tap("FreeSpin", null, Spin);
        Assert.Equal(0, Game.Save.zeni);
        // The result dialog's option watches a video that doubles the prize. The 9 starting
        // diamonds are subtracted because zeni was 0 before the payout.
        Host.Click("optionButton");
        Host.Wait(0.5f);
        Assert.Equal(2 * int.Parse(casino.RewardTexts[Slot(casino)].text), Game.Save.zeni + Game.Save.diamond - 9);
        Assert.Equal(1, Game.Save.rewardVideoView);
        Game.Tap("OnBack");

        // One zeni short of the price: nothing is spent and no dialog opens.
        Game.Save.zeni = 29;
        Game.Tap("FreeSpin", null, Spin);
        Assert.Equal(29, Game.Save.zeni);
        Assert.Equal(DialogIndex.None, Top);

        // The diamond spin costs 10: 9 is refused, 10 leaves 0.
        Game.Save.diamond = 9;
        Game.Tap("BuySpin");
        Assert.Contains("You don't have enough resources to spin!!", Game.Screen);
        Game.Tap("OnBack");
        Game.Save.diamond = 10;
        Game.Tap("BuySpin", null, Spin);
        Assert.Equal(0, Game.Save.diamond);
        Game.Tap("OnBack");
        Game.Tap("OnBack");

        Game.Tap("AdsSpin");
        Assert.Contains("观看广告视频免费获得旋转次数!!", Game.Screen);
        Host.Click("optionButton");
        Host.Wait(Spin);
        Assert.Equal(DialogIndex.MessageWithOptionDialog, Top);
        Assert.Equal(2, Game.Save.rewardVideoView);
        // Three counted spins so far: the zeni spin, the diamond spin and this ad spin. The two
        // refused spins do not count.
        Assert.Equal(3, Game.Save.dailyTask[(int)DailyMissionType.SPIN_CASINO].number);
        Game.Tap("OnBack");
        Game.Tap("OnBack");

        // With the video counter at 20, the ad spin is refused.
        Game.Save.rewardVideoView = 20;
        Game.Tap("AdsSpin");
        Assert.Contains("Ads not available! Please come back later!", Game.Screen);
    }

    /// <summary>
    /// Searches for the first seed whose first Range(0, 100000) draw is below 100, then re-seeds so
    /// that the same draw comes out again during the spin.
    /// </summary>
    static void DrawFighter()
    {
        int seed = 0;
        do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 100000) >= 100);
        UnityEngine.Random.InitState(seed);
    }

    [Fact]
    public void Casino_FighterPrizeUnlocksTheLastLockedFighterThenTheNext()
    {
        // 20 diamonds pay for two diamond spins at 10 each.
        Start(diamond: 20);
        Open("OnCasino");
        DrawFighter();
        Game.Tap("BuySpin", null, Spin);
        Assert.True(Unlocked("NOMAD"));
        Assert.Contains("恭喜你！解锁了 NOMAD!!", Game.Screen);
        Game.Tap("OnBack");
        DrawFighter();
        Game.Tap("BuySpin", null, Spin);
        // The second fighter prize unlocks a different fighter from the first.
        Assert.True(Unlocked("Boss15"));
    }

    [Fact]
    public void Shop_ZeniFighterUnlocksAfterYes()
    {
        // MONK costs 300 zeni here, leaving 100.
        Start(zeni: 400);
        Open("OnShop");
        Unlock(0);
        Assert.Contains("msg: Are you sure you want to buy MONK?", Game.Screen);
        // Answering no closes the dialog without spending.
        Game.Tap("OnNo");
        Assert.Equal(DialogIndex.None, Top);
        Unlock(0);
        Game.Tap("OnYes");
        Assert.Equal(100, Game.Save.zeni);
        Assert.True(Unlocked("MONK"));
        Assert.Contains("msg: You have unlocked a new warrior!!", Game.Screen);
        Assert.Contains("zenie: 100", Game.Screen);
    }

    [Fact]
    public void Shop_ListsFightersByPriceType_AndRefusesShortMoney()
    {
        // 49 diamonds is one below KNIGHT's 50 price.
        Start(diamond: 49);
        Game.Save.starterPackTime = DateTime.Now.AddDays(-2);
        Open("OnShop");
        var screen = Game.Screen;
        foreach (var label in new[] { "LBL_PRICE: x300", "LBL_PRICE: x50", "View total 3 Ads", "View 0/5 Ads", "View 0/10 Ads", "NOEL GIFT", "COMMING SOON!" })
            Assert.Contains(label, screen);
        // Splitting on the label and skipping the first piece leaves one piece per occurrence, so
        // exactly one GO TO STORE entry is shown.
        Assert.Single(screen.Split("GO TO STORE").Skip(1));
        Unlock(1);
        Game.Tap("OnYes");
        Assert.Contains("You don't have enough resources to unlock!!", Game.Screen);
        Assert.Equal(49, Game.Save.diamond);
        Assert.False(Unlocked("KNIGHT"));
    }

    [Fact]
    public void Shop_AdsFighterOpensAchievement_DirectAdsFighterCountsVideos()
    {
        Start();
        Open("OnShop");
        // Item 2 opens the ads achievement dialog instead of buying.
        Unlock(2);
        Assert.Equal(DialogIndex.AchievementDialog, Top);
        Game.Tap("OnOK");
        Unlock(3);
        Assert.Contains("View 1/5 Ads", Game.Screen);
        // Five clicks on item 3 in total: the fifth unlocks FRIEZA, and TITAN unlocks along the
        // way from the same video count.
        for (int i = 0; i < 4; i++) Unlock(3);
        Assert.True(Unlocked("FRIEZA"));
        Assert.True(Unlocked("TITAN"));
        Assert.False(Unlocked("FUTURE 17"));
        Host.Click("itemListRoot/shopItem(Clone)#8/OBJ_GOTOSTORE");
        Host.Wait(1f);
        Assert.Equal(ViewIndex.IAPShopView, Host.CurrentView().viewID);
        // Both video counters survive a restart.
        Game.Start(keepSave: true);
        Assert.Equal(5, Game.Save.friezaAdsWatched);
        Assert.Equal(5, Game.Save.totalAdsWatched);
    }

    [Fact]
    public void IapShop_TradesDiamondsForZeni_AndUnpaidBillingGrantsNothing()
    {
        Start(diamond: 60);
        Open("OnShop");
        Open("OnIAP");
        // 100 zeni for 40 diamonds: 60 becomes 20.
        Game.Tap("OnBuyZeni0");
        Assert.Equal(new[] { 100, 20 }, new[] { Game.Save.zeni, Game.Save.diamond });
        Assert.Contains("LBL_ZENI: x100", Game.Screen);
        Game.Tap("OnOK");
        Game.Tap("OnBuyZenie1");
        Assert.Contains("You don't have enough resources to buy!!", Game.Screen);
        Game.Tap("OnBack");
        Game.Save.diamond = 200;
        // The second trade turns 200 diamonds into 600 zeni: 100 + 600 = 700 zeni, 0 diamonds.
        Game.Tap("OnBuyZenie1");
        Assert.Equal(new[] { 700, 0 }, new[] { Game.Save.zeni, Game.Save.diamond });
        Game.Tap("OnOK");
        // Without a paid purchase queued, billing reports not paid on each of the two taps, and
        // analytics still logs the click.
        var log = Logged(() => { Game.Tap("OnBuyIAPPack", 0); Game.Tap("OnBuyIAPPack", 0); });
        Assert.Equal(2, log.Split("OpenIAB: purchase not paid com.dragon.tinydiamond").Length - 1);
        Assert.Contains("Facebook: CLICK_IAP {package=com.dragon.tinydiamond}", log);
        Assert.Contains("Firebase: CLICK_IAP {package=com.dragon.tinydiamond}", log);
        Assert.Equal(0, Game.Save.diamond);
        Assert.Empty(Game.Save.iapPurchased);
        Open("OnBack");
        Assert.Equal(ViewIndex.ShopView, Host.CurrentView().viewID);
        Open("OnBack");
        Assert.Equal(ViewIndex.MenuView, Host.CurrentView().viewID);
    }

    [Fact]
    public void IapShop_APaidPurchaseIsCreditedWithTheFirstPurchaseBonusOnce()
    {
        Start();
        Open("OnShop");
        Open("OnIAP");
        // Marks the next purchase of this product as paid.
        OpenIAB.PayNextPurchaseForTest(ShopManager.AGame_DiamondPack_1);
        var log = Logged(() => Game.Tap("OnBuyIAPPack", 0));
        // The first purchase of the pack credits 150. The repeat at the end adds only 100, for
        // 250.
        Assert.Equal(150, Game.Save.diamond);
        Assert.Contains("LBL_DIAMOND: x150", Game.Screen);
        Assert.Contains("Facebook: BUY_IAP {package=com.dragon.tinydiamond}", log);
        Assert.Contains("Firebase: BUY_IAP {package=com.dragon.tinydiamond}", log);
        Game.Tap("OnOK");
        OpenIAB.PayNextPurchaseForTest(ShopManager.AGame_StarterPack_1);
        // The starter pack unlocks two fighters and then drops out of the listing.
        Game.Tap("OnBuyIAPPack", 6);
        Assert.True(Unlocked("VEGETA") && Unlocked("GOKU_SSJ3"));
        Assert.DoesNotContain("STARTER PACK", Game.Screen);
        Game.Tap("OnBack");
        OpenIAB.PayNextPurchaseForTest(ShopManager.AGame_DiamondPack_1);
        Game.Tap("OnBuyIAPPack", 0);
        Assert.Equal(250, Game.Save.diamond);
        Game.Start(keepSave: true);
        Assert.Equal(2, Game.Save.iapPurchased[ShopManager.AGame_DiamondPack_1]);
        // A paid purchase also turns off ads and is counted per product.
        Assert.True(Game.Save.isUnlockAds);
    }

    [Fact]
    public void PackOffers_MenuPacksAreHidden_NoelAndIapPacksGoToBillingUnpaid()
    {
        Start();
        // Menu starter and fighter packs are hidden, so tapping them throws. Only index 6 opens a
        // dialog.
        Assert.Throws<InvalidOperationException>(() => Game.Tap("OnStarterPack"));
        for (int i = 0; i < 6; i++) Assert.Throws<InvalidOperationException>(() => Game.Tap("OnFighterPack", i));
        Assert.Equal(DialogIndex.None, Top);
        Game.Tap("OnFighterPack", 6);
        Assert.Equal(DialogIndex.NoelPackDialog, Top);
        // The trailing newline makes the match end at the product id, not at a prefix of a longer
        // id.
        Assert.Contains("purchase not paid " + ShopManager.AGamePack[18] + "\n", Logged(() => Game.Tap("OnBuyIAPPack")));
        Open("OnShop");
        Open("OnIAP");
        Assert.Contains("purchase not paid " + ShopManager.AGame_StarterPack_1, Logged(() => Game.Tap("OnBuyIAPPack", 6)));
        Assert.Empty(Game.Save.iapPurchased);
    }

    [Fact]
    public void AdsAchievement_VideosCountTowardTheAdsFighters()
    {
        Start();
        Game.Tap("OnAdsAchievement");
        Assert.Contains("LBL_ADS: Ads watched: 0", Game.Screen);
        Game.Tap("OnWatchAds");
        Game.Tap("OnWatchAds");
        Assert.Contains("LBL_ADS: Ads watched: 2", Game.Screen);
        Assert.False(Unlocked("TITAN"));
        Game.Tap("OnWatchAds");
        Assert.True(Unlocked("TITAN"));
        Assert.Contains("You have unlocked a new warrior through view Ads!!", Game.Screen);
        Game.Start(keepSave: true);
        Assert.Equal(3, Game.Save.totalAdsWatched);
    }

    [Fact]
    public void Ads_NetworkStartsAtBoot_InterstitialsFollowTheResultSchedule()
    {
        // The ad network is initialized during Start.
        Assert.Contains("IronSource: init", Logged(() => Start()));
        Open("OnCasino");
        Assert.Null(((CasinoView)Host.CurrentView()).AdsButton.image.material);
        // Spawns a reward view from the pool so its WalkedIn can be called directly.
        var result = PoolManager.Pools["ViewManager"].Spawn("RewardView").GetComponent<RewardView>();
        // Calls WalkedIn six times and marks x for each call that logged an interstitial.
        string Shows() => string.Concat(Enumerable.Range(0, 6).Select(_ => Logged(result.WalkedIn).Contains("IronSource: interstitial plays") ? "x" : "-"));
        Assert.Equal("-x--xx", Shows());
        // Once ads are unlocked, no interstitial plays.
        Game.Save.isUnlockAds = true;
        Assert.Equal("------", Shows());
    }
}
