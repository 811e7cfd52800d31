/*
 * Checks the first start and the main menu's features: save loading, daily bonuses and missions,
 * settings, gift codes, the Noel gift, tutorial, quit prompt and sounds. EditSave and EditGame
 * rewrite the PlayerPrefs JSON file between starts. Game.Start with keepSave then boots a fresh
 * world over that file, so a test can move dates or values and check what a later start does with
 * them. Gift codes come from a local HttpListener whose answers are taken from the codes
 * dictionary. It listens on a free port written to GIFTCODE_URL before the game starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start and the main menu's own jobs.</summary>
public class MenuTests
{
    static void EditSave(Action<JObject> edit)
    {
        var prefs = JObject.Parse(File.ReadAllText(Game.PrefsFile));
        edit(prefs);
        File.WriteAllText(Game.PrefsFile, prefs.ToString());
    }

    static void EditGame(Action<GameSaveData> edit) => EditSave(p =>
    {
        // SAVE_GAME_DATA holds the save as a JSON string inside the prefs JSON, so it is parsed
        // and reserialized on its own. A missing key casts to null, which DeserializeObject
        // rejects with ArgumentNullException.
        var save = JsonConvert.DeserializeObject<GameSaveData>((string)p["SAVE_GAME_DATA"]);
        edit(save);
        p["SAVE_GAME_DATA"] = JsonConvert.SerializeObject(save);
    });

    [Fact]
    public void FirstStartMakesASaveAndASecondStartReadsItBack()
    {
        Game.Start();
        Assert.Equal("MenuView", Host.CurrentView().GetType().Name);
        // A fresh save unlocks exactly HERO and RIVAL and marks the first launch.
        Assert.Equal(new[] { "HERO", "RIVAL" }, Game.Save.unlockCharacter);
        Assert.True(Game.Data.firstLaunch);

        EditGame(s => s.zeni = 321);
        Game.Start(keepSave: true);
        Assert.False(Game.Data.firstLaunch);
        Assert.Equal(321, Game.Data.zeni);
    }

    [Fact]
    public void ANewDayResetsTheMissionsAndPaysTheDailyDiamondWhileDaysRemain()
    {
        Game.Start();
        Game.Data.UpdateDailyMission((int)DailyMissionType.VERSUS, 2);
        // Last login is moved back one day, with one bonus day left and 4 diamonds. The next start
        // resets the missions, pays 25 for 4 + 25 = 29 and shows 0 days left.
        EditGame(s => { s.lastLogin = DateTime.Now.AddDays(-1); s.dailyDiamondRemain = 1; s.diamond = 4; });

        Game.Start(keepSave: true);
        Assert.Equal(0, Game.Data.GetDailyMission((int)DailyMissionType.VERSUS).number);
        Assert.Equal(29, Game.Data.diamond);
        Assert.Contains("Bonus remmains 0 days", Game.Screen);

        // With no bonus days left, a further new day pays nothing and the diamonds stay at 29.
        EditGame(s => s.lastLogin = DateTime.Now.AddDays(-1));
        Game.Start(keepSave: true);
        Assert.Equal(29, Game.Data.diamond);
    }

    [Fact]
    public void DailyLoginPaysOnceADayAndCountsDownToMidnight()
    {
        Game.Start();
        // The first daily reward pays 15 zeni with a dialog. The second tap shows nothing and pays
        // nothing, and the label counts down in hh:mm:ss.
        Game.Tap("OnDailyLoginReward");
        Assert.Equal(DialogIndex.DailyLoginDialog, Host.Dialogs()[0].dialogID);
        Assert.Equal(15, Game.Data.zeni);
        Game.Tap("OnOK");
        Game.Tap("OnDailyLoginReward");
        Assert.Empty(Host.Dialogs());
        Assert.Equal(15, Game.Data.zeni);
        Assert.Matches(@"LBL_DAILY_LOGIN_TIME: \d\d:\d\d:\d\d", Game.Screen);
    }

    [Fact]
    public void DailyMissionsPayAFinishedRowOnceDoubledByVideoAndRefreshByVideo()
    {
        Game.Start();
        Game.Tap("OnDailyMission");
        // Row 3 is the mission raised through SPIN_CASINO below and needs 2. Before that, its
        // claim button cannot be clicked and Host.Click throws.
        const string row = "OBJ_DAILY_TASK_PANEL/dailyTaskList3/";
        Assert.Contains(row + "LBL_TASK_PROGRESS: 进度: 0/2", Game.Screen);
        Assert.Throws<InvalidOperationException>(() => Host.Click(row + "BTN_CLAIM"));

        Game.Data.UpdateDailyMission((int)DailyMissionType.SPIN_CASINO, 2);
        // The video sets the double flag, counts one ad watched and shows row 3's reward as x200.
        Game.Tap("DoubleReward");
        Assert.True(Game.Save.doubleDailyTaskReward);
        Assert.Equal(1, Game.Save.totalAdsWatched);
        Assert.Contains(row + "LBL_REWARD: x200", Game.Screen);
        // Claiming pays 200 once, marks mission 3 claimed and brings mission 5 to 1. A second
        // claim throws, and so does a refresh at this point.
        Host.Click(row + "BTN_CLAIM");
        Assert.Equal(200, Game.Data.zeni);
        Assert.True(Game.Data.GetDailyMission(3).isClaimed);
        Assert.Equal(1, Game.Data.GetDailyMission(5).number);
        Assert.Throws<InvalidOperationException>(() => Host.Click(row + "BTN_CLAIM"));
        Assert.Throws<InvalidOperationException>(() => Game.Tap("RefreshTask"));
        Assert.False(Game.Save.refreshDailyTaskReward);

        // Missions 0, 1, 2 and 4 are raised by 3 and kept through a restart. Claiming rows 0, 1,
        // 2, 4 and 5, with row 3 claimed earlier, lets RefreshTask through.
        foreach (var id in new[] { 0, 1, 2, 4 }) Game.Data.UpdateDailyMission(id, 3);
        Game.Start(keepSave: true);
        Game.Tap("OnDailyMission");
        foreach (var i in new[] { 0, 1, 2, 4, 5 }) Host.Click("OBJ_DAILY_TASK_PANEL/dailyTaskList" + i + "/BTN_CLAIM");
        int zeni = Game.Data.zeni;
        // RefreshTask sets its own flag and clears both the double flag and row 3's claim, without
        // paying zeni. It cannot be tapped a second time.
        Game.Tap("RefreshTask");
        Assert.True(Game.Save.refreshDailyTaskReward);
        Assert.False(Game.Save.doubleDailyTaskReward);
        Assert.False(Game.Data.GetDailyMission(3).isClaimed);
        Assert.Equal(zeni, Game.Data.zeni);
        Assert.Throws<InvalidOperationException>(() => Game.Tap("RefreshTask"));
    }

    [Fact]
    public void VideosAreRefusedFromTheTwentiethView()
    {
        Game.Start();
        // With 20 videos already viewed, the double reward is refused with a message and its flag
        // stays off.
        Game.Save.rewardVideoView = 20;
        Game.Tap("OnDailyMission");
        Game.Tap("DoubleReward");
        Assert.False(Game.Save.doubleDailyTaskReward);
        Assert.Contains("Ads not available!", Game.Screen);
    }

    [Fact]
    public void SettingsFlipAndPersistAndCreditsGoBack()
    {
        Game.Start();
        Game.Tap("OnSetting");
        // Each tap flips one setting. The values survive a restart from the same prefs file, and
        // one more sound tap turns sound back on.
        Game.Tap("OnSoundChange");
        Game.Tap("OnMusicChange");
        Game.Tap("OnVibrateChange");
        Assert.Contains("LBL_SOUND: OFF", Game.Screen);
        Assert.Contains("LBL_VIBRATE: OFF", Game.Screen);
        Game.Tap("OnCredit");
        Assert.Equal(ViewIndex.CreditView, Host.CurrentView().viewID);
        Game.Tap("OnClose");
        Assert.Equal(ViewIndex.SettingView, Host.CurrentView().viewID);

        Game.Start(keepSave: true);
        Game.Tap("OnSetting");
        Assert.Contains("LBL_SOUND: OFF", Game.Screen);
        Assert.Contains("LBL_MUSIC: OFF", Game.Screen);
        Assert.False(Game.Data.isVibrateOn);
        Game.Tap("OnSoundChange");
        Assert.True(Game.Data.isSoundOn);
        Game.Tap("OnClose");
        Assert.Equal(ViewIndex.MenuView, Host.CurrentView().viewID);
    }

    /// <summary>A gift-code server on this machine: the code is the path, the reward its JSON.</summary>
    static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
    /// <summary>
    /// Serve sets this up; the gift-code test stops it mid-test to make requests fail and closes it
    /// in its finally block.
    /// </summary>
    static HttpListener server;

    static void Serve()
    {
        server = new HttpListener();
        server.Prefixes.Add(Environment.GetEnvironmentVariable("GIFTCODE_URL"));
        server.Start();
        // Answers each request on a pool thread while the listener runs. The path without its
        // slashes is looked up as the code: a known code returns its JSON with the default status
        // 200, and anything else returns 404 with an HTML body.
        Task.Run(async () =>
        {
            while (server.IsListening)
            {
                var context = await server.GetContextAsync();
                if (!codes.TryGetValue(context.Request.Url.AbsolutePath.Trim('/'), out var body)) context.Response.StatusCode = 404;
                var bytes = System.Text.Encoding.UTF8.GetBytes(body ?? "<html>Not found</html>");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
    }

    static string UseCode(string code)
    {
        // Types the code, uses it and returns the text of the first dialog's message. It closes
        // the dialog with OnBack so the next code starts from the gift-code screen.
        Host.Type("GiftCodeField", code);
        Game.Tap("OnUse");
        var msg = Host.Dialogs()[0].GetComponent<MessageDialog>().msg.text;
        Game.Tap("OnBack");
        return msg;
    }

    [Fact]
    public void GiftCodesFromTheServerGrantOnceAndEachRefusalHasItsMessage()
    {
        // Binding port 0 makes the system pick a free port, which is then released for
        // HttpListener. GIFTCODE_URL is set before Game.Start.
        var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        port.Start();
        Environment.SetEnvironmentVariable("GIFTCODE_URL", "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/");
        port.Stop();
        Game.Start();
        Serve();
        try
        {
            Game.Tap("OnSetting");
            Game.Tap("OnGiftCode");
            // The user ID shown is the first 6 characters of the device identifier. GIFT0003 is
            // bound to this ID and GIFT0002 to a different one.
            var id = SystemInfo.deviceUniqueIdentifier.Substring(0, 6);
            Assert.Contains("User ID: " + id, Game.Screen);
            codes["GIFT0001"] = "{\"Diamond\":50,\"Fighter\":[\"KNIGHT\"]}";
            codes["GIFT0002"] = "{\"UDID\":\"zzzzzz\",\"Diamond\":50}";
            codes["GIFT0003"] = "{\"UDID\":\"" + id + "\",\"Diamond\":7}";

            // Worked diamonds: 0 + 50 from GIFT0001, then + 7 from GIFT0003, gives 57. Each
            // refused code leaves the count unchanged.
            Assert.Equal("Receive gift success!!", UseCode("GIFT0001"));
            Assert.Equal(50, Game.Data.diamond);
            Assert.True(Game.Data.IsUnlockCharacter("KNIGHT"));
            Assert.Equal("Giftcode error: UsedGiftCode!!", UseCode("GIFT0001"));
            Assert.Equal("Giftcode error: Invalid_GiftCode!!", UseCode("GIFT1"));
            Assert.Equal("Giftcode error: Invalid_GiftCode!!", UseCode("GIFT0009"));
            Assert.Equal("Giftcode error: WrongUDID!!", UseCode("GIFT0002"));
            Assert.Equal("Receive gift success!!", UseCode("GIFT0003"));
            Assert.Equal(57, Game.Data.diamond);

            // Used codes are remembered across a restart. With the server stopped, a request fails
            // with InternalError and pays nothing.
            Game.Start(keepSave: true);
            Game.Tap("OnSetting");
            Game.Tap("OnGiftCode");
            Assert.Equal("Giftcode error: UsedGiftCode!!", UseCode("GIFT0003"));
            server.Stop();
            Assert.Equal("Giftcode error: InternalError!!", UseCode("GIFT0004"));
            Assert.Equal(57, Game.Data.diamond);
        }
        finally
        {
            server.Close();
        }
    }

    [Fact]
    public void NoelGiftWaitsItsCooldownThenClaimUnlocksTheGiftFighter()
    {
        Game.Start();
        Game.Tap("OnNoelGift");
        // Claiming during the cooldown throws and unlocks nothing. The cooldown text reads 2 after
        // 1.2 seconds.
        Assert.Throws<InvalidOperationException>(() => Game.Tap("OnClaim"));
        Assert.False(Game.Data.IsUnlockCharacter(NoelGiftManager.sNoelGiftFighter));
        Host.Wait(1.2f);
        Assert.Contains("CooldownText: Cooldown: 2", Game.Screen);
        Game.Tap("OnOK");

        // Moving ClaimedDay one day back in the noel_gift prefs entry ends the cooldown on the
        // next start; the date is written in DateTime's default string form. Once the gift is
        // claimed, the Noel gift button can no longer be tapped.
        EditSave(p => p["noel_gift"] = "{\"ClaimedDay\":\"" + DateTime.UtcNow.AddDays(-1) + "\"}");
        Game.Start(keepSave: true);
        Game.Tap("OnNoelGift");
        Game.Tap("OnClaim");
        Assert.True(Game.Data.IsUnlockCharacter(NoelGiftManager.sNoelGiftFighter));
        Assert.Throws<InvalidOperationException>(() => Game.Tap("OnNoelGift"));
    }

    [Fact]
    public void HowToPlayShowsTheTutorialAndGoesBack()
    {
        Game.Start();
        Game.Tap("OnHowToPlay");
        Assert.Equal(ViewIndex.TutorialView, Host.CurrentView().viewID);
        Game.Tap("OnClose");
        Assert.Equal(ViewIndex.MenuView, Host.CurrentView().viewID);
        // Closing the tutorial also leaves the loading view hidden.
        Assert.False(SingletonMono<GlobalGUI>.I.loadUIView.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Game.Start();
        // Escape shows a single dialog. Cancel closes it without quitting, and Escape followed by
        // OK sets Engine.quitRequested.
        Host.Hold(0, KeyCode.Escape);
        Host.Wait(0.5f);
        Assert.Single(Host.Dialogs());
        Game.Tap("OnCancel");
        Assert.Empty(Host.Dialogs());
        Assert.False(Engine.quitRequested);
        Host.Hold(0, KeyCode.Escape);
        Game.Tap("OnOK");
        Assert.True(Engine.quitRequested);
    }

    /// <summary>
    /// Audio sources hold the menu sounds first and the music after them, so MAIN's source index is
    /// the number of MenuSoundIndex names plus MAIN. For example, with 5 menu sounds and MAIN at 0,
    /// that is source 5.
    /// </summary>
    static AudioSource Source(int index) => SingletonMono<AudioManager>.I.GetComponents<AudioSource>()[index];

    [Fact]
    public void MenuSoundsAndMusicFollowTheSettings()
    {
        Game.Start();
        int music = Enum.GetNames(typeof(MenuSoundIndex)).Length + (int)MusicIndex.MAIN;
        Assert.True(Source(music).isPlaying);
        Game.Tap("OnSetting");
        // Opening settings plays the click. With music and sound switched off, closing plays no
        // back sound and the main music has stopped.
        Assert.True(Source((int)MenuSoundIndex.CLICK).isPlaying);
        Game.Tap("OnMusicChange");
        Game.Tap("OnSoundChange");
        Host.Wait(1f);
        Game.Tap("OnClose");
        Assert.False(Source((int)MenuSoundIndex.BACK).isPlaying);
        Assert.False(Source(music).isPlaying);
    }
}
