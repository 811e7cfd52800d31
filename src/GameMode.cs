/// <summary>
/// Game modes; STORYMODE has no explicit value, so it follows SURVIVALx2 as 4.
/// </summary>
public enum GameMode { VERSUS = 0, SURVIVAL = 1, TRANING = 2, SURVIVALx2 = 3, STORYMODE }
