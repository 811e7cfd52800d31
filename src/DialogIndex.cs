/// <summary>
/// Ids of the dialogs. None is 0 and each later name takes the next number, so adding a name
/// mid-list shifts every id after it.
/// </summary>
public enum DialogIndex
{
    None, MessageDialog, ExitGameDialog, DailyLoginDialog, BuyZeniDialog, MessageWithOptionDialog, BuyDiamondDialog,
    BuyStarterPackDialog, BuyComboPack1Dialog, BuyComboPack2Dialog, YesNoDialog, BoosterDialog, AchievementDialog,
    BuyFighterPack1Dialog, BuyFighterPack2Dialog, BuyFighterPack3Dialog, BuyFighterPack4Dialog, BuyFighterPack50Dialog,
    BuyFighterPackAllDialog, RatingDialog, GiftCodeDialog, NoelPackDialog, NoelGiftDialog, DailyPanel
}
