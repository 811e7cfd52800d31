/*
 * Displays one character slot: ShowData sets the avatar and grays it out with the background while
 * locked, ShowLock hides the avatar behind the unknown sprite, and SetChoosed swaps the background
 * between active and normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour
{
    public Sprite SPR_ACTIVE = null;
    public Sprite SPR_NORMAL = null;
    public Sprite SPR_UNKNOW = null;
    public Button BTN_CHOOSE = null;
    public Image IMG_BG = null;
    public Image IMG_AVATAR = null;

    public void ShowData(string image, bool isUnlocked)
    {
        // Resources.Load returns null when no sprite exists at that path.
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", image));
        IMG_AVATAR.preserveAspect = true;
        IMG_AVATAR.gameObject.SetActive(true);

        if (isUnlocked)
        {
            // Null restores the default UI material, undoing an earlier grayscale.
            IMG_AVATAR.material = null;
            IMG_BG.material = null;
        }
        else
        {
            IMG_AVATAR.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
            IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        }
    }

    public void ShowLock()
    {
        IMG_AVATAR.gameObject.SetActive(false);
        IMG_BG.sprite = SPR_UNKNOW;
    }

    public void SetChoosed(bool isChoosed)
    {
        if (isChoosed)
        {
            IMG_BG.sprite = SPR_ACTIVE;
        }
        else
        {
            IMG_BG.sprite = SPR_NORMAL;
        }
    }
}
