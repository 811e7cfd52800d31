/*
 * Keeps the daily-login note hidden and refreshes the label about every 0.76 s while the day count
 * since DateTime.MinValue equals the saved dayLogin. When the day changes, it shows the note and
 * "CAN CLAIM".
 */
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
    /// Counts down while today's day number equals the saved dayLogin.
    /// </summary>
    private IEnumerator ShowDailyLoginNote()
    {
        // The body runs at least once, so the label is set even when the day already differs.
        do
        {
            OBJ_DAILY_LOGIN_NOTE.SetActive(false);
            LBL_DAILY_LOGIN_TIME.text = SecondToString(SecondUntilMindnightAway());
            yield return new WaitForSeconds(0.761f);
        } while (DateTimeHelper.GetTimeNow().Subtract(System.DateTime.MinValue).Days == SingletonMono<DataManager>.I.saveData.dayLogin);

        // Waits one more frame before switching to the claim state.
        yield return null;
        OBJ_DAILY_LOGIN_NOTE.SetActive(true);
        LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
    }

    #endregion
}
