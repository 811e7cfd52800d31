/*
 * Drives one fighter entry in the shop. It toggles the locked and unlocked widgets and formats the
 * unlock price for the given currency type, switching the button sprite and label for ad-based
 * unlocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ShopItem : MonoBehaviour {

    public Sprite NormalSprite;
    public Sprite AdsSprite;

    public Button BTN_UNLOCK;
    public SkeletonGraphic IMG_FIGHTER;
    public Text LBL_PRICE;

    public Image IMG_ZENIE;
    public Image IMG_DIAMOND;

    public GameObject OBJ_UNLOCKED;
    public GameObject OBJ_GOTOSTORE;
    public Text VIEWADS;
    [HideInInspector]
    public int fighterIndex;

    /// <summary>
    /// The unlock button and store link are shown only while locked. The unlocked marker shows the
    /// reverse.
    /// </summary>
    public void SetUnlocked(bool isUnlocked)
    {
        BTN_UNLOCK.gameObject.SetActive(!isUnlocked);
        OBJ_UNLOCKED.SetActive(isUnlocked);
        OBJ_GOTOSTORE.SetActive(!isUnlocked);
    }

    public void SetPrice(CurrencyType type, int amount, int currentAmong)
    {
        // The coin icons appear only for ZENIE or DIAMOND, so both ad types show neither icon.
        IMG_ZENIE.gameObject.SetActive(type == CurrencyType.ZENIE);
        IMG_DIAMOND.gameObject.SetActive(type == CurrencyType.DIAMOND);
        if(type == CurrencyType.ADS)
        {
            // For ad unlocks the price label is hidden and VIEWADS carries the text instead. For
            // example, amount 3 gives "View total 3 Ads" over "to unlock".
            Vector3 pos = LBL_PRICE.transform.localPosition;
            pos.x = 19;
            LBL_PRICE.transform.localPosition = pos;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            VIEWADS.text = string.Format("View total {0} Ads\nto unlock", amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        } else if(type == CurrencyType.DIRECT_ADS)
        {
            Vector3 pos = LBL_PRICE.transform.localPosition;
            pos.x = 19;
            LBL_PRICE.transform.localPosition = pos;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            // Only this branch uses currentAmong. For example, 1 and 5 give "View 1/5 Ads".
            VIEWADS.text = string.Format("View {0}/{1} Ads\nto unlock", currentAmong, amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        } else
        {
            // For example, amount 500 gives "x500". The normal sprite is restored here because a
            // reused item may still carry the ads sprite.
            LBL_PRICE.gameObject.SetActive(true);
            VIEWADS.gameObject.SetActive(false);
            LBL_PRICE.text = string.Format("x{0}", amount);
            BTN_UNLOCK.image.sprite = NormalSprite;
        }
        
    }
}
