/*
 * Battle loading screen: EnterBattle activates it and fades it in, then starts loading the battle
 * scene and runs the caller's callback, and HideLoadBattle fades it out and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadBattle : MonoBehaviour {
    public CanvasGroup canv;
	public Text progressTx;
	public Image LoadingImage;

	public void EnterBattle(Action _callback) {
		
		gameObject.SetActive (true);
		LoadingImage.DOFade (1f, 0.3f);
		canv.DOFade(1f, 0.3f).OnComplete (() => {
			StartCoroutine ("LoadAsyncScene");
			_callback ();
		});
	}
	public void HideLoadBattle(){
		LoadingImage.DOFade(0f, 0.3f);
		canv.DOFade (0f, 0.3f).OnComplete (()=>{
			gameObject.SetActive(false);
		});
	}

	IEnumerator LoadAsyncScene() {
		var async = SceneManager.LoadSceneAsync (SceneIndex.Battle);
		int i = 0;
		// Shows progress as a whole percent each frame until it reaches 100.
		while (i < 100) {
			i = (int)(async.progress * 100f);
			progressTx.text = string.Format ("{0}%", i);
			yield return null;
		}
	}
}
