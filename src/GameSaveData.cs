/*
 * Holds a player's currencies, unlocked fighter names, ad-watch counters, boosts, daily tasks,
 * purchase counts and timestamps as wrapper properties over private fields. Newtonsoft.Json
 * attributes give three of those properties short JSON keys. The constructor fills defaults and
 * empty dictionaries but leaves the unlock list null. InitData resets a new game and fills that
 * list from the fighter config, and UnlockNewCharacter then appends to it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSaveData
{
    /// <summary>
    /// The JSON key for this value is "cv" rather than the property name; properties without the
    /// attribute keep their own names as keys.
    /// </summary>
    [JsonProperty(PropertyName = "cv")]
    public int codeVersion
    {
        get { return codeVersion_; }
        set { codeVersion_ = value; }
    }

    /// <summary>
    /// Null after construction; InitData or deserialization must set it before UnlockNewCharacter
    /// appends to it.
    /// </summary>
    public List<string> unlockCharacter
    {
        get { return unlockCharacter_; }
        set { unlockCharacter_ = value; }
    }

    public bool isUnlockAds
    {
        get { return isUnlockAds_; }
        set { isUnlockAds_ = value; }
    }

    public int zeni
    {
        get { return zeni_; }
        set { zeni_ = value; }
    }

    public int diamond
    {
        get { return diamond_; }
        set { diamond_ = value; }
    }

    public bool buffgold
    {
        get { return buffgold_; }
        set { buffgold_ = value; }
    }

    public int dayLogin
    {
        get { return dayLogin_; }
        set { dayLogin_ = value; }
    }

    public DateTime lastFreeCasino
    {
        get { return lastFreeCasino_; }
        set { lastFreeCasino_ = value; }
    }

    public int playedDay
    {
        get { return playedDay_; }
        set { playedDay_ = value; }
    }

    public int ratingCounter
    {
        get { return ratingCounter_; }
        set { ratingCounter_ = value; }
    }

    public int rewardVideoView
    {
        get { return rewardVideoView_; }
        set { rewardVideoView_ = value; }
    }

    public bool doubleDailyTaskReward
    {
        get { return doubleDailyTaskReward_; }
        set { doubleDailyTaskReward_ = value; }
    }

    public bool refreshDailyTaskReward
    {
        get { return refreshDailyTaskReward_; }
        set { refreshDailyTaskReward_ = value; }
    }

    public int dailyDiamondRemain
    {
        get { return dailyDiamondRemain_; }
        set { dailyDiamondRemain_ = value; }
    }

    public int friezaAdsWatched
    {
        get { return friezaAdsWatched_; }
        set { friezaAdsWatched_ = value; }
    }

    public int futureAdsWatched
    {
        get { return futureAdsWatched_; }
        set { futureAdsWatched_ = value; }
    }

    public int frieza3AdsWatched
    {
        get { return frieza3AdsWatched_; }
        set { frieza3AdsWatched_ = value; }
    }

    public int blueVegetaAdsWatched
    {
        get { return blueVegetaAdsWatched_; }
        set { blueVegetaAdsWatched_ = value; }
    }

    public int totalAdsWatched
    {
        get { return totalAdsWatched_; }
        set { totalAdsWatched_ = value; }
    }

    public int boostPower
    {
        get { return boostPower_; }
        set { boostPower_ = value; }
    }

    public int boostHp
    {
        get { return boostHp_; }
        set { boostHp_ = value; }
    }

    public int boostKi
    {
        get { return boostKi_; }
        set { boostKi_ = value; }
    }

    /// <summary>
    /// Stored under JSON key "dt"; the constructor starts it empty, and InitData does not clear it.
    /// </summary>
    [JsonProperty(PropertyName = "dt")]
    public Dictionary<int,DailyTaskData> dailyTask
    {
        get { return dailyTask_; }
        set { dailyTask_ = value; }
    }

    /// <summary>
    /// Holds an int per string key under JSON key "iap"; it starts empty and InitData leaves it
    /// untouched.
    /// </summary>
    [JsonProperty(PropertyName = "iap")]
    public Dictionary<string, int> iapPurchased
    {
        get { return iapPurchased_; }
        set { iapPurchased_ = value; }
    }

    public GameDifficult gameDifficult
    {
        get { return gameDifficult_; }
        set { gameDifficult_ = value;}
    }

    public int lastHeroChoose
    {
        get { return lastHeroChoose_; }
        set { lastHeroChoose_ = value; }
    }

    public DateTime lastLogin
    {
        get { return lastLogin_; }
        set { lastLogin_ = value; }
    }

    public DateTime starterPackTime
    {
        get { return starterPackTime_; }
        set { starterPackTime_ = value; }
    }

    private int codeVersion_;
    private List<string> unlockCharacter_;
    private bool isUnlockAds_;
    private int zeni_;
    private int diamond_;
    private bool buffgold_;
    private int dayLogin_;
    private DateTime lastFreeCasino_;
    public int playedDay_;
    private int ratingCounter_;
    private int rewardVideoView_;
    private bool doubleDailyTaskReward_;
    private bool refreshDailyTaskReward_;
    private int dailyDiamondRemain_;
    private int friezaAdsWatched_;
    private int futureAdsWatched_;
    private int frieza3AdsWatched_;
    private int blueVegetaAdsWatched_;
    private int totalAdsWatched_;
    private int boostPower_;
    private int boostHp_;
    private int boostKi_;
    private Dictionary<int,DailyTaskData> dailyTask_;
    private Dictionary<string, int> iapPurchased_;
    private GameDifficult gameDifficult_;
    private int lastHeroChoose_;
    private DateTime lastLogin_;
    private DateTime starterPackTime_;

    /// <summary>
    /// Sets zeroed counters, easy difficulty and empty task and purchase maps. Newtonsoft.Json runs
    /// this constructor before assigning properties, so JSON that lacks those fields keeps these
    /// values.
    /// </summary>
    public GameSaveData()
    {
        dayLogin_ = 0;
        zeni_ = 0;
        rewardVideoView_ = 0;
        // Places the last free casino time one year before now, so it lies well before the current
        // time.
        lastFreeCasino_ = DateTime.Now.AddYears(-1);
        gameDifficult_ = GameDifficult.EASY;
        dailyTask_ = new Dictionary<int, DailyTaskData>();
        iapPurchased_ = new Dictionary<string, int>();
        // A fresh DateTime field holds DateTime.MinValue, year 1, so this check always passes here
        // and the starter pack time becomes the current local time.
        if(starterPackTime_.Year < 2000)
        {
            starterPackTime_ = DateTime.Now;
        }
    }

    /// <summary>
    /// Resets currencies, counters, the last chosen hero and the timestamps for a new game, then
    /// rebuilds the unlocked list. Other members, such as daily tasks, purchases, boosts, ad
    /// counters and difficulty, keep their current values.
    /// </summary>
    public void InitData()
    {
        dayLogin_ = 0;
        zeni_ = 0;
        diamond_ = 0;
        rewardVideoView_ = 0;
        lastHeroChoose_ = 0;
        lastFreeCasino_ = DateTime.Now.AddYears(-1);
        starterPackTime_ = DateTime.Now;
        playedDay_ = 0;
        // A new list replaces any earlier unlocks, so calling InitData twice does not duplicate
        // entries.
        unlockCharacter_ = new List<string>();
        List<ConfigFighterRecord> record = ConfigDataManager.configFighter.records;
        for (int i = 0; i < record.Count; i++)
        {
            // Only fighters whose price type is FREE and whose unlock price is zero start
            // unlocked; a FREE fighter priced 5 stays locked.
            if(record[i].price_type == CurrencyType.FREE && record[i].unlock_price == 0)
            {
                // Reads the name through the config again; it is the same records list held in
                // record.
                unlockCharacter_.Add(ConfigDataManager.configFighter.records[i].name);
            }
        }
    }

    /// <summary>
    /// Appends without checking for an existing entry, so the same name can be stored twice; the
    /// list must already have been set by InitData or loading.
    /// </summary>
    public void UnlockNewCharacter(string name)
    {
        unlockCharacter_.Add(name);
    }
}
