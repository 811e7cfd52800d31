/// <summary>
/// Build indices of the scenes that ShowBackground opens.
/// </summary>
public static class SceneIndex
{
    public const int MainScene = 1;
    public const int Battle = 2;
}
