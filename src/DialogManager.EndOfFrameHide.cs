/*
 * Defers Hide until the current frame has finished rendering, instead of closing the dialog
 * mid-frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class DialogManager : SingletonMono<DialogManager>
{
    private IEnumerator DestroyLastShowedDialogAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        Hide();
    }
}
