/*
 * Runs a prize wheel: a weighted random pick chooses one of eight slots, a DOTween rotation lands
 * the wheel on that slot, and the reward dialog pays out. A spin can be paid for in one of three
 * ways: a free spin every 900 seconds (or 30 zeni during the cooldown), a diamond purchase, or a
 * rewarded video. The static reward table and fighter index are built once by InitRewards and
 * rebuilt only after the fighter prize is won. The isSpining flag is set when a spin starts and
 * cleared only in GetCasinoReward, and UpdateUI disables all three buttons while it is set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CasinoView: View {
	/// <summary>
	/// Tags which path paid for a spin; Spin picks the result the same way for each value.
	/// </summary>
	private enum SpinType {
			FreeSpin,
			DiamondSpin,
			VideoSpin,
			ZenniSpin
		}


	/// <summary>
	/// Index into ConfigDataManager.configFighter.records of the fighter offered as a prize, or -1
	/// when none is offered; static, so it survives between view instances.
	/// </summary>
	private static int _fighter = -1;

	public Sprite[] RewardImageSprites;
	public UnityEngine.UI.Text zenie;
	public UnityEngine.UI.Text diamond;

	public GameObject RotateObject;
	public UnityEngine.UI.Image[] RewardImages;
	public UnityEngine.UI.Text[] RewardTexts;


	public UnityEngine.UI.Button FreeButton;
	public UnityEngine.UI.Button BuyButton;
	public UnityEngine.UI.Button AdsButton;

	public UnityEngine.UI.Text FreeText;
	public UnityEngine.UI.Text FreeCooldownText;
	public UnityEngine.UI.Text ZeniText;

	public UnityEngine.UI.Text BuyText;
	public UnityEngine.UI.Text AdsText;

	/// <summary>
	/// Eight weighted slots, one per 45-degree sector of the wheel; the chances in each table sum
	/// to MaxChance (100000), so the pick in Spin always lands inside the array.
	/// </summary>
	private static RewardEntry[] _rewards;

	private int _buyCost = 10;

	private int MaxChance = 100000;

	/// <summary>
	/// True from the start of a spin until GetCasinoReward pays out; guards every spin entry point.
	/// </summary>
	bool isSpining;
    private void OnEnable()
    {
        InitRewards();

        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(AdsAvailableCallback);

        if (SingletonMono<DataManager>.I.saveData != null)
        {
            // 900 seconds is the free-spin cooldown; inside it, the countdown coroutine shows the
            // timer and the zeni price instead of the free label.
            if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds < 900f)
            {
                StartCoroutine(CasinoCountdown());
            }
            else
            {
                FreeText.gameObject.SetActive(true);
                FreeCooldownText.gameObject.SetActive(false);
                ZeniText.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no save data yet, the coroutine itself waits until the data arrives before it
            // reads lastFreeCasino.
            StartCoroutine(CasinoCountdown());
        }
    }

    private IEnumerator CasinoCountdown()
    {
        double countdownTime = 0;

        FreeText.gameObject.SetActive(false);
        FreeCooldownText.gameObject.SetActive(true);
        ZeniText.gameObject.SetActive(true);

        while (SingletonMono<DataManager>.I.saveData == null)
        {
            yield return new WaitUntil(() => { return SingletonMono<DataManager>.I.saveData != null; });
        }

        while (true)
        {
            // Remaining cooldown in seconds; once it drops below zero the loop exits and the free
            // label comes back.
            countdownTime = 900 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;

            if (countdownTime < 0)
            {
                break;
            }

            FreeCooldownText.text = string.Format("Free on {0}", GetTimeFormat((int)countdownTime));
            yield return new WaitForSeconds(1);
        }

        FreeText.gameObject.SetActive(true);
        FreeCooldownText.gameObject.SetActive(false);
        ZeniText.gameObject.SetActive(false);
        UpdateUI();
    }

    private void OnDisable()
    {
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(AdsAvailableCallback);
    }

    /// <summary>
    /// Splits a second count into hours, minutes and seconds, e.g. 754 becomes 00:12:34; hours are
    /// not wrapped, so 90000 gives 25:00:00.
    /// </summary>
    string GetTimeFormat(int seconds)
    {
        int iSeconds = seconds % 60;
        int iMinutes = seconds / 60 % 60;
        int iHours = seconds / 3600;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", iHours, iMinutes, iSeconds);
    }
    void UpdateUI()
    {
        zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
        diamond.text = SingletonMono<DataManager>.I.diamond.ToString();

        BuyButton.interactable = !isSpining;
        AdsButton.interactable = !isSpining;
        FreeButton.interactable = !isSpining;

        // A null material shows the normal button; the grayscale material marks that no video is
        // ready.
        AdsButton.image.material = SingletonMono<AdsManager>.I.IsVideoAvaiable()? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }

    void AdsAvailableCallback(bool isAvaiable)
    {
        UpdateUI();
    }


    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public void OnBack()
    {
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
		SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate () {
			ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
		});
	}

	/// <summary>
	/// Runs only when no table exists yet. It walks fighters from the last record to the first and
	/// offers the first one that has a positive unlock price, is not unlocked, and is not priced in
	/// diamonds.
	/// </summary>
	private void InitRewards()
    {
		if (_rewards != null || ConfigDataManager.configFighter == null)
			return;

		var  characters = ConfigDataManager.configFighter.records;
		int totalCharacters = characters.Count;

		for (int i = totalCharacters - 1; i >= 0; i--)
        {
			if (characters[i].unlock_price <= 0 || SingletonMono<DataManager>.I.IsUnlockCharacter(characters[i].name) || characters[i].price_type == CurrencyType.DIAMOND)
				continue;

			_fighter = i;
			// The fighter takes slot 0 with a 100 in 100000 (0.1%) chance.
			_rewards = new RewardEntry[]{
					new RewardEntry(CasinoRewardType.FIGHTER, 1, 100),
					new RewardEntry(CasinoRewardType.ZENIE, 30, 7800),
					new RewardEntry(CasinoRewardType.DIAMOND, 25, 3000),
					new RewardEntry(CasinoRewardType.ZENIE, 20, 15000),
					new RewardEntry(CasinoRewardType.DIAMOND, 50, 1200),
					new RewardEntry(CasinoRewardType.ZENIE, 10, 61200),
					new RewardEntry(CasinoRewardType.DIAMOND, 5, 10000),
					new RewardEntry(CasinoRewardType.ZENIE, 100, 1700),
				};
			break;
		}

		if (_rewards == null) {
			// Fallback table used when no fighter qualifies; its weights still total 100000.
			_rewards = new RewardEntry[]{
					new RewardEntry(CasinoRewardType.DIAMOND, 5, 10000),
					new RewardEntry(CasinoRewardType.ZENIE, 10, 50000),
					new RewardEntry(CasinoRewardType.DIAMOND, 100, 100),
					new RewardEntry(CasinoRewardType.ZENIE, 20, 26200),
					new RewardEntry(CasinoRewardType.DIAMOND, 50, 1200),
					new RewardEntry(CasinoRewardType.ZENIE, 30, 7800),
					new RewardEntry(CasinoRewardType.DIAMOND, 25, 3000),
					new RewardEntry(CasinoRewardType.ZENIE, 100, 1700),
				};
		}
	}

	public override void Setup(ViewParams viewParams)
    {
		// RewardImages and RewardTexts are indexed by slot, so each needs at least _rewards.Length
		// entries; RewardImageSprites is indexed by the numeric CasinoRewardType value.
		for (int i = 0; i < _rewards.Length; i++)
        {
			if (_rewards[i].type == CasinoRewardType.FIGHTER)
            {
				RewardImages[i].sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", ConfigDataManager.configFighter.records[_fighter].image));
				RewardTexts[i].text = string.Empty;
			}
			else
            {
				RewardImages[i].sprite = RewardImageSprites[(int)_rewards[i].type];
				RewardTexts[i].text = _rewards[i].amount.ToString();
			}
			RewardImages[i].preserveAspect = _rewards[i].type == CasinoRewardType.DIAMOND;
		}

		BuyText.text = "x" + _buyCost;
		UpdateUI();
	}

	public void FreeSpin()
    {
		if (isSpining)
			return;

		// Inside the cooldown, a spin costs 30 zeni instead; with fewer zeni the call returns
		// without spinning or showing a message.
		if (900 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds > 0)
        {
			if (SingletonMono<DataManager>.I.zeni >= 30)
            {
				SingletonMono<DataManager>.I.SpendZeni(30);
				isSpining = true;
				Spin(SpinType.ZenniSpin);
				UpdateUI();
				SingletonMono<DataManager>.I.SaveGameData();
			}
			return;
		}
		isSpining = true;
		Spin(SpinType.FreeSpin);
		UpdateUI();
		// The cooldown restarts only for a genuinely free spin, before the countdown coroutine
		// reads lastFreeCasino.
		SingletonMono<DataManager>.I.saveData.lastFreeCasino = DateTimeHelper.GetTimeNow();
		StartCoroutine(CasinoCountdown());
		SingletonMono<DataManager>.I.SaveGameData();
	}

	public void BuySpin()
    {
		if (isSpining)
			return;

		// The diamond price comes from _buyCost (10), the same value shown on BuyText.
		if (SingletonMono<DataManager>.I.diamond < _buyCost)
        {
			var dialogParams = new MessageDialogParams();
			dialogParams.msg = "You don't have enough resources to spin!!";
			DialogManager.Show(DialogIndex.MessageDialog, dialogParams);

			return;
		}
		isSpining = true;
		SingletonMono<DataManager>.I.SpendDiamond(_buyCost);
		Spin(SpinType.DiamondSpin);
		UpdateUI();
	}

	public void AdsSpin()
    {
		if (isSpining)
			return;

		// Ads are refused when no video is ready or when saveData.rewardVideoView has reached 20.
		if (!SingletonMono<AdsManager>.I.IsVideoAvaiable() || SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
        {
			var dialogParams = new MessageDialogParams();
			dialogParams.msg = "Ads not available! Please come back later!";
			DialogManager.Show(DialogIndex.MessageDialog, dialogParams);

			return;
		}

		var optionParams = new MessageWithOptionDialogParams();
		optionParams.option = "观看";
		optionParams.defaultOption = "返回";
		optionParams.OnBackButton = delegate()
        {

        };
		optionParams.OnOptionButton = delegate()
        {
			// The spin starts in the video callback whatever error value it receives, and that
			// callback also counts the view.
			isSpining = true;
			SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError error) {
				SingletonMono<DataManager>.I.ViewRewaredAds();
				Spin(SpinType.VideoSpin);
				UpdateUI();
			});
		};

		optionParams.msg = "观看广告视频免费获得旋转次数!!";
		DialogManager.Show(DialogIndex.MessageWithOptionDialog, optionParams);
	}

	void Spin(SpinType type)
    {
		int rewardId = 0;
		// Weighted pick: subtract each slot's chance until the roll falls below one. For example,
		// on the fighter table a roll of 8000 passes slot 0 (100) and becomes 7900, passes slot 1
		// (7800) and becomes 100, then stops at slot 2 (25 diamonds).
		int chance = Random.Range(0, MaxChance);
		for (rewardId = 0; rewardId < _rewards.Length; rewardId++)
        {
			if (chance < _rewards[rewardId].chance)
            {
				break;
			}
			chance -= _rewards[rewardId].chance;
		}

		// Each slot is 45 degrees. The target z angle is rewardId*45 minus a jitter of -10..9
		// degrees minus 12..17 full turns; for example, slot 2 with jitter 3 and 12 turns gives
		// -(-90+3+4320) = -4233.
		float angleIndex = -rewardId * 45;
		float angleRandom = Random.Range(-10, 10);
		int rotateAmount = Random.Range(12, 18);

		float angleTotal = -(angleIndex + angleRandom + 360 * rotateAmount);

		float timeSpin = 5.5f;
		Quaternion curAngle = RotateObject.transform.rotation;
		// One of seven ease-out curves is picked at random, so the wheel slows down differently on
		// each spin.
		Ease[] easeArray = new Ease[] { Ease.OutSine, Ease.OutQuad, Ease.OutCubic, Ease.OutQuart, Ease.OutQuint, Ease.OutExpo, Ease.OutCirc };
		DOTween.To(() => RotateObject.transform.rotation, x => RotateObject.transform.rotation = x, new Vector3(curAngle.x, curAngle.y, angleTotal), timeSpin)
			.SetEase(easeArray[Random.Range(0, easeArray.Length)])
			.OnComplete(() => StartCoroutine(ShowReward(_rewards[rewardId].type, _rewards[rewardId].amount)));
		// Counts toward the daily spin mission as soon as the spin starts, whichever path paid for
		// it.
		SingletonMono<DataManager>.I.UpdateDailyMission((int)DailyMissionType.SPIN_CASINO, 1);
	}

	public void GetCasinoReward(CasinoRewardType type, int amount)
    {
		var dialogParams = new MessageDialogParams();
		if (type == CasinoRewardType.ZENIE)
        {
			SingletonMono<DataManager>.I.AddZeni(amount);
			dialogParams.msg = string.Format("祝贺你！获得了 {0} 龙珠!!", amount);
		}
		else if (type == CasinoRewardType.DIAMOND)
        {
			SingletonMono<DataManager>.I.AddDiamond(amount);
			dialogParams.msg = string.Format("祝贺你！获得了 {0} 钻石!!", amount);
		}
		else if (type == CasinoRewardType.FIGHTER)
        {
			// The fighter is unlocked at zero cost, and its name is read before _fighter is reset
			// to -1.
			SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ZENIE, 0, ConfigDataManager.configFighter.records[_fighter].name);
			dialogParams.msg = string.Format("恭喜你！解锁了 {0}!!", ConfigDataManager.configFighter.records[_fighter].name);
			_fighter = -1;
			// Clearing the static table lets InitRewards choose the next eligible fighter or fall
			// back to the fighter-free table; Setup then redraws the wheel.
			_rewards = null;
			InitRewards();
			Setup(null);
		}

		DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
		// The flag is cleared only here, so every spin path must end in this call.
		isSpining = false;
		UpdateUI();

	}

    IEnumerator ShowReward(CasinoRewardType type, int amount)
    {
        // A half-second pause after the wheel stops before the reward dialog appears.
        yield return new WaitForSeconds(0.5f);

        // Doubling is offered only for zeni and diamond prizes, and only while an ad is ready and
        // the 20-view limit is not reached.
        if (type != CasinoRewardType.FIGHTER && SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 && SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            var dialogParams = new MessageWithOptionDialogParams();
            dialogParams.option = "Watch";
            dialogParams.defaultOption = "Claim";
            dialogParams.OnBackButton = delegate ()
            {
                GetCasinoReward(type, amount);
            };
            dialogParams.OnOptionButton = delegate ()
            {
                SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError error) {
                    int multi = 1;
                    // The reward doubles only when the video reports no error; otherwise the base
                    // amount is paid, but the view is still counted.
                    if (error == AdsManager.AdsVideoEndError.None)
                    {
                        multi = 2;
                    }

                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    GetCasinoReward(type, amount * multi);
                });
            };

            dialogParams.msg = string.Format("Watch ads to x2 your reward ({0} {1})!!", amount * 2, type == CasinoRewardType.ZENIE ? "Zeni" : "Diamond");
            DialogManager.Show(DialogIndex.MessageWithOptionDialog, dialogParams);
        }
        else
        {
            GetCasinoReward(type, amount);
        }
    }

	/// <summary>
	/// One wheel slot: the prize type, the amount paid out, and the weight out of MaxChance.
	/// </summary>
	private class RewardEntry {
		public CasinoRewardType type;
		public int amount;
		public int chance;

		public RewardEntry(CasinoRewardType _type, int _amount, int _chance)
        {
			type = _type;
			amount = _amount;
			chance = _chance;
		}
	}

}
