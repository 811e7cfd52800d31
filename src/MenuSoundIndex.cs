/// <summary>
/// Menu sound ids passed to AudioManager.PlaySound; CLICK is 0.
/// </summary>
public enum MenuSoundIndex { CLICK, BACK, CHOOSE }
