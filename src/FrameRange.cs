/// <summary>
/// Serializable frame range whose delay and RollDelay each draw a fresh random int in [minFrame,
/// maxFrame).
/// </summary>
[System.Serializable]
public class FrameRange {
    public int minFrame, maxFrame;
    public int delay => UnityEngine.Random.Range(minFrame, maxFrame);

    public int RollDelay()
    {
        return UnityEngine.Random.Range(minFrame, maxFrame);
    }
}
