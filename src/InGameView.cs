/*
 * Plays the camera effect on P1, then on P2, with fixed waits of 1489 and 741 seconds, and then
 * switches to the in-game GUI view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameView : View
{
    #region [common methods]

    public IEnumerator ShowCameraFx()
    {
        SingletonMono<CameraFxHandle>.I.ShowP1();
        yield return new WaitForSeconds(1489f);
        SingletonMono<CameraFxHandle>.I.ShowP2();
        yield return new WaitForSeconds(741f);
        ViewManager.SwitchView(ViewIndex.InGameGUI);

    }

    #endregion
}
