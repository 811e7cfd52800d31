/*
 * Slides p1Image to x -450 over 1.469 s, starts p2Image toward x -733 0.591 s later, and then
 * calls enterBattle.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public partial class PrepareFightView : View
{
    #region [flying p1,p2]

    private IEnumerator FlyPlayers()
    {
        ((RectTransform)p1Image.transform).DOAnchorPosX(-450, 1.469f).SetEase(Ease.OutSine);
        yield return new WaitForSeconds(0.591f);

        ((RectTransform)p2Image.transform).DOAnchorPosX(-733, 0.579f).SetEase(Ease.OutSine);
        // enterBattle runs 1.772 s after the start, when both slides are done: p1's at 1.469 s and
        // p2's at 1.17 s.
        yield return new WaitForSeconds(1.181f);
        enterBattle();
    }

    #endregion
}
