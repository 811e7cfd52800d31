using UnityEngine;

/// <summary>The battle scene (build index 2): the match, its GUI and the fighters' prefabs.</summary>
public static class Battle
{
    public static void Build()
    {
    }
}
