/*
 * Serializable pairing of an effect prefab transform with a position offset.
 */
using System;
using UnityEngine;

[Serializable]
public class FighterEffectItem
{
    public Transform prefab;
    public Vector3 offset;
}
