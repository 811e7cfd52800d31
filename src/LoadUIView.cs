/*
 * Fades an overlay in or out over 0.3 seconds, running an optional callback when each fade ends;
 * fading out deactivates the object after its callback.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class LoadUIView : MonoBehaviour {
    public CanvasGroup canv;

	public void StartoadView(Action _callback = null) {
		gameObject.SetActive (true);
		canv.DOFade (1f, 0.3f).OnComplete (() => {
			if (_callback != null) {
				_callback ();
			}
		});
	}

	public void EndLoadView(Action _callback = null) {
		canv.DOFade (0f, 0.3f).OnComplete (() => {
			if (_callback != null) {
				_callback ();
			}
			gameObject.SetActive (false);
		});
	}
}
