/*
 * Drives a battle HUD's avatar, ki percentage and health bar, where a delayed bar trails the real
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour {
	public Image IMG_AVATAR, IMG_HP, IMG_DELAYHP;
	public Text TXT_KI;
	const float TIMEDELAY = .8f;
	float TIMER;
	void Update(){
		TIMER -= Time.deltaTime;
		if (TIMER < 0f) {
            // Once TIMER expires, the delayed bar shrinks 0.001 per frame, never below current HP.
            IMG_DELAYHP.fillAmount = Mathf.Max(IMG_HP.fillAmount, IMG_DELAYHP.fillAmount - 0.001f);
		} 
	}
	public void SetMaxHp(float maxHp){

	}
	public void SetKi(float ki_){
		TXT_KI.text = string.Format ("{0}%", (int)ki_);
	}
	public void SetAvatar(Sprite spr){
		IMG_AVATAR.sprite = spr;
	}
	public void SetAvatar(string image){
		IMG_AVATAR.sprite = Resources.Load<Sprite> (string.Format ("UI/MenuAvatar/{0}", image));
	}
	public void SetHp(float hp_){
		// Snap the delayed bar to the current fill if HP rose or the delay expired.
		if (IMG_HP.fillAmount > IMG_DELAYHP.fillAmount || TIMER < 0f) {
			IMG_DELAYHP.fillAmount = IMG_HP.fillAmount;
		}
		TIMER = TIMEDELAY;
		IMG_HP.fillAmount = hp_;
	}
}
