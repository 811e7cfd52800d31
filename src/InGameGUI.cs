/*
 * Runs the fight HUD: two player hubs, a pause button, and the READY, FIGHT, KO, win and lose
 * banners. ActEndFight plays the KO banner, then the win or lose banner, then switches to the
 * reward view. ActShowNewEnemy runs ShowDeadOne at most once at a time. ShowDeadOne waits until
 * startShowDeadOne is true and then asks InGameManager for a new NPC enemy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameGUI : SingletonMono<InGameGUI>
{
    [Header("Extra")]
    [SerializeField] public Transform readyImg;
    [SerializeField] public Transform fightImg;
    [SerializeField] public Transform koImg;
    [SerializeField] public Image loseImg;
    [SerializeField] public Image winImg;
    [SerializeField] public bool startShowDeadOne = false;
    public Hub p1Hub;
    public Hub p2Hub;
    public Button pauseButton;

    void Awake()
    {
        pauseButton.onClick.AddListener(() => ViewManager.SwitchView(ViewIndex.PauseView));
        // HideAll also turns the hubs off, so the ShowHubs(true) that follows is what leaves the
        // hubs and pause button visible at start.
        HideAll();
        ShowHubs(true);
    }

    /// <summary>
    /// Hides the banners, the hubs and the pause button (RewardView's screen).
    /// </summary>
    public void HideAll()
    {
        readyImg.gameObject.SetActive(false);
        fightImg.gameObject.SetActive(false);
        koImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(false);
        ShowHubs(false);
    }

    public void ShowHubs(bool isShow)
    {
        p1Hub.gameObject.SetActive(isShow);
        p2Hub.gameObject.SetActive(isShow);
        pauseButton.gameObject.SetActive(isShow);
    }

    // OnDead runs again on every blow that lands on a fallen fighter; the first call shows it.
    bool showingDeadOne;

    public void ActShowNewEnemy()
    {
        // Repeat calls are dropped until ShowDeadOne clears the flag; three blows on a fallen
        // fighter, for example, start a single coroutine.
        if (showingDeadOne) return;
        showingDeadOne = true;
        StartCoroutine("ShowDeadOne");
    }

    public void ActEndFight(bool isWin)
    {
        // Stopping by name first means a second call restarts the sequence rather than running two
        // that would each switch views.
        StopCoroutine("EndFight");
        StartCoroutine("EndFight", isWin);
    }

    IEnumerator EndFight(bool isWin)
    {
        // Waits for the whole KO and result animation before the 1-second pause and the view
        // switch.
        yield return StartCoroutine(isWin ? WinAniamtion() : LoseAniamtion());
        yield return new WaitForSeconds(1f);
        ViewManager.SwitchView(ViewIndex.RewardView);
    }

    IEnumerator ShowingReadyImg()
    {
        readyImg.gameObject.SetActive(true);
        // Starting at scale zero makes the banner pop in over 0.3 s; it is held for 1 s, scaled
        // out over 0.3 s, and then hidden.
        readyImg.localScale = Vector3.zero;
        readyImg.DOScale(1f, 0.3f);
        yield return new WaitForSeconds(1f);
        readyImg.DOScale(0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        readyImg.gameObject.SetActive(false);
    }

    IEnumerator ShowingFightImg()
    {
        fightImg.gameObject.SetActive(true);
        fightImg.transform.localScale = Vector3.zero;
        fightImg.DOScale(1f, 0.3f);
        yield return new WaitForSeconds(1f);
        // Unlike the ready banner, this one is simply hidden after 1 s with no scale-out.
        fightImg.gameObject.SetActive(false);
    }

    public IEnumerator WinAniamtion()
    {
        koImg.gameObject.SetActive(true);
        // At zero scale, the KO banner stays invisible for 0.3 s before it grows in. The win and
        // lose sequences differ only in which banner shows last.
        koImg.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.3f);
        koImg.DOScale(1f, 0.3f);
        yield return new WaitForSeconds(1f);
        koImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(true);
    }
    
    public IEnumerator LoseAniamtion()
    {
        koImg.gameObject.SetActive(true);
        koImg.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.3f);
        koImg.DOScale(1f, 0.3f);
        yield return new WaitForSeconds(1f);
        koImg.gameObject.SetActive(false);
        loseImg.gameObject.SetActive(true);
    }

    public IEnumerator ShowDeadOne()
    {
        // Focuses the camera on P2 first, then checks startShowDeadOne every frame; once it is
        // true, waits 1 s more before spawning.
        SingletonMono<CameraFxHandle>.I.ShowP2();
        while (true)
        {
            if (startShowDeadOne)
            {
                yield return new WaitForSeconds(1f);
                break;
            }
            yield return null;
        }
        SingletonMono<InGameManager>.I.CreateNewNpcEnemy();
        // The flag is cleared only after the new enemy exists, so ActShowNewEnemy ignores calls
        // for the whole wait.
        showingDeadOne = false;
    }
    
}
