/*
 * Holds references to one daily task row's icons, labels and claim button; DailyTaskPanel fills
 * them in.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskItem : MonoBehaviour
{
    public GameObject OBJ_ZENIE = null;
    public GameObject OBJ_DIAMOND = null;
    public Text LBL_TASK_DESCRIPTION = null;
    public Text LBL_TASK_PROGRESS = null;
    public Text LBL_REWARD = null;
    public Text LBL_CLAIM = null;
    public Button BTN_CLAIM = null;
}
