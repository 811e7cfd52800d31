/*
 * Zeroes Time.timeScale on walk-in to freeze play, and sets it back to 1 before either resuming
 * the match or clearing the game to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseView : View
{
  public PauseView()
  {
  }

  public override bool PreWalkIn()
  {
    SingletonMono<InGameManager>.I.OnPause();
    Time.timeScale = 0;
    return base.PreWalkIn();
  }

  public void OnHelp()
  {
    ViewManager.SwitchView(ViewIndex.HelpView);
  }

  public void OnExit()
  {
    Time.timeScale = 1.0f;
    SingletonMono<GameManager>.I.ClearToMenu();
    // The callback shows the main-menu background only once the view stack has been emptied down
    // to the main menu view.
    ViewManager.BackEmptyWithView(ViewIndex.MainMenuView, null, () =>
    {
      SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    });
  }

  public void OnResume()
  {
    Time.timeScale = 1.0f;
    SingletonMono<InGameManager>.I.OnResume();
    ViewManager.BackEmptyWithView(ViewIndex.EmptyView, null, null);
  }
}
