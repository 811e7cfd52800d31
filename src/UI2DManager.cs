/*
 * Activates the UIList entry at the UI2D value's position and deactivates the rest, so enum order
 * must match UIList.
 */
using UnityEngine;

public class UI2DManager : SingletonMono<UI2DManager> {
	public GameObject[] UIList;

	public enum UI2D {
		MENU,
		ARCADE,
		VERSUS,
		SHOP,
		SELECTMODE
	};
    public void ShowUI(UI2D ui) {
        int index = (int)ui;
        for (int i = 0; i < UIList.Length; i++)
            UIList[i].SetActive(i == index);
	}
}
