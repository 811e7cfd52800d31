using UnityEngine;

/// <summary>
/// Bounds of the arena in world units, read by FighterMoveController2D. The map prefab is tagged
/// "MAP" so that the fighters and the AI find it.
/// </summary>
public class MapInfo : MonoBehaviour
{
    public float ground;
    public float sky;
    public float left;
    public float right;
}
