/*
 * Builds and maintains the character shop: one ShopItem per fighter config record with a non-zero
 * unlock_price, each set up for its currency type, and routes purchases through OnUnlockCharacter
 * into DataManager. InitItems creates the items once and caches them in allItems. Refresh later
 * walks the same records in the same order to update lock state and ad counts. Currency labels are
 * re-read from DataManager on Setup and after each unlock. Navigation away goes through the global
 * load view, so the view switch runs in that view's callback rather than at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopView : View
{
	public Text zenie;
	public Text diamond;
	public Transform itemListRoot;
	public GameObject shopItem;

	/// <summary>
	/// Shop items in config-record order, skipping records whose unlock_price is 0; null until
	/// InitItems first runs, and reused across later Setup calls.
	/// </summary>
	private List<ShopItem> allItems;

	/// <summary>
	/// Button handler that plays the choose sound and opens the IAP shop once the loading view has
	/// started.
	/// </summary>
	public void OnIAP()
	{
		Debug.LogError("调用了 .ShopView.OnIAP() ");
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
		SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate()
		{
			ViewManager.SwitchView(ViewIndex.IAPShopView);
		});
	}

	public override void Setup(ViewParams viewParams)
	{
		Debug.LogError("调用了 .ShopView.Setup() ");
		// Currency labels are set here and again after each successful unlock in
		// OnUnlockCharacter.
		zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
		diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
		InitItems();
	}

	public override void WalkedIn()
	{
		Debug.LogError("调用了 .ShopView.WalkedIn() ");
		SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
		SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
	}

	public override void Refresh()
	{
		Debug.LogError("调用了 .ShopView.Refresh() ");
		// Nothing to update until InitItems has built the items.
		if (allItems == null)
		{
			return;
		}
		List<ConfigFighterRecord> records = ConfigDataManager.configFighter.records;
		// Position in allItems, advanced only for records with a non-zero unlock_price, the same
		// filter InitItems uses, so the Nth such record maps to allItems[N].
		int itemIndex = 0;
		for (int j = 0; j < records.Count; j++)
		{
			if (records[j].unlock_price != 0)
			{
				if (SingletonMono<DataManager>.I.IsUnlockCharacter(records[j].name))
				{
					allItems[itemIndex].SetUnlocked(true);
				}
				else if (records[j].price_type == CurrencyType.ADS)
				{
					// ADS items always get 0 for the ads-watched count here.
					allItems[itemIndex].SetPrice(records[j].price_type, Mathf.Abs(records[j].unlock_price), 0);
				}
				else if (records[j].price_type == CurrencyType.DIRECT_ADS)
				{
					// Picks the per-fighter saved ad counter by record name; any name other than
					// the four listed leaves the count at 0.
					int adsWatched = 0;
					string name = records[j].name;
					if (name != null)
					{
						if (!(name == "FRIEZA"))
						{
							if (!(name == "FUTURE 17"))
							{
								if (!(name == "FRIEZA GOLD"))
								{
									if (name == "BLUE VEGETA")
									{
										adsWatched = SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched;
									}
								}
								else
								{
									adsWatched = SingletonMono<DataManager>.I.saveData.frieza3AdsWatched;
								}
							}
							else
							{
								adsWatched = SingletonMono<DataManager>.I.saveData.futureAdsWatched;
							}
						}
						else
						{
							adsWatched = SingletonMono<DataManager>.I.saveData.friezaAdsWatched;
						}
					}
					allItems[itemIndex].SetPrice(records[j].price_type, Mathf.Abs(records[j].unlock_price), adsWatched);
				}
				itemIndex++;
			}
		}
	}

	public override void WalkedOut()
	{
		Debug.LogError("调用了 .ShopView.WalkedOut() ");
		SingletonMono<AudioManager>.I.StopMusic();
	}

	/// <summary>
	/// index is a position in the config records, not in allItems. ZENIE and DIAMOND need a balance
	/// at least the absolute price; ADS and DIRECT_ADS are accepted without a balance check because
	/// callers compare the ad count first. Any other currency type gets the not-enough-resources
	/// message.
	/// </summary>
	private void OnUnlockCharacter(int index)
	{
		Debug.LogError("调用了 .ShopView.OnUnlockCharacter() ");
		ConfigFighterRecord cfighter = ConfigDataManager.configFighter.records[index];
		if ((cfighter.price_type == CurrencyType.ZENIE && SingletonMono<DataManager>.I.zeni >= Mathf.Abs(cfighter.unlock_price)) || (cfighter.price_type == CurrencyType.DIAMOND && SingletonMono<DataManager>.I.diamond >= Mathf.Abs(cfighter.unlock_price)) || cfighter.price_type == CurrencyType.ADS || cfighter.price_type == CurrencyType.DIRECT_ADS)
		{
			SingletonMono<DataManager>.I.UnlockNewCharacter(cfighter.price_type, Mathf.Abs(cfighter.unlock_price), cfighter.name);
			zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
			diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
			// Finds the shop item by its stored fighterIndex, since allItems positions skip
			// zero-price records and so differ from config indices.
			for (int i = 0; i < allItems.Count; i++)
			{
				if (allItems[i].fighterIndex == index)
				{
					allItems[i].SetUnlocked(true);
				}
			}
			DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams
			{
				msg = "You have unlocked a new warrior!!"
			});
			return;
		}
		DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams
		{
			msg = "You don't have enough resources to unlock!!"
		});
	}

	/// <summary>
	/// Plays the back sound and returns to the menu view after the loading view starts.
	/// </summary>
	public void OnBack()
	{
		Debug.LogError("调用了 .ShopView.OnBack() ");
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
		SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate()
		{
			ViewManager.BackEmptyWithView(ViewIndex.MenuView, null, null);
		});
	}

	private void InitItems()
	{
		// Items are built only once per view instance; later calls fall through to Refresh for
		// state updates.
		if (allItems != null)
		{
			return;
		}
		allItems = new List<ShopItem>();
		List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
		int count = fighterDataList.Count;
		for (int i = 0; i < count; i++)
		{
			if (fighterDataList[i].unlock_price != 0)
			{
				// Copied into a per-iteration local so the button closures below capture this
				// record's index rather than the shared loop variable i.
				int fighterIndex = i;
				GameObject itemObject = UnityEngine.Object.Instantiate<GameObject>(shopItem);
				itemObject.transform.SetParent(itemListRoot);
				itemObject.transform.localScale = Vector3.one;
				ShopItem component = itemObject.GetComponent<ShopItem>();
				component.IMG_FIGHTER.Skeleton.SetSkin(fighterDataList[i].skin_name);
				component.IMG_FIGHTER.Skeleton.SetSlotsToSetupPose();
				// Random.Range with integers excludes the upper bound, so this picks idle_1_1,
				// idle_2_1 or idle_3_1.
				component.IMG_FIGHTER.AnimationState.SetAnimation(0, string.Format("idle_{0}_1", UnityEngine.Random.Range(1, 4)), true);
				component.fighterIndex = fighterIndex;
				if (SingletonMono<DataManager>.I.IsUnlockCharacter(fighterDataList[i].name))
				{
					component.SetUnlocked(true);
				}
				else if (fighterDataList[i].price_type == CurrencyType.NOEL_GIFT)
				{
					// NOEL_GIFT items show only the store button, relabelled and with an empty
					// click handler.
					component.BTN_UNLOCK.gameObject.SetActive(false);
					component.OBJ_UNLOCKED.SetActive(false);
					component.OBJ_GOTOSTORE.SetActive(true);
					component.OBJ_GOTOSTORE.GetComponent<Button>().onClick.RemoveAllListeners();
					component.OBJ_GOTOSTORE.GetComponent<Button>().onClick.AddListener(delegate()
					{
					});
					component.OBJ_GOTOSTORE.GetComponentInChildren<Text>().text = "NOEL GIFT";
				}
				else if (fighterDataList[i].unlock_price < 0)
				{
					// Any other negative price turns the item into a link to the IAP shop; this
					// branch comes before the currency checks, so a negative price takes
					// precedence over the ADS types.
					component.BTN_UNLOCK.gameObject.SetActive(false);
					component.OBJ_UNLOCKED.SetActive(false);
					component.OBJ_GOTOSTORE.SetActive(true);
					component.OBJ_GOTOSTORE.GetComponent<Button>().onClick.RemoveAllListeners();
					component.OBJ_GOTOSTORE.GetComponent<Button>().onClick.AddListener(delegate()
					{
						SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
						SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate()
						{
							ViewManager.SwitchView(ViewIndex.IAPShopView);
						});
					});
					if (fighterDataList[i].unlock_price == -1 && fighterDataList[i].price_type == CurrencyType.ZENIE)
					{
						// A ZENIE item priced -1 stays visible only within 86400 seconds (one day)
						// of saveData.starterPackTime.
						component.gameObject.SetActive((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds < 86400.0);
					}
				}
				else if (fighterDataList[i].price_type == CurrencyType.ADS)
				{
					component.BTN_UNLOCK.gameObject.SetActive(true);
					component.BTN_UNLOCK.image.color = Color.red;
					component.OBJ_UNLOCKED.SetActive(false);
					component.OBJ_GOTOSTORE.SetActive(false);
					// The total ad count is read once at build time; the unlock check below uses
					// this snapshot, not a live value.
					int totalAdsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
					int price = Mathf.Abs(fighterDataList[i].unlock_price);
					component.BTN_UNLOCK.onClick.RemoveAllListeners();
					component.BTN_UNLOCK.onClick.AddListener(delegate()
					{
						DialogManager.Show(DialogIndex.AchievementDialog);
					});
					component.SetPrice(fighterDataList[i].price_type, price, 0);
					// Example: price 5 and totalAdsWatched 5 unlocks the fighter while the shop is
					// being built.
					if (totalAdsWatched >= price)
					{
						OnUnlockCharacter(fighterIndex);
					}
				}
				else if (fighterDataList[i].price_type == CurrencyType.DIRECT_ADS)
				{
					component.BTN_UNLOCK.gameObject.SetActive(true);
					component.BTN_UNLOCK.image.color = Color.blue;
					component.OBJ_UNLOCKED.SetActive(false);
					component.OBJ_GOTOSTORE.SetActive(false);
					string fighterName = fighterDataList[i].name;
					int price = Mathf.Abs(fighterDataList[i].unlock_price);
					component.BTN_UNLOCK.onClick.RemoveAllListeners();
					// Each rewarded video adds one to this fighter's own saved counter and unlocks
					// once it reaches the price, then records the ad, saves and refreshes the
					// labels.
					component.BTN_UNLOCK.onClick.AddListener(delegate()
					{
						if (SingletonMono<AdsManager>.I.IsVideoAvaiable())
						{
							SingletonMono<AdsManager>.I.ShowVideo(delegate(AdsManager.AdsVideoEndError error)
							{
								// Uses fighterName and price captured from this loop pass, so each
								// button updates only its own fighter's counter.
								if (fighterName != null)
								{
									if (!(fighterName == "FRIEZA"))
									{
										if (!(fighterName == "FUTURE 17"))
										{
											if (!(fighterName == "FRIEZA GOLD"))
											{
												if (fighterName == "BLUE VEGETA")
												{
													SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched++;
													if (SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched >= price)
													{
														OnUnlockCharacter(fighterIndex);
													}
												}
											}
											else
											{
												SingletonMono<DataManager>.I.saveData.frieza3AdsWatched++;
												if (SingletonMono<DataManager>.I.saveData.frieza3AdsWatched >= price)
												{
													OnUnlockCharacter(fighterIndex);
												}
											}
										}
										else
										{
											SingletonMono<DataManager>.I.saveData.futureAdsWatched++;
											if (SingletonMono<DataManager>.I.saveData.futureAdsWatched >= price)
											{
												OnUnlockCharacter(fighterIndex);
											}
										}
									}
									else
									{
										SingletonMono<DataManager>.I.saveData.friezaAdsWatched++;
										if (SingletonMono<DataManager>.I.saveData.friezaAdsWatched >= price)
										{
											OnUnlockCharacter(fighterIndex);
										}
									}
								}
								SingletonMono<DataManager>.I.ViewRewaredAds();
								SingletonMono<DataManager>.I.SaveGameData();
								Refresh();
							});
						}
						else
						{
							DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams
							{
								msg = "Ads not available! Please come back later!"
							});
						}
					});
					// Same name-to-counter lookup as in Refresh, giving the progress shown on the
					// price label.
					int adsWatched = 0;
					if (fighterName != null)
					{
						if (!(fighterName == "FRIEZA"))
						{
							if (!(fighterName == "FUTURE 17"))
							{
								if (!(fighterName == "FRIEZA GOLD"))
								{
									if (fighterName == "BLUE VEGETA")
									{
										adsWatched = SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched;
									}
								}
								else
								{
									adsWatched = SingletonMono<DataManager>.I.saveData.frieza3AdsWatched;
								}
							}
							else
							{
								adsWatched = SingletonMono<DataManager>.I.saveData.futureAdsWatched;
							}
						}
						else
						{
							adsWatched = SingletonMono<DataManager>.I.saveData.friezaAdsWatched;
						}
					}
					component.SetPrice(fighterDataList[i].price_type, price, adsWatched);
					// Example: price 3 with 3 ads already watched unlocks the fighter at build
					// time without another video.
					if (adsWatched >= price)
					{
						OnUnlockCharacter(fighterIndex);
					}
				}
				else if (fighterDataList[i].price_type == CurrencyType.COMMING_SOON)
				{
					// COMMING_SOON reuses the unlocked panel to show its text, with no buy button.
					component.BTN_UNLOCK.gameObject.SetActive(false);
					component.OBJ_UNLOCKED.SetActive(true);
					component.OBJ_UNLOCKED.GetComponentInChildren<Text>().text = "COMMING SOON!";
					component.OBJ_GOTOSTORE.SetActive(false);
				}
				else
				{
					// Default case covers direct purchases such as ZENIE or DIAMOND; the click
					// asks for confirmation before OnUnlockCharacter checks the balance.
					component.BTN_UNLOCK.gameObject.SetActive(true);
					component.OBJ_UNLOCKED.SetActive(false);
					component.OBJ_GOTOSTORE.SetActive(false);
					component.BTN_UNLOCK.onClick.RemoveAllListeners();
					component.BTN_UNLOCK.onClick.AddListener(delegate()
					{
						SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
						DialogManager.Show(DialogIndex.YesNoDialog, new YesNoDialogParams
						{
							OnYesOption = delegate()
							{
								OnUnlockCharacter(fighterIndex);
							},
							msg = string.Format("Are you sure you want to buy {0}?", fighterDataList[fighterIndex].name)
						});
					});
					component.SetPrice(fighterDataList[i].price_type, Mathf.Abs(fighterDataList[i].unlock_price), 0);
				}
				// Added for every record with a non-zero price, including hidden starter-pack
				// items, so the positions match the walk in Refresh.
				allItems.Add(component);
			}
		}
	}

	public override bool PreWalkIn()
	{
		Debug.LogError("调用了 .ShopView.PreWalkIn() ");
		SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
		// Re-syncs lock states and ad counts each time the view is about to be shown; this does
		// nothing before the items exist.
		Refresh();
		return base.PreWalkIn();
	}
}
