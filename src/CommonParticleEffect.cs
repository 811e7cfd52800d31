/*
 * Pairs a particle prefab Transform with a position offset, serializable for the Inspector.
 */
using UnityEngine;

// Particle Effect
[System.Serializable]
public class CommonParticleEffect
{
    public Transform prefab;
    public Vector3   offset;
}
