/// <summary>
/// AI task kinds, numbered from None at 0 to WantToTransform at 7.
/// </summary>
public enum TaskIndex { None, WantToAtk, WantToStrongAtk, WantToCounter, WantToNormalMove, WantToUltimateMove, WantToChargeEnergy, WantToTransform }
