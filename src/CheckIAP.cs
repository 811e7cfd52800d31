/*
 * On enable, hides its game object if any semicolon-separated ID in IAPPackageIDs is recorded as
 * purchased, then disables itself.
 */
using UnityEngine;

public class CheckIAP : MonoBehaviour {
	public string IAPPackageIDs;
	void OnEnable(){
		string[] IAPIDs = IAPPackageIDs.Split (';');

		for(int i = 0; i < IAPIDs.Length; i++){
			if (DataManager.I.saveData.iapPurchased.ContainsKey (IAPIDs[i])) {
				this.enabled = false;
				this.gameObject.SetActive (false);
				break;
			}
		}
		this.enabled = false;
	}
}
