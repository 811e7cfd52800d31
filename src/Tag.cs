/// <summary>
/// Unity tag strings KI_BLAST and KI_BEAM, matched against objects' tags.
/// </summary>
public static class Tag
{
    public const string KI_BLAST = "KI_BLAST";
    public const string KI_BEAM = "KI_BEAM";
}
