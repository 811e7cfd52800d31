using UnityEngine;
using OnePF;

public class ShopManager : SingletonMono<ShopManager>
{
    public static readonly string[] AGamePack = new []
    {
        "com.dragon.tinydiamond",
        "com.dragon.littlediamond",
        "com.dragon.mediumdiamond",
        "com.dragon.bigdiamond",
        "com.dragon.superbigdiamond",
        "com.dragon.hugediamond",
        "com.dragon.starterpack",
        "com.dragon.goldbuff",
        AGame_ComboPack_1,
        AGame_ComboPack_2,
        AGame_PoorComboPack_1,
        AGame_PoorComboPack_2,
        AGame_FighterPack_1,
        AGame_FighterPack_2,
        AGame_FighterPack_3,
        AGame_FighterPack_4,
        AGame_FighterPack_50,
        AGame_FighterPack_All,
        AGame_NoelPack
    };  


#region Pack1
    public static readonly string[] Pack1_Fighters = new[]
    {
        "Ultra Instinct Vegeta",
        "Ultra Instinct Goku",
        "Boss8",
        "Boss7",
    };
#endregion

#region Pack2
    public static readonly string[] Pack2_Fighters = new[]
    {
        "Oozaru Cumber",
        "FU",
        "Boss4",
        "Boss5"
    };
#endregion

#region Pack3
    public static readonly string[] Pack3_Fighters = new[]
    {
        "Boss1",
        "Boss2",
        "Boss3",
        "Boss9"
    };
#endregion

#region Pack4
    public static readonly string[] Pack4_Fighters = new[]
    {
        "GOKU BLUE",
        "ULTRA JIREN",
        "NEW SAIYAN",
        "GOD BLACK GOKU",
    };
#endregion

#region Pack50
    public static readonly string[] Pack50_Fighters = new[]
    {
        "ZAMASU",
        "ANDROID 17",
        "TOPU 4",
        "TOPU 9",
        "TOPU 1",
        "HIT",
        "JIREN",
        "CHAMPA U6",
        "ZENO",
        "NEW SAIYAN",
        "ULTRA JIREN",
        "GOKU BLUE",
        "GOD BLACK GOKU",
    };
#endregion

#region PackAll
    public static readonly string[] PackAll_Fighters = new[]
    {
        "ZAMASU",
        "ANDROID 17",
        "TOPU 4",
        "TOPU 9",
        "TOPU 1",
        "HIT",
        "JIREN",
        "CHAMPA U6",
        "ZENO",
        "NEW SAIYAN",
        "ULTRA JIREN",
        "GOKU BLUE",
        "GOD BLACK GOKU",
        
        "Boss1",
        "Boss2",
        "Boss3",
        "Boss4",
        "Boss5",
        "Boss7",
        "Boss8",
        "Boss9",
        "Oozaru Cumber",
        "FU",
        "Ultra Instinct Vegeta",
        "Ultra Instinct Goku",
        "VEGETA",
        "GOKU_SSJ3",
    };
#endregion

#region Noel Pack
    public static readonly string[] PackNoel_Fighters = new[]
    {
        "Boss13",
        "Boss14",
        "Boss16",
        "Boss17",
    };
#endregion

    public const string AGame_DiamondPack_1 = "com.dragon.tinydiamond";
    public const string AGame_DiamondPack_2 = "com.dragon.littlediamond";
    public const string AGame_DiamondPack_3 = "com.dragon.mediumdiamond";
    public const string AGame_DiamondPack_4 = "com.dragon.bigdiamond";
    public const string AGame_DiamondPack_5 = "com.dragon.superbigdiamond";
    public const string AGame_DiamondPack_6 = "com.dragon.hugediamond";
    public const string AGame_StarterPack_1 = "com.dragon.starterpack";
    public const string AGame_BuffGoldPack = "com.dragon.goldbuff";
    public const string AGame_ComboPack_1 = "com.dragon.combo5.5";
    public const string AGame_ComboPack_2 = "com.dragon.combo10.7";
    public const string AGame_PoorComboPack_1 = "com.dragon.combo1.5";
    public const string AGame_PoorComboPack_2 = "com.dragon.combo1.7";
    public const string AGame_FighterPack_1 = "com.dragon.fighter_pack.1";
    public const string AGame_FighterPack_2 = "com.dragon.fighter_pack.2";
    public const string AGame_FighterPack_3 = "com.dragon.fighter_pack.3";
    public const string AGame_FighterPack_4 = "com.dragon.fighter_pack.4";
    public const string AGame_FighterPack_50 = "com.dragon.fighter_pack.50";
    public const string AGame_FighterPack_All = "com.dragon.fighter_pack.all";
    public const string AGame_NoelPack = "com.dragon.noel_fighter_pack";

#region Security
    const string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    
    bool isPurchasing = false;
    
