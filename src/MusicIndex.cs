/// <summary>
/// Music track ids: MAIN is 0, ARCADE 1 and PREPARE 2.
/// </summary>
public enum MusicIndex { MAIN, ARCADE, PREPARE }
