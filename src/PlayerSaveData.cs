/*
 * Holds a player's saved progress, including currencies, unlocked fighters, ad-watch counters,
 * daily tasks, purchases, boosts and timestamps. InitData resets it to a new-player state and then
 * grants the starter fighters named in the fighter config.
 */
using System;
using System.Collections.Generic;

public class PlayerSaveData
{
	/// <summary>
	/// The playedDay property reads and writes this field directly, with no checks.
	/// </summary>
	public int playedDay_;

	public int zeni { get; set; }

	public int diamond { get; set; }

	public int codeVersion { get; set; }

	public int playedDay
	{
		get
		{
			return playedDay_;
		}
		set
		{
			playedDay_ = value;
		}
	}

	public int ratingCounter { get; set; }

	public List<string> unlockCharacter { get; set; }

	public bool refreshDailyTaskReward { get; set; }

	public int dailyDiamondRemain { get; set; }

	public bool doubleDailyTaskReward { get; set; }

	public int rewardVideoView { get; set; }

	public int boostHp { get; set; }

	public bool buffgold { get; set; }

	public int blueVegetaAdsWatched { get; set; }

	public int totalAdsWatched { get; set; }

	public int futureAdsWatched { get; set; }

	public Dictionary<int, DailyTaskData> dailyTask { get; set; }

	public DateTime lastFreeCasino { get; set; }

	public int friezaAdsWatched { get; set; }

	public Dictionary<string, int> iapPurchased { get; set; }

	public GameDifficult gameDifficult { get; set; }

	public int boostPower { get; set; }

	public int boostKi { get; set; }

	public bool isUnlockAds { get; set; }

	public DateTime lastLogin { get; set; }

	public int lastHeroChoose { get; set; }

	public int frieza3AdsWatched { get; set; }

	public DateTime starterPackTime { get; set; }

	public int dayLogin { get; set; }

	public void UnlockNewCharacter(string name)
	{
		// Requires unlockCharacter to be non-null, as set by InitData, and does not filter out
		// duplicate names.
		this.unlockCharacter.Add(name);
	}

	public void InitData()
	{
		this.zeni = 0;
		this.diamond = 0;
		this.dayLogin = 0;
		this.rewardVideoView = 0;
		this.lastHeroChoose = 0;
		this.lastFreeCasino = DateTime.Now.AddYears(-1);
		this.starterPackTime = DateTime.Now;
		playedDay = 0;
		// Replaces any earlier unlocks, so a reset starts from an empty list before the starter
		// loop below runs.
		this.unlockCharacter = new List<string>();
		foreach (ConfigFighterRecord configFighterRecord in ConfigDataManager.configFighter.records)
		{
			// Null records are skipped, and a fighter must both be FREE and have an unlock price
			// of zero to count as a starter.
			if (configFighterRecord != null && configFighterRecord.price_type == CurrencyType.FREE && configFighterRecord.unlock_price == 0)
			{
				// Starters are added to DataManager's saveData, so the list created above
				// only receives them when this object is that instance.
				SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(configFighterRecord.name);
			}
		}
	}
}
