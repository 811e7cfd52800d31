using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MenuView : View
{
    #region [daily login]

    /// <summary>
    /// Counts down while the current day of month equals the saved dayLogin; only the day of month
    /// is compared, not month or year.
    /// </summary>
    private IEnumerator ShowDailyLoginNote()
    {
        do
        {
            OBJ_DAILY_LOGIN_NOTE.SetActive(false);
            LBL_DAILY_LOGIN_TIME.text = SecondToString(SecondUntilMindnightAway());
            yield return new WaitForSeconds(0.761f);
        } while (DateTimeHelper.GetTimeNow().Day == SingletonMono<DataManager>.I.saveData.dayLogin);

        yield return null;
        OBJ_DAILY_LOGIN_NOTE.SetActive(true);
        LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
    }

    #endregion
}
