using UnityEngine;

/// <summary>
/// The boot scene's start: keeps the boot objects across scenes, loads the configs and the save,
/// then opens the main scene, where GameManager shows the menu.
/// </summary>
public class GameStart : MonoBehaviour
{
    public GameObject[] bootObjects;

    void Start()
    {
        foreach (GameObject obj in bootObjects)
            DontDestroyOnLoad(obj);
        ConfigDataManager.LoadConfigs();
        SingletonMono<DataManager>.I.Init(() =>
        {
            SingletonMono<GameManager>.I.Init(() =>
            {
                SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
            });
        });
    }
}
