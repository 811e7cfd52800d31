/// <summary>
/// Kinds of reward a casino spin gives: ZENIE is 0, DIAMOND 1 and FIGHTER 2.
/// </summary>
public enum CasinoRewardType { ZENIE, DIAMOND, FIGHTER }