    Inventory inventory = null;
    
    void OnEnable() {
        // Subscribe to all events at once
        OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
    }
    
    void OnBillingSupported()
    {
        OpenIAB.queryInventory(AGamePack);
    }

    void OnDisable() {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
    }

    bool VerifyDeveloperPayload(string developerPayload)
    {
        return true;
    }

    void Start() {
        DontDestroyOnLoad(this);
        
        for (int i = 0; i < AGamePack.Length; i++)
        {
            OpenIAB.mapSku(AGamePack[i], OpenIAB_Android.STORE_GOOGLE, AGamePack[i]);
        }
        var options = new Options();
        options.checkInventoryTimeoutMs = 20000;
        options.discoveryTimeoutMs = 10000;
        options.checkInventory = false;
        options.availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
        options.prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
        options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        
#if UNITY_ANDROID
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, GooglePublicKey);
#endif
        
        OpenIAB.init(options);
    }

    void HandlePendingPurchase(Purchase purchase) {
        if (!VerifyDeveloperPayload(purchase.DeveloperPayload))
        {
            return;
        }
        
        GrantPurchase(purchase);

        // In AGame payment consumables can only be consumed by the same user who purchased the product
        OpenIAB.consumeProduct(purchase);
    }

// ******************************* billingNotSupportedEvent *******************

    void OnBillingNotSupported(string error)
    {
    }
    
// ******************************* queryInventorySucceededEvent *******************

    void OnQueryInventorySucceeded(Inventory queriedInventory) {
        inventory = queriedInventory;
        for (int i = 0; i < AGamePack.Length; i++)
        {
            if (queriedInventory.HasPurchase(AGamePack[i]))
            {
                Purchase purchase = queriedInventory.GetPurchase(AGamePack[i]);
                if (purchase != null)
                {
                    GrantPurchase(purchase);
                    OpenIAB.consumeProduct(purchase);
                }
            }
        }
        
        ViewManager.RefreshView();
    }
    
// ******************************* queryInventoryFailedEvent *******************

    private void OnQueryInventoryFailed(string error)
    {
    }
	
