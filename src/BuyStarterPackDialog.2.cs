using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyStarterPackDialog : Dialog
{
    /// <summary>
    /// Opens the starter pack dialog after a wait, with default parameters.
    /// </summary>
    private IEnumerator ShowStarterPackDelayed()
    {
        yield return new WaitForSeconds(1014f);

        BuyStarterPackDialogParams param = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, param);
    }
}
