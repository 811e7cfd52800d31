using UnityEngine;
using UnityEngine.UI;

public partial class ArcadeView : View
{
    #region [events]

    /// <summary>
    /// The choose sound plays before the chosen fighter is applied.
    /// </summary>
    private void OnChooseFighter(int fighterIndex)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        ChooseFighter(fighterIndex);
    }

    #endregion
}
