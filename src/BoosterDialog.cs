/*
 * Lets the player pick up to three boosters (index 0 power, 1 HP, 2 ki) before play, and offers a
 * rewarded video when one is out of stock. Setup clears the picks and UpdateView redraws counts
 * and labels from saveData. AdsBoost either records a pick or runs the ad flow, and OnNext spends
 * the picked boosters, sets the GameManager flags and starts play. A pick only marks intent: stock
 * is decremented in OnNext, not when the booster is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BoosterDialog : BaseDialog
{
    public Text[] BoosterRemainText;

    public Text[] BoosterUseText;

    /// <summary>
    /// Pick flags indexed the same way as the text arrays and AdsBoost's boostType; only Setup
    /// clears them.
    /// </summary>
    private bool[] BoosterUsed = new bool[3];

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // All three flags are cleared first so a boost from an earlier start does not carry over;
        // in training mode they stay false and no stock is spent.
        SingletonMono<GameManager>.I.BoostPower = false;
        SingletonMono<GameManager>.I.BoostHp = false;
        SingletonMono<GameManager>.I.BoostKi = false;
        if (SingletonMono<GameManager>.I.gameMode != GameMode.TRANING)
        {
            // A pick is honoured only while stock remains, e.g. boostPower 2 with pick 0 set
            // leaves 1 and sets BoostPower; at 0 the pick is ignored.
            if (this.BoosterUsed[0] && SingletonMono<DataManager>.I.saveData.boostPower > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostPower--;
                SingletonMono<GameManager>.I.BoostPower = true;
            }
            if (this.BoosterUsed[1] && SingletonMono<DataManager>.I.saveData.boostHp > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostHp--;
                SingletonMono<GameManager>.I.BoostHp = true;
            }
            if (this.BoosterUsed[2] && SingletonMono<DataManager>.I.saveData.boostKi > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostKi--;
                SingletonMono<GameManager>.I.BoostKi = true;
            }
        }
        SingletonMono<GameManager>.I.OnPlay();
        // Hide() closes whatever DialogManager holds as current, not this instance by reference.
        DialogManager.Hide();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    /// <summary>
    /// Rebuilds every label from saveData and the pick flags; the loop runs over BoosterUseText but
    /// indexes BoosterUsed, which has three slots, so that array must hold at most three entries.
    /// </summary>
    private void UpdateView()
    {
        BoosterRemainText[0].text = "剩余: " + SingletonMono<DataManager>.I.saveData.boostPower;
        BoosterRemainText[1].text = "剩余: " + SingletonMono<DataManager>.I.saveData.boostHp;
        BoosterRemainText[2].text = "剩余: " + SingletonMono<DataManager>.I.saveData.boostKi;
        for (int i = 0; i < this.BoosterUseText.Length; i++)
        {
            // A picked booster shows the used label whatever its stock; an unpicked one shows the
            // ad prompt at zero or less, otherwise the use label.
            if (this.BoosterUsed[i])
            {
                this.BoosterUseText[i].text = "USED";
            }
            else if (i == 0)
            {
                this.BoosterUseText[i].text = ((SingletonMono<DataManager>.I.saveData.boostPower <= 0) ? "观看广告获得加强" : "USE");
            }
            else if (i == 1)
            {
                this.BoosterUseText[i].text = ((SingletonMono<DataManager>.I.saveData.boostHp <= 0) ? "观看广告获得加强" : "USE");
            }
            else if (i == 2)
            {
                this.BoosterUseText[i].text = ((SingletonMono<DataManager>.I.saveData.boostKi <= 0) ? "观看广告获得加强" : "USE");
            }
        }
    }

    /// <summary>
    /// boostType must be 0, 1 or 2 because it indexes BoosterUsed; tapping an already picked
    /// booster does nothing, so a pick cannot be undone here.
    /// </summary>
    public void AdsBoost(int boostType)
    {
        if (this.BoosterUsed[boostType])
        {
            return;
        }

        // With stock on hand the tap only records the pick and redraws; nothing is spent until
        // OnNext.
        if ((boostType == 0 && SingletonMono<DataManager>.I.saveData.boostPower > 0) || 
            (boostType == 1 && SingletonMono<DataManager>.I.saveData.boostHp > 0) || 
            (boostType == 2 && SingletonMono<DataManager>.I.saveData.boostKi > 0))
        {
            this.BoosterUsed[boostType] = true;
            this.UpdateView();
            return;
        }

        // Out of stock: a confirm dialog offers a video, and the closures capture this local copy
        // of boostType; any value other than 0 or 1 is treated as ki in both the reward and the
        // message branches.
        int cacheValue = boostType;
        MessageWithOptionDialogParams messageWithOptionDialogParams = new MessageWithOptionDialogParams();
        messageWithOptionDialogParams.option = "观看";
        messageWithOptionDialogParams.defaultOption = "不";
        messageWithOptionDialogParams.OnOptionButton = delegate ()
        {
            // The offer is refused once rewardVideoView reaches 20 or no video is ready; the same
            // notice is shown when ShowVideo reports that it did not start.
            if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20 || !SingletonMono<AdsManager>.I.IsVideoAvaiable())
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
                return;
            }
            bool videoStarted = SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError status)
            {
                // Only a video that ends without error pays out three of the chosen booster, e.g.
                // boostHp 0 becomes 3, then counts the view, writes the save and redraws; the
                // booster is not picked, so the player taps again.
                if (status == AdsManager.AdsVideoEndError.None)
                {
                    if (cacheValue == 0)
                    {
                        SingletonMono<DataManager>.I.saveData.boostPower += 3;
                    }
                    else if (cacheValue == 1)
                    {
                        SingletonMono<DataManager>.I.saveData.boostHp += 3;
                    }
                    else
                    {
                        SingletonMono<DataManager>.I.saveData.boostKi += 3;
                    }
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.SaveGameData();
                    this.UpdateView();
                }
            });
            if (!videoStarted)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }
        };
        if (cacheValue == 0)
        {
            messageWithOptionDialogParams.msg = string.Format("观看广告提高30% 伤害!!", 3);
        }
        else if (cacheValue == 1)
        {
            messageWithOptionDialogParams.msg = string.Format("观看广告提高50% 生命值!!", 3);
        }
        else
        {
            messageWithOptionDialogParams.msg = string.Format("观看广告获得气功波!!", 3);
        }
        DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageWithOptionDialogParams);
    }

    /// <summary>
    /// DialogManager reuses pooled instances, so picks left from an earlier showing are cleared
    /// here; dialogParams is ignored.
    /// </summary>
    public override void Setup(DialogParams dialogParams)
    {
        this.BoosterUsed[0] = false;
        this.BoosterUsed[1] = false;
        this.BoosterUsed[2] = false;
        this.UpdateView();
    }
}