// ******************************* purchaseSucceededEvent *******************

	public void BuyAGamePack(int packIndex)
	{
		if (isPurchasing == true)
			return;
		SingletonMono<TrackingManager>.I.TrackEvent("CLICK_IAP", "package", AGamePack[packIndex]);
		isPurchasing = true;
		OpenIAB.purchaseProduct(AGamePack[packIndex], string.Empty);
    }
    void OnPurchaseSucceeded(Purchase purchase) {
        if (!VerifyDeveloperPayload(purchase.DeveloperPayload))
        {
            return;
        }

        GrantPurchase(purchase);

        OpenIAB.consumeProduct(purchase);
    }

    void OnPurchaseFailed(int errorCode, string error)
    {
        isPurchasing = false;
    }

    void GrantPurchase(Purchase purchase)
    {
        for (var i = 0; i < AGamePack.Length; ++i)
        {
            if (purchase.Sku == AGamePack[i])
            {
                var iapPurchasedDict = SingletonMono<DataManager>.I.saveData.iapPurchased;
                if (!iapPurchasedDict.ContainsKey(AGamePack[i]))
                {
                    iapPurchasedDict[AGamePack[i]] = 0;
                }
                SingletonMono<DataManager>.I.saveData.isUnlockAds = true;
                
                switch (purchase.Sku)
                {
                    case AGame_DiamondPack_1:
                    case AGame_DiamondPack_2:
                    case AGame_DiamondPack_3:
                    case AGame_DiamondPack_4:
                    case AGame_DiamondPack_5:
                    case AGame_DiamondPack_6:
                    {
                        int[] diamonds = new[] {100, 150, 400, 1000, 3000, 7000};
                        var combo = diamonds[i];
                        if(SingletonMono<DataManager>.I.hasFirstPurchaseBonus)
                        {
                            combo += combo / 2;
                        }
                        SingletonMono<DataManager>.I.saveData.diamond += combo;
                        var d = new BuyDiamondDialogParams();
                        d.diamond = combo;
                        DialogManager.Show(DialogIndex.BuyDiamondDialog, d);
                    }
                        break;

                    case AGame_StarterPack_1:
                    {
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("VEGETA"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("VEGETA");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU_SSJ3"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU_SSJ3");
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Starter Pack 1 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;

                    case AGame_BuffGoldPack:
                    {
                        SingletonMono<DataManager>.I.saveData.buffgold = true;
                        var d = new MessageDialogParams();
                        d.msg = "Buff Win Gold purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;

                    case AGame_PoorComboPack_1://1.5
                    {
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ULTRA JIREN"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ULTRA JIREN");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU BLUE"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU BLUE");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOD BLACK GOKU"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOD BLACK GOKU");
                        }
                        var d = new MessageDialogParams();
                        d.msg = "Combo Pack 1 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;
                    
                    case AGame_ComboPack_1://5.5
                    {
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ULTRA JIREN"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ULTRA JIREN");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU BLUE"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU BLUE");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOD BLACK GOKU"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOD BLACK GOKU");
                        }
                        var d = new MessageDialogParams();
                        d.msg = "Combo Pack 1 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;

                    case AGame_PoorComboPack_2://1.7
                    {
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("NEW SAIYAN"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("NEW SAIYAN");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ZENO"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ZENO");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("CHAMPA U6"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("CHAMPA U6");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("JIREN"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("JIREN");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("HIT"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("HIT");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("TOPU 1"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("TOPU 1");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("BLUE VEGETA"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("BLUE VEGETA");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FRIEZA GOLD"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FRIEZA GOLD");
                            }

                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FUTURE 17"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FUTURE 17");
                            }

                            var d = new MessageDialogParams();
                            d.msg = "Combo Pack 2 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, d);
                        }
                        break;
                    }
                    
                    case AGame_ComboPack_2://10.7
                    {
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("NEW SAIYAN"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("NEW SAIYAN");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ZENO"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ZENO");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("CHAMPA U6"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("CHAMPA U6");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("JIREN"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("JIREN");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("HIT"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("HIT");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("TOPU 1"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("TOPU 1");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("BLUE VEGETA"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("BLUE VEGETA");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FRIEZA GOLD"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FRIEZA GOLD");
                        }
                        
                        if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FUTURE 17"))
                        {
                            SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FUTURE 17");
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Combo Pack 2 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;
                    
                    case AGame_FighterPack_1:
                    {
                        for (int j = 0; j < Pack1_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack1_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack1_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Fighter Pack 1 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;
                    
                    case AGame_FighterPack_2:
                    {
                        for (int j = 0; j < Pack2_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack2_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack2_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Fighter Pack 2 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;
                    
                    case AGame_FighterPack_3:
                    {
                        for (int j = 0; j < Pack3_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack3_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack3_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Fighter Pack 3 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;
                    
                    case AGame_FighterPack_4:
                    {
                        for (int j = 0; j < Pack4_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack4_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack4_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Fighter Pack 4 purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;
                    
                    case AGame_FighterPack_50:
                    {
                        for (int j = 0; j < Pack50_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack50_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack50_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Special Fighter Pack purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;

                    case AGame_FighterPack_All:
                    {
                        for (int j = 0; j < PackAll_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(PackAll_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(PackAll_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "All Fighter Pack purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;

                    case AGame_NoelPack:
                    {
                        for (int j = 0; j < PackNoel_Fighters.Length; j++)
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(PackNoel_Fighters[j]))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(PackNoel_Fighters[j]);
                            }
                        }
                        
                        var d = new MessageDialogParams();
                        d.msg = "Noel Pack purchase success";
                        DialogManager.Show(DialogIndex.MessageDialog, d);
                    }
                        break;

                    default:
                        break;
                }

                SingletonMono<TrackingManager>.I.TrackEvent("BUY_IAP", "package", AGamePack[i]);
                SingletonMono<TrackingManager>.I.TrackEvent("BUY_IAP_DAY", "day", SingletonMono<DataManager>.I.saveData.playedDay.ToString());
                iapPurchasedDict[AGamePack[i]] += 1;  
                SingletonMono<DataManager>.I.SaveGameData();

                break;
            }
        }
        
        
        
        isPurchasing = false;
        ViewManager.RefreshView();
    }

// ******************************* consumePurchaseFailedEvent *******************

    void OnConsumePurchaseFailed(string error)
    {
        isPurchasing = false;
    }

// ******************************* transactionRestoredEvent *******************
    
    void OnTransactionRestored(string sku)
    {
    }
    
// ******************************* restoreSucceededEvent *******************
    
    void OnRestoreSucceeded()
    {
    }

// ******************************* restoreFailedEvent *******************
    
    void OnRestoreFailed(string error)
    {
    }
    
    void ShowAdsRemoved()
    {
        SingletonMono<DataManager>.I.UnlockAds();
        ViewManager.RefreshView();
        var d = new MessageDialogParams();
        d.msg = "The advertisement has been removed!!";
        DialogManager.Show(DialogIndex.MessageDialog, d);
    }
    
#endregion

}
