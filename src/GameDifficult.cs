/// <summary>
/// Difficulty levels, from EASY at 0 up to HELL at 3.
/// </summary>
public enum GameDifficult { EASY, MEDIUM, HARD, HELL }
