/*
 * Singleton exposing the loading screens, cheat mask and grayscale material to other code.
 */
using UnityEngine;

public class GlobalGUI : SingletonMono<GlobalGUI> {
	public LoadBattle loadBattle;
	public LoadMainMenu loadMainMenu;
	public LoadUIView loadUIView;
	public GameObject cheatMask;
	public Material GrayscaleMaterial;
}
