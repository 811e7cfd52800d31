/*
 * Slide-in panel listing the daily tasks and their rewards. CheckDailyTask must run first: it
 * caches the RectTransform, parks the panel off-screen, wires each row's claim button once, then
 * refreshes the rows and reports whether any reward is ready to claim. UpdateData rebuilds every
 * row from the config records and saved progress, and it runs again after each successful claim or
 * rewarded ad. Two ad-gated actions set save flags that either double rewards or reset the tasks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskPanel : MonoBehaviour
{
    public DailyTaskItem[] dailyTaskList = null;
    public Button BTN_DAILY_TASK_X2 = null;
    public Button BTN_DAILY_TASK_REFRESH = null;

    /// <summary>
    /// Cached in CheckDailyTask; Open and Close tween it, so CheckDailyTask must have run first.
    /// </summary>
    private RectTransform thisTRANSFORM = null;

    /// <summary>
    /// Makes _Setup add claim listeners only on the first CheckDailyTask call.
    /// </summary>
    private bool isSetup = false;
    private const float panelPosY = -255f;
    /// <summary>
    /// Anchored X when hidden versus visible; the panel slides 420 units between the two.
    /// </summary>
    private const float closedPosX = 210f;
    private const float openPosX = -210f;
    private const float MOVE_DURATION = 0.3f;

    public bool CheckDailyTask()
    {
        thisTRANSFORM = GetComponent<RectTransform>();

        // Every check snaps the panel back to the closed position, even if it was open.
        thisTRANSFORM.anchoredPosition = new Vector2(closedPosX, panelPosY);

        if (!isSetup)
        {
            _Setup();
            isSetup = true;
        }

        return UpdateData();
    }

    /// <summary>
    /// Returns true when at least one task has reached its target but has not been claimed yet.
    /// </summary>
    bool UpdateData()
    {
        bool needNotification = false;

        bool isDoubleReward = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
        bool isRefreshReward = SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward;
        int numberOfSuccessTask = 0;

        // Row i pairs with config record i, so the records must hold at least as many entries as
        // the list.
        int itemCount = dailyTaskList.Length;
        for (int i = 0; i < itemCount; i++)
        {
            ConfigDailyMissionRecord configData = ConfigDataManager.configDailyMission.records[i];
            DailyTaskData taskData = SingletonMono<DataManager>.I.GetDailyMission(configData.id);

            dailyTaskList[i].OBJ_ZENIE.SetActive(configData.reward_type == CurrencyType.ZENIE);
            dailyTaskList[i].OBJ_DIAMOND.SetActive(configData.reward_type == CurrencyType.DIAMOND);
            // The shown reward doubles when the double flag is set, e.g. a reward of 50 reads
            // x100.
            dailyTaskList[i].LBL_REWARD.text = string.Format("x{0}", configData.reward * (isDoubleReward ? 2 : 1));

            // Claimed tasks show full progress and a disabled button, and they count toward
            // enabling refresh.
            if (taskData.isClaimed)
            {
                dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("进度: {0}/{1}", configData.target, configData.target);
                dailyTaskList[i].LBL_CLAIM.text = "获得";
                dailyTaskList[i].BTN_CLAIM.interactable = false;
                numberOfSuccessTask += 1;
            }
            else
            {
                // The label caps progress at the target, so 7 of 5 shows 5/5; this is the only
                // case that enables the button.
                if (taskData.number >= configData.target)
                {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("进度: {0}/{1}", configData.target, configData.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = true;
                    needNotification = true;
                }
                else
                {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("进度: {0}/{1}", taskData.number, configData.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = false;
                }
                dailyTaskList[i].LBL_CLAIM.text = "获得";
            }
        }

        BTN_DAILY_TASK_X2.interactable = !isDoubleReward;
        BTN_DAILY_TASK_X2.image.material = BTN_DAILY_TASK_X2.interactable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        // Refresh is enabled only when every row is claimed and no refresh has been used; a
        // disabled button also gets the grayscale material.
        BTN_DAILY_TASK_REFRESH.interactable = (!isRefreshReward) && (numberOfSuccessTask == itemCount);
        BTN_DAILY_TASK_REFRESH.image.material = BTN_DAILY_TASK_REFRESH.interactable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;

        return needNotification;
    }

    void _Setup()
    {
        int itemCount = dailyTaskList.Length;
        for (int i = 0; i < itemCount; i++)
        {
            // A per-iteration copy, so each lambda captures its own index rather than the final
            // loop value.
            int index = i;
            ConfigDailyMissionRecord configData = ConfigDataManager.configDailyMission.records[index];
            dailyTaskList[index].LBL_TASK_DESCRIPTION.text = configData.desciption;
            // Clearing first keeps a row from firing OnClaim twice if setup runs again.
            dailyTaskList[index].BTN_CLAIM.onClick.RemoveAllListeners();
            dailyTaskList[index].BTN_CLAIM.onClick.AddListener(() => OnClaim(index));
        }
    }

    public void DoubleReward()
    {
        // Once 20 or more rewarded views are recorded, the ad is refused before AdsManager is
        // asked.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        // A false result shows the same message; otherwise the reward is granted only in the
        // callback.
        bool check = SingletonMono<AdsManager>.I.ShowVideo(AdsDoubleMoneyRewardComplete);
        if (!check)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    public void Open()
    {
        thisTRANSFORM.DOAnchorPosX(openPosX, MOVE_DURATION);
    }

    public void Close()
    {
        thisTRANSFORM.DOAnchorPosX(closedPosX, MOVE_DURATION);
    }

    public void RefreshTask()
    {
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        // Same gate as DoubleReward, but success resets the tasks instead of doubling rewards.
        bool check = SingletonMono<AdsManager>.I.ShowVideo(AdsMoneyRewardComplete);
        if (!check)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    void AdsDoubleMoneyRewardComplete(AdsManager.AdsVideoEndError status)
    {
        // Only a video ending with no error grants the reward; the flag is saved before the panel
        // redraws.
        if (status == AdsManager.AdsVideoEndError.None)
        {
            SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward = true;
            SingletonMono<DataManager>.I.ViewRewaredAds();
            SingletonMono<DataManager>.I.SaveGameData();
            UpdateData();
        }
    }

    void AdsMoneyRewardComplete(AdsManager.AdsVideoEndError status)
    {
        if (status == AdsManager.AdsVideoEndError.None)
        {
            SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward = true;
            // The refresh flag is set first, so after this reset UpdateData keeps the refresh
            // button disabled.
            SingletonMono<DataManager>.I.ResetDailyTask(false);
            SingletonMono<DataManager>.I.ViewRewaredAds();
            SingletonMono<DataManager>.I.SaveGameData();
            UpdateData();
        }
    }

    void OnClaim(int taskIndex)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);

        ConfigDailyMissionRecord configData = ConfigDataManager.configDailyMission.records[taskIndex];
        DailyTaskData taskData = SingletonMono<DataManager>.I.GetDailyMission(configData.id);

        // An already claimed or unfinished task changes nothing and skips the redraw.
        if (taskData.isClaimed)
            return;
        if (taskData.number >= configData.target)
        {
            bool isDoubleReward = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
            if (configData.reward_type == CurrencyType.ZENIE)
            {
                // Uses the same doubling rule as the label, so the granted amount matches what was
                // shown.
                SingletonMono<DataManager>.I.AddZeni(configData.reward * (isDoubleReward ? 2 : 1));
            }
            else if (configData.reward_type == CurrencyType.DIAMOND)
            {
                SingletonMono<DataManager>.I.AddDiamond(configData.reward * (isDoubleReward ? 2 : 1));
            }
            SingletonMono<DataManager>.I.ClaimedDailyMission(configData.id);
            SingletonMono<DataManager>.I.UpdateDailyMission(5, 1);
        }
        else
            return;

        UpdateData();
    }
}
