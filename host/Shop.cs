/*
 * Builds the shop, IAP shop and casino views, then yields the purchase and offer dialogs. The shop
 * item template is pulled out of ShopView, filled, and made into a prefab of its own. Buttons are
 * wired to the view methods that Host.Tap looks up by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The shop, IAP shop, casino and offer prefabs.</summary>
public static class Shop
{
    public static IEnumerable<Component> Views()
    {
        var shop = Prefabs.Make<ShopView>("ShopView");
        // shopItem is a placeholder GameObject; it gets ShopItem and is detached before its own
        // fields are filled.
        var item = shop.shopItem.AddComponent<ShopItem>();
        shop.shopItem.transform.SetParent(null);
        Prefabs.Fill(item);
        // The price, ads, zenie and diamond parts move under the unlock button and keep their
        // local positions.
        foreach (var c in new Component[] { item.LBL_PRICE, item.VIEWADS, item.IMG_ZENIE, item.IMG_DIAMOND }) c.transform.SetParent(item.BTN_UNLOCK.transform, false);
        Label(item.OBJ_UNLOCKED, "UNLOCKED");
        item.OBJ_GOTOSTORE.AddComponent<Button>().image = item.OBJ_GOTOSTORE.AddComponent<Image>();
        Label(item.OBJ_GOTOSTORE, "GO TO STORE");
        Engine.MakePrefab(shop.shopItem);
        yield return shop;

        var iap = Prefabs.Make<IAPShopView>("IAPShopView");
        // There are six first-purchase objects.
        Prefabs.Fill(iap, "OBJ_FIRSTPURCHASE", 6);
        Label(iap.OBJ_STARTER_PACK, "STARTER PACK");
        // The starter pack calls OnBuyIAPPack with "6".
        Prefabs.Wire(iap.OBJ_STARTER_PACK, iap, "OnBuyIAPPack", "6");
        yield return iap;

        var casino = Prefabs.Make<CasinoView>("CasinoView");
        // There is one sprite for each CasinoRewardType name, plus eight image and text slots
        // below.
        Prefabs.Fill(casino, "RewardImageSprites", Enum.GetNames(typeof(CasinoRewardType)).Length);
        Prefabs.Fill(casino, "RewardImages", 8);
        Prefabs.Fill(casino, "RewardTexts", 8);
        casino.FreeText.text = "FREE";
        casino.ZeniText.text = "x30";
        Prefabs.Wire(casino.FreeButton.gameObject, casino, "FreeSpin");
        Prefabs.Wire(casino.BuyButton.gameObject, casino, "BuySpin");
        Prefabs.Wire(casino.AdsButton.gameObject, casino, "AdsSpin");
        yield return casino;
    }

    public static IEnumerable<Component> Dialogs()
    {
        // The types are known only at runtime, so Make is invoked by reflection, with each object
        // named after its type.
        foreach (var type in new[] { typeof(YesNoDialog), typeof(AchievementDialog), typeof(BuyZeniDialog), typeof(BuyDiamondDialog),
            typeof(BuyStarterPackDialog), typeof(BuyComboPack1Dialog), typeof(BuyComboPack2Dialog), typeof(NoelPackDialog) })
            yield return (Component)typeof(Prefabs).GetMethod("Make").MakeGenericMethod(type).Invoke(null, new object[] { type.Name, null });
        var packs = new[] { "1", "2", "3", "4", "50", "All" };
        for (int i = 0; i < packs.Length; i++)
        {
            var pack = Prefabs.Make<BuyFighterPackDialog>("BuyFighterPack" + packs[i] + "Dialog");
            // The packs "1" through "All" get PackIndex 12 to 17, so "50", at i = 4, gets 16.
            pack.PackIndex = 12 + i;
            yield return pack;
        }
    }

    static void Label(GameObject go, string text) => Prefabs.Make<Text>("label", go.transform).text = text;
}
