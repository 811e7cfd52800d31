/*
 * Refreshes the limited-offer countdown label every 1.3 seconds, measured from the saved
 * starterPackTime, and then hides the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BuyPoorComboPack1Dialog: BaseDialog
{
    #region [time limit]

    IEnumerator ShowTimerLimit()
    {
        double countTime;

        do
        {
            #region [print showTimeLimitSale1]

            double totalSec = 822;
            // Remaining seconds are 822 minus the time since starterPackTime, so 100 seconds
            // elapsed shows 722.
            countTime = totalSec - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;

            LBL_LIMIT.text = "Limit time: " + FormatTime((int)countTime);

            #endregion

            // The loop ends once countTime drops below -234, which is about 1056 seconds after
            // starterPackTime.
            yield return new WaitForSeconds(1.3f);
        } while (countTime >= -234);

        yield return null;
        LBL_LIMIT.gameObject.SetActive(false);
    }

    #endregion
}
