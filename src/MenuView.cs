/*
 * Drives the main menu screen: on setup it loads save data, decides which badges, countdown labels
 * and purchase buttons to show, and may queue a delayed promotion dialog; afterwards button
 * handlers play a click and either open dialogs or switch views behind the loading overlay. Two
 * countdowns are coroutines: one counts to local midnight for the daily login reward, the other
 * counts down a 15-minute free casino cooldown. Each compares the current time with timestamps in
 * DataManager.I.saveData every second and replaces its label once the wait is over. Refresh and
 * Update then keep the pack buttons and the seasonal gift button in step with purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AFramework;
using Random = UnityEngine.Random;

public partial class MenuView : View
{
	public DailyTaskPanel OBJ_DAILY_TASK_PANEL;
	public GameObject OBJ_DAILY_TASK_NOTE;
	public Text LBL_DAILY_LOGIN_TIME;
	public GameObject OBJ_DAILY_LOGIN_NOTE;
	public Text LBL_CASINO_TIME;
	public GameObject OBJ_CASINO_NOTE;
	public Button BTN_STARTER_PACK;
	public Button BTN_PACK_1;
	public Button BTN_PACK_2;
	public Button BTN_PACK_3;
	public Button BTN_PACK_4;
	public Button BTN_PACK_50;
	public Button BTN_PACK_ALL;
	public Button NOEL_GIFT;
    
	private bool isToggleDailyMissionPanel;
	private static bool loadStarterPack = true;
	private int setupCount;
	/// <summary>
	/// Candidate product ids for the promotion roll in Setup, scanned in this order; a candidate
	/// counts only while it has no entry in iapPurchased.
	/// </summary>
	private static string[] promoIAP = new string[]
	{
		"com.dragon.starterpack",
		"com.dragon.fighter_pack.1",
		"com.dragon.fighter_pack.2",
		"com.dragon.fighter_pack.3",
		"com.dragon.fighter_pack.50",
		"com.dragon.fighter_pack.all"
	};

    public void OnNoelGift()
    {
        DialogManager.Show(DialogIndex.NoelGiftDialog);
    }

	public override bool PreWalkIn()
	{
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.MENU);
		return base.PreWalkIn();
	}

	public override void Setup(ViewParams viewParams)
	{
        // Both managers register before SaveGameManager loads, and NoelGiftManager.Init runs after
        // the load, so the gift button state below is taken from loaded data.
        SingletonMono<GiftCodeManager>.I.RegisterSaveData();
        Singleton<NoelGiftManager>.I.RegisterSaveData();
        SaveGameManager.I.Load(true, true);
         
        Singleton<NoelGiftManager>.I.Init();
        NOEL_GIFT.gameObject.SetActive(!Singleton<NoelGiftManager>.I.IsClaimedGift());
        // The new-day check runs before the daily task badge is computed from the task panel.
        SingletonMono<DataManager>.I.CheckResetNewDay();
		LoadCasinoCountdownTime();
		LoadStarterPackTime();
		OBJ_DAILY_TASK_NOTE.SetActive(OBJ_DAILY_TASK_PANEL.CheckDailyTask());
		isToggleDailyMissionPanel = false;

        // setupCount belongs to this instance and starts at 0, so the promotion block runs on the
        // 1st, 3rd, 5th setup and so on.
        if (setupCount % 2 == 0)
        {
            List<string> iapInfoPackages = new List<string>();

            for (int i = 0; i < promoIAP.Length; i++)
            {
                // Once the all-fighters pack has any iapPurchased entry, no id qualifies and no
                // promotion is scheduled.
                if (!SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey(promoIAP[i]) && !SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.fighter_pack.all"))
                {
                    iapInfoPackages.Add(promoIAP[i]);
                }
            }

            if (iapInfoPackages.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so three candidates give
                // an index from 0 to 2.
                string promo = iapInfoPackages[Random.Range(0, iapInfoPackages.Count)];
                StartCoroutine(LoadStarterPack("111"));
            }
        }

        setupCount++;
        loadStarterPack = false;
        Refresh();
	}

    IEnumerator LoadStarterPack(string promoPack)
    {
        // Waits one second before any dialog opens.
        yield return new WaitForSeconds(1f);

        // An id that matches no case shows nothing and the coroutine simply ends.
        if (promoPack != null)
        {
            switch (promoPack)
            {
                case "com.dragon.starterpack":
                    DialogManager.Show(DialogIndex.BuyStarterPackDialog, new BuyStarterPackDialogParams());
                    break;
                case "com.dragon.fighter_pack.1":
                    DialogManager.Show(DialogIndex.BuyFighterPack1Dialog, new DialogParams());
                    break;
                case "com.dragon.fighter_pack.2":
                    DialogManager.Show(DialogIndex.BuyFighterPack2Dialog, new DialogParams());
                    break;
                case "com.dragon.fighter_pack.3":
                    DialogManager.Show(DialogIndex.BuyFighterPack3Dialog, new DialogParams());
                    break;
                case "com.dragon.fighter_pack.4":
                    DialogManager.Show(DialogIndex.BuyFighterPack4Dialog, new DialogParams());
                    break;
                case "com.dragon.fighter_pack.50":
                    DialogManager.Show(DialogIndex.BuyFighterPack50Dialog, new DialogParams());
                    break;
                case "com.dragon.fighter_pack.all":
                    DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, new DialogParams());
                    break;
            }
        }
    }

    IEnumerator LoadStarterPackDialog()
    {
        yield return new WaitForSeconds(1f);
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, new BuyStarterPackDialogParams());
    }
 
    IEnumerator LoadBuyComboPacks()
    {
        yield return new WaitForSeconds(1f);
        DialogManager.Show(DialogIndex.BuyComboPack1Dialog);
    }

    IEnumerator LoadBuyComboPack2()
    {
        yield return new WaitForSeconds(1f);
        DialogManager.Show(DialogIndex.BuyComboPack2Dialog);
    }

    public override void Refresh()
	{
		base.Refresh();

        // The starter pack button is hidden once its purchase count is above zero or 86400 seconds
        // have passed since starterPackTime, e.g. 25 hours after it was set.
        if ((SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0)
            || (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 24 * 3600)
        {
            BTN_STARTER_PACK.gameObject.SetActive(false);
		}

        // The true argument also finds CheckIAP components on inactive children.
        foreach (CheckIAP checkIAP in GetComponentsInChildren<CheckIAP>(true))
        {
            checkIAP.enabled = true;
        }
		NOEL_GIFT.gameObject.SetActive(!Singleton<NoelGiftManager>.I.IsClaimedGift());
	}

	public override void WalkedIn()
	{
		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
		// Ends the loading overlay that the navigation handlers start, with an empty completion
		// callback.
		GlobalGUI.I.loadUIView.EndLoadView(delegate
		{
		});
	}

	public override void WalkedOut()
	{
		SingletonMono<AudioManager>.I.StopMusic();
		// The countdown is stopped by name, which works only because LoadDailyLoginTime starts it
		// by the same string.
		StopCoroutine("DailyLoginCountdown");
	}

    public void OnShop()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The view switch runs in the overlay's callback, so the menu is replaced only once the
        // loading view has started; the other navigation handlers follow the same pattern.
        GlobalGUI.I.loadUIView.StartoadView(delegate
        {
            ViewManager.SwitchView(ViewIndex.ShopView);
        });
    }

	public void OnStartGame()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		GlobalGUI.I.loadUIView.StartoadView(delegate
		{
			ViewManager.SwitchView(ViewIndex.SelectModeView);
		});
	}

	public void OnHowToPlay()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		GlobalGUI.I.loadUIView.StartoadView(delegate
		{
			ViewManager.SwitchView(ViewIndex.TutorialView);
		});
	}

	public void OnSetting()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		GlobalGUI.I.loadUIView.StartoadView(delegate
		{
			ViewManager.SwitchView(ViewIndex.SettingView);
		});
	}

	public void OnCasino()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		GlobalGUI.I.loadUIView.StartoadView(delegate
		{
			ViewManager.SwitchView(ViewIndex.CasinoView);
		});
	}

	public void OnStarterPack()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Show(DialogIndex.BuyStarterPackDialog, new BuyStarterPackDialogParams());
	}

	public void OnFighterPack(int index)
	{
		// Index 6 opens the seasonal pack dialog instead of a fighter pack.
		if (index == 6)
		{
			DialogManager.Show(DialogIndex.NoelPackDialog);
			return;
		}

		// Any other index opens the DialogIndex member that many places after
		// BuyFighterPack1Dialog, so index 2 gives the value two above it; this depends on how
		// DialogIndex is ordered.
		DialogManager.Show(DialogIndex.BuyFighterPack1Dialog + index);
	}

	public void OnDailyMission()
	{
		// The flag records whether the panel is open, so repeated clicks alternate Open and Close
		// with different sounds.
		isToggleDailyMissionPanel = !isToggleDailyMissionPanel;

		if (isToggleDailyMissionPanel)
		{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
			OBJ_DAILY_TASK_PANEL.Open();
		}
		else
		{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
			OBJ_DAILY_TASK_PANEL.Close();
		}
        
		// The badge is hidden on both opening and closing.
		OBJ_DAILY_TASK_NOTE.SetActive(false);
	}

    private void LoadDailyLoginTime()
    {
        // dayLogin holds the claim's day number (days since DateTime.MinValue).
        if (DateTimeHelper.GetTimeNow().Subtract(DateTime.MinValue).Days != SingletonMono<DataManager>.I.saveData.dayLogin)
        {
            OBJ_DAILY_LOGIN_NOTE.SetActive(true);
            LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
        }
        else
        {
            // Started by name so WalkedOut can stop it.
            StartCoroutine("DailyLoginCountdown");
        }
    }

    IEnumerator DailyLoginCountdown()
    {
        OBJ_DAILY_LOGIN_NOTE.SetActive(false);

        while (true)
        {
            LBL_DAILY_LOGIN_TIME.text = SecondToString(SecondUntilMindnightAway());
            yield return new WaitForSeconds(1);

            // Checked after the one-second wait, so the label switches to the claimable text at
            // most a second after the day number changes.
            if (DateTimeHelper.GetTimeNow().Subtract(DateTime.MinValue).Days != SingletonMono<DataManager>.I.saveData.dayLogin)
            {
                // The label changes one frame later.
                yield return null;
                OBJ_DAILY_LOGIN_NOTE.SetActive(true);
                LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
                yield break;
            }
        }
    }

	#region Ads

	public void OnDailyLoginReward()
	{
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Days since DateTime.MinValue forms a whole-day number that changes at local midnight.
        int dayNow = DateTimeHelper.GetTimeNow().Subtract(DateTime.MinValue).Days;
		if (dayNow != SingletonMono<DataManager>.I.saveData.dayLogin)
		{
            // The reward is granted only when today's number differs from the stored one, so a
            // second click on the same day only refreshes the label.
            SingletonMono<DataManager>.I.UpdateLoginReward(dayNow);
			DialogManager.Show(DialogIndex.DailyLoginDialog);
		}

		// Runs after the claim, so the label shows the claimable text or the countdown to midnight
		// depending on the stored day.
		LoadDailyLoginTime();
	}

    private int SecondUntilMindnightAway()
    {
        DateTime dateTimeNow = DateTimeHelper.GetTimeNow();
        // Uses 23:59:59.999 of the same day; at 22:00:00 the difference is 7199.999 seconds,
        // truncated to 7199.
        DateTime dateTimeMindnight = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 23, 59, 59, 999);
        TimeSpan last = dateTimeMindnight - dateTimeNow;
        return (int)last.TotalSeconds;
    }

	private string SecondToString(int seconds)
	{
        int second = seconds % 60;
        int minute = (seconds / 60) % 60;
        // Hours are not wrapped at 24, so 3725 seconds gives 01:02:05 and 90000 gives 25:00:00.
        int hour = (seconds / 3600);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DialogManager.Show(DialogIndex.ExitGameDialog);
		}

		// Runs every frame: opens the exit dialog when Escape is pressed, and hides all six
		// fighter pack buttons and the starter pack button, so anything that shows them elsewhere
		// is undone on the next frame.
		BTN_PACK_1.gameObject.SetActive(false);
		BTN_PACK_2.gameObject.SetActive(false);
		BTN_PACK_3.gameObject.SetActive(false);
		BTN_PACK_4.gameObject.SetActive(false);
		BTN_PACK_50.gameObject.SetActive(false);
		BTN_PACK_ALL.gameObject.SetActive(false);
		BTN_STARTER_PACK.gameObject.SetActive(false);
	}

    public void OnAdsAchievement()
	{
        DialogManager.Show(DialogIndex.AchievementDialog);
	}

    private void LoadCasinoCountdownTime()
    {
        // The free casino spin is available 900 seconds after lastFreeCasino.
        if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >= 15 * 60)
        {
            OBJ_CASINO_NOTE.SetActive(true);
            LBL_CASINO_TIME.text = "免费转盘";
        }
        else
        {
            StartCoroutine("CasinoCountdown");
        }
    }

	IEnumerator CasinoCountdown()
	{
		OBJ_CASINO_NOTE.SetActive(false);
		// Starts at zero so the first pass skips the exit check and computes a real value.
		double second = 0;

		while (true)
		{
			// The exit check looks at the value from the previous pass, so the label is swapped on
			// the pass after the time runs out, one frame after that pass resumes.
			if (second < 0)
			{
				yield return null;
				OBJ_CASINO_NOTE.SetActive(true);
				LBL_CASINO_TIME.text = "免费转盘";

				yield break;
			}

            // Remaining cooldown in seconds; with lastFreeCasino 10 minutes ago this is 300, shown
            // as 00:05:00.
            second = 15 * 60 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
			LBL_CASINO_TIME.text = SecondToString((int)second);
			yield return new WaitForSeconds(1);
		}
	}

    private void LoadStarterPackTime()
    {
        // Uses the same purchased-or-expired test as Refresh, and only hides the button.
        if ((SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0)
        || (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 24 * 3600)
        {
			BTN_STARTER_PACK.gameObject.SetActive(false);
        }
    }

    IEnumerator StarterPackCountdown()
    {
        double second = 0;

        while (true)
        {
            if (second < 0)
            {
                yield return null;
                yield break;
            }

            // Remaining part of the 24-hour starter pack window; the loop ends one frame after
            // this turns negative, and it changes no label.
            second = 1 * 24 * 3600 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            yield return new WaitForSeconds(1);
        }
    }

	public void ShowOfferWall()
    {
    }

	public void ShowFreeDiamondOffer()
	{
		if (SingletonMono<AdsManager>.I.IsOfferWallAvaiable())
		{
			// The callback receives the diamond amount, shows it in a message, then adds it and
			// saves the game data.
			SingletonMono<AdsManager>.I.ShowOfferWall(delegate (int diamond)
			{
				MessageDialogParams rewardParams = new MessageDialogParams();
				rewardParams.msg = string.Format("You get {0} diamond from free diamond!!", diamond);
				DialogManager.Show(DialogIndex.MessageDialog, rewardParams);
				SingletonMono<DataManager>.I.AddDiamond(diamond);
				SingletonMono<DataManager>.I.SaveGameData();
			});
		}
		else
		{
			// If the offer wall is not available, only a message is shown.
			MessageDialogParams messageParams = new MessageDialogParams();
			messageParams.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, messageParams);
		}
	}

    #endregion
}
