/*
 * Shop screen that shows zeni and diamond balances, trades diamonds for zeni, and passes
 * real-money pack purchases to ShopManager. Setup and WalkedIn both call Refresh. Refresh hides
 * the starter pack once it is bought or a day has passed since its start time, hides every
 * first-purchase badge and re-enables the CheckIAP components among its children. Entering the
 * shop starts the arcade music and shows the shop 2D UI, and leaving it stops the music.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPShopView : View
{
    public GameObject OBJ_STARTER_PACK = null;

    public Text LBL_ZENIE = null;
    public Text LBL_DIAMOND = null;

    public GameObject[] OBJ_FIRSTPURCHASE = null;

    public void OnBuyZeni0()
    {
        BuyZeni(40, 100);
    }

    public override void Setup(ViewParams viewParams)
    {
        Refresh();
    }

    /// <summary>
    /// Spends price diamonds for zeniReward zeni, e.g. 40 for 100; with fewer diamonds than the
    /// price nothing changes and a message dialog shows.
    /// </summary>
    void BuyZeni(int price, int zeniReward)
    {
        if (SingletonMono<DataManager>.I.diamond < price)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You don't have enough resources to buy!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
        else
        {
            SingletonMono<DataManager>.I.SpendDiamond(price);
            SingletonMono<DataManager>.I.AddZeni(zeniReward);
            ViewManager.RefreshView();

            BuyZeniDialogParams param = new BuyZeniDialogParams();
            param.zeni = zeniReward;
            DialogManager.Show(DialogIndex.BuyZeniDialog, param);
        }
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);

        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
        Refresh();
    }

    public void OnBuyIAPPack(int index)
    {
        SingletonMono<ShopManager>.I.BuyAGamePack(index);
    }

    public void OnBuyAds()
    {

    }

    public void OnBuyZenie1()
    {
        BuyZeni(200, 600);
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate
        {
            ViewManager.SwitchPrevious(null, null);
        });
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public override void Refresh()
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        LBL_DIAMOND.text = SingletonMono<DataManager>.I.diamond.ToString();

        var iapPurchased = SingletonMono<DataManager>.I.saveData.iapPurchased;
        // The pack hides when its product id has a positive purchase count, or when 86400 seconds
        // (one day) have passed since starterPackTime; otherwise it shows.
        if (iapPurchased.ContainsKey("com.dragon.starterpack") && iapPurchased["com.dragon.starterpack"] > 0)
        {
            OBJ_STARTER_PACK.SetActive(false);
        }
        else if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 86400)
        {
            OBJ_STARTER_PACK.SetActive(false);
        }
        else
        {
            OBJ_STARTER_PACK.SetActive(true);
        }

        bool hasFPB = SingletonMono<DataManager>.I.hasFirstPurchaseBonus;
        for (int i = 0; i < OBJ_FIRSTPURCHASE.Length; i++)
        {
            OBJ_FIRSTPURCHASE[i].SetActive(false);
        }

        // Passing true also finds components on inactive children.
        var ListIAPBottom = GetComponentsInChildren<CheckIAP>(true);
        foreach (var item in ListIAPBottom)
        {
            item.enabled = true;
        }
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }
}
