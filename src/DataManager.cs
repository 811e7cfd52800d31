/*
 * Keeps the player's persistent progress in one GameSaveData object, stored as JSON under a single
 * PlayerPrefs key, while sound, music and vibration flags are stored as separate PlayerPrefs ints.
 * Init must run first: it loads saveData, or creates fresh data and sets firstLaunch when nothing
 * usable is stored, and every other member reads saveData directly. Most mutators change saveData
 * and then call SaveGameData at once, so the stored JSON follows each change. CheckResetNewDay
 * ties the daily cycle together by clearing daily tasks through ResetDailyTask, granting a daily
 * diamond bonus and counting played days.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Newtonsoft.Json;


public class DataManager : SingletonMono<DataManager>
{
    /// <summary>
    /// Set only when no stored save was found, so it stays false for returning players.
    /// </summary>
    public bool firstLaunch;
    public GameSaveData saveData;

	// Use this for initialization
	public void Init (Action _callback)
    {
        LoadGameData();
        if (_callback != null)
        {
            _callback();
        }
        
    }

    public bool isVibrateOn
    {
        // A missing key defaults to 1, so vibration counts as on until it is turned off.
        get { return PlayerPrefs.GetInt("VibrateOn", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("VibrateOn", value ? 1 : 0);
        }
    }

    public bool isSoundOn
    {
        get { return PlayerPrefs.GetInt("SoundOn", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);
        }
    }

    public bool IsUnlockCharacter(string name)
    {
        return saveData.unlockCharacter.Contains(name);
    }

    private void LoadGameData()
    {
        // Stored text of 10 characters or fewer is treated the same as no save and leads to
        // brand-new data.
        var json = PlayerPrefs.GetString("SAVE_GAME_DATA", string.Empty);
        if (!string.IsNullOrEmpty(json) && json.Length > 10)
        {
            saveData = JsonConvert.DeserializeObject<GameSaveData>(json, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            });
            // A zero total is rebuilt from the two per-character counters, e.g. 3 and 4 give 7.
            if (saveData.totalAdsWatched == 0)
            {
                //back up for ads lost
                saveData.totalAdsWatched = saveData.friezaAdsWatched + saveData.futureAdsWatched;
            }
        }
        else
        {
            saveData = new GameSaveData();
            saveData.InitData();
            firstLaunch = true;
        }
    }

    public void CheckResetNewDay()
    {
        // Only the date part is compared, so any login on an earlier calendar day triggers one
        // reset, whatever the hour.
        if (saveData.lastLogin.Date != System.DateTime.Today)
        {
            ResetDailyTask(true);
            // Each new day uses up one bonus day: a remaining count of 3 pays 25 diamonds and
            // leaves 2, and at 0 nothing is paid.
            if (saveData.dailyDiamondRemain > 0)
            {
                saveData.dailyDiamondRemain--;
                saveData.diamond += 25;
                var diaParam = new MessageDialogParams();
                diaParam.msg = string.Format("You earned 25 diamond! Bonus remmains {0} days!",
                    saveData.dailyDiamondRemain);
                DialogManager.Show(DialogIndex.MessageDialog, diaParam);
            }
            saveData.playedDay++;
            SaveGameData();
        }
    }

    public void SaveGameData()
    {
        var json = JsonConvert.SerializeObject(saveData);
        // Output of 10 characters or fewer is not written, matching the length check in
        // LoadGameData.
        if (!string.IsNullOrEmpty(json) && json.Length > 10)
        {
            PlayerPrefs.SetString("SAVE_GAME_DATA", json);
            PlayerPrefs.Save();
        }
    }

    public int zeni => saveData.zeni;

    public int diamond => saveData.diamond;

    /// <summary>
    /// No balance check is made here, so callers decide whether the amount can be spent.
    /// </summary>
    public void SpendZeni(int zeni)
    {
        saveData.zeni -= zeni;
        SaveGameData();
    }

    public void AddZeni(int zeni)
    {
        saveData.zeni += zeni;
        SaveGameData();
    }
    public void SpendDiamond(int diamond)
    {
        saveData.diamond -= diamond;
        SaveGameData();
    }

    public void AddDiamond(int diamond)
    {
        saveData.diamond += diamond;
        SaveGameData();
    }

    public bool isMusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("MusicOn", value ? 1 : 0);
        }
    }

    public void UnlockAds()
    {
        saveData.isUnlockAds = true;
        SaveGameData();
    }

    public void LockAds()
    {
        saveData.isUnlockAds = false;
        SaveGameData();
    }

    /// <summary>
    /// Marks a task as claimed, creating its entry with a zero count if it is not tracked yet.
    /// </summary>
    public void ClaimedDailyMission(int taskID)
    {
        if (saveData.dailyTask.ContainsKey(taskID))
        {
            saveData.dailyTask[taskID].isClaimed = true;
        }
        else
        {
            var data = new DailyTaskData();
            data.isClaimed = true;
            saveData.dailyTask.Add(taskID, data);
        }
        SaveGameData();
    }

    /// <summary>
    /// A missing task gets a new default entry that stays in the dictionary but is saved only by a
    /// later save call.
    /// </summary>
    public DailyTaskData GetDailyMission(int taskID)
    {
        if (!saveData.dailyTask.ContainsKey(taskID))
        {
            var data = new DailyTaskData();
            saveData.dailyTask.Add(taskID, data);
        }
        return saveData.dailyTask[taskID];
    }

    /// <summary>
    /// Adds to the running count, so calls with 2 and then 3 leave the task at 5.
    /// </summary>
    public void UpdateDailyMission(int taskID, int num)
    {
        if (saveData.dailyTask.ContainsKey(taskID))
        {
            saveData.dailyTask[taskID].number += num;
        }
        else
        {
            var data = new DailyTaskData();
            data.number = num;
            saveData.dailyTask.Add(taskID, data);
        }
        SaveGameData();
    }

    /// <summary>
    /// The refresh-reward flag is cleared only on a new day, while the double-reward flag, the
    /// video-view count and all tasks are cleared on every call.
    /// </summary>
    public void ResetDailyTask(bool newday)
    {
        if (newday)
        {
            saveData.refreshDailyTaskReward = false;
        }
        saveData.doubleDailyTaskReward = false;
        saveData.rewardVideoView = 0;
        saveData.dailyTask = new Dictionary<int, DailyTaskData>();
        saveData.lastLogin = DateTimeHelper.GetTimeNow();        
        
    }

    /// <summary>
    /// Only DIAMOND and ZENIE prices are deducted; any other currency type unlocks the character
    /// without charging.
    /// </summary>
    public void UnlockNewCharacter(CurrencyType type, int price, string name)
    {
        if (type == CurrencyType.DIAMOND)
        {
            saveData.diamond -= price;
        }
        else if (type == CurrencyType.ZENIE)
        {
            saveData.zeni -= price;
        }
        saveData.UnlockNewCharacter(name);
        SaveGameData();
    }

    /// <summary>
    /// Each view counts toward all ad-priced fighters at once: with 3 views, a fighter priced at 3
    /// unlocks and one priced at 5 stays locked.
    /// </summary>
    public void ViewRewaredAds()
    {
        saveData.rewardVideoView++;
        saveData.totalAdsWatched++;
        var unlockSucceed = false;
        foreach (var item in ConfigDataManager.configFighter.records)
        {
            if (item.price_type == CurrencyType.ADS && !IsUnlockCharacter(item.name) && item.unlock_price <= saveData.totalAdsWatched)
            {
                saveData.UnlockNewCharacter(item.name);
                // The dialog is shown once per view, even when several fighters unlock together.
                if (!unlockSucceed)
                {
                    var diaParam = new MessageDialogParams();
                    diaParam.msg = "You have unlocked a new warrior through view Ads!!";
                    DialogManager.Show(DialogIndex.MessageDialog, diaParam);
                }
                unlockSucceed = true;
            }
        }
    }

    public bool hasFirstPurchaseBonus
    {
        get
        {
            var dictioIapPurchased = saveData.iapPurchased;
            // With no purchase record at all, the bonus is still available.
            if (dictioIapPurchased == null) return true;
            for (int i = 0; i < ShopManager.AGamePack.Length; i++)
            {
                // The bonus ends as soon as any pack listed in AGamePack has a purchase count
                // above zero.
                if (dictioIapPurchased.ContainsKey(ShopManager.AGamePack[i]))
                {
                    if (dictioIapPurchased[ShopManager.AGamePack[i]] > 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    public void UpdateLoginReward(int day)
    {
        saveData.dayLogin = day;
        SaveGameData();
    }
}
