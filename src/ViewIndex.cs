/// <summary>
/// Screen ids; MainMenuView is an alias with the same value as MenuView, which is 1.
/// </summary>
public enum ViewIndex
{
    EmptyView, MenuView, ArcadeView, VersusView, PrepareFightView, SettingView, CreditView, PauseView,
    HelpView, SelectModeView, ShopView, RewardView, IAPShopView, TutorialView, CasinoView, InGameGUI,
    MainMenuView = MenuView
}
