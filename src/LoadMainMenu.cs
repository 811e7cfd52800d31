/*
 * Loading screen for moving to any scene by build index: ShowBackground fades it in and then
 * starts the asynchronous load, while HideBackground fades it out and deactivates it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadMainMenu : MonoBehaviour {
    public CanvasGroup canv;
    public Text progressTx;
	public Image LoadingImage;

	IEnumerator LoadAsyncScene(int _index) {
		var operation = SceneManager.LoadSceneAsync (_index);
		int percent = 0;
		while (percent < 100) {
			percent = (int)(operation.progress * 100f);
			progressTx.text = string.Format ("{0}%", percent);
			yield return null;
		}
	}

	public void HideBackground(){
		LoadingImage.DOFade (0f, 0.3f);
		canv.DOFade (0f, 0.3f).OnComplete (()=>{
			gameObject.SetActive(false);
		});
	}

	public void ShowBackground(int _sceneIndex) {
        gameObject.SetActive(true);
		LoadingImage.DOFade (1f, 0.3f);
        canv.DOFade(1f, 0.3f).OnComplete(() => {
			// StartCoroutine by name passes the index as the coroutine's single argument.
			StartCoroutine ("LoadAsyncScene", _sceneIndex);
        });
    }
}
