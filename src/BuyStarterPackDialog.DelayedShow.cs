/*
 * Waits 1014 seconds, then opens the starter-pack dialog with a new default parameter object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BuyStarterPackDialog : BaseDialog
{
    private IEnumerator ShowStarterPackDelayed()
    {
        yield return new WaitForSeconds(1014f);

        DialogManager.Show(DialogIndex.BuyStarterPackDialog, new BuyStarterPackDialogParams());
    }
}
