/*
 * Waits for a WaitForSeconds delay, then shows the daily panel dialog with no parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyPanel : BaseDialog
{
    
    private IEnumerator ShowDailyPanelDelayed()
    {
        yield return new WaitForSeconds(-933f);

        DialogManager.Show(DialogIndex.DailyPanel, null);
    }
}
