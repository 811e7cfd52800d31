/// <summary>
/// States a fighter can be in, numbered from NullStateID at 0 to WinStateID at 13.
/// </summary>
public enum StateID
{
    NullStateID, IdleStateID, MoveStateID, AtkComboStateID, DashStateID, BlockStateID, CounterStateID, ChargeEnergyStateID,
    NormalMoveStateID, SuperMoveStateID, UltimateMoveStateID, HitNormalStateID, HitHardStateID, WinStateID
}
