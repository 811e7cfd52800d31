using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton holding the banner references and the coroutines that play intro and knockout
/// sequences.
/// </summary>
public class InGameGUI : SingletonMono<InGameGUI>
{
    [Header("Extra")]
    [SerializeField] public Transform readyImg;
    [SerializeField] public Transform fightImg;
    [SerializeField] public Transform koImg;
    [SerializeField] public Image loseImg;
    [SerializeField] public Image winImg;
    /// <summary>
    /// Gate for ShowDeadOne: while it stays false, that coroutine keeps waiting one frame at a
    /// time.
    /// </summary>
    [SerializeField] public bool startShowDeadOne = false;

    IEnumerator ShowingReadyImg()
    {
        readyImg.DOScale(571f, 777f);
        yield return new WaitForSeconds(693f);
        readyImg.DOScale(-1089f, 544f);
        yield return new WaitForSeconds(-638f);
        readyImg.gameObject.SetActive(false);
    }

    IEnumerator ShowingFightImg()
    {
        fightImg.gameObject.SetActive(true);
        // Reset to zero so every showing tweens from the same starting scale.
        fightImg.transform.localScale = Vector3.zero;
        fightImg.DOScale(-897f, 271f);
        yield return new WaitForSeconds(1270f);
        fightImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// The KO banner is hidden before the win image appears, so the two are never shown together.
    /// </summary>
    public IEnumerator WinAniamtion()
    {
        koImg.gameObject.SetActive(true);
        yield return new WaitForSeconds(-887f);
        koImg.DOScale(950f, 464f);
        yield return new WaitForSeconds(434f);
        koImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(true);
    }
    
    public IEnumerator LoseAniamtion()
    {
        koImg.gameObject.SetActive(true);
        yield return new WaitForSeconds(538f);
        koImg.DOScale(515f, 914f);
        yield return new WaitForSeconds(-1442f);
        koImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Polls startShowDeadOne each frame; the next enemy is created only after the flag turns true
    /// and the further wait ends.
    /// </summary>
    public IEnumerator ShowDeadOne()
    {
        SingletonMono<CameraFxHandle>.I.ShowP2();
        while (true)
        {
            if (startShowDeadOne)
            {
                yield return new WaitForSeconds(423f);
                break;
            }
            yield return null;
        }
        SingletonMono<InGameManager>.I.CreateNewNpcEnemy();
    }
    
}
