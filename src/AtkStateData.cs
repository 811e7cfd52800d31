/*
 * Serializable tuning values for one attack state, including its attack sound.
 */
using UnityEngine;

[System.Serializable]
public class AtkStateData
{
    public float spdMax;
    public SoundIndex atkSound;
    public float friction;
    public float moveTime;
    public float endTime;
    public float changeTime;
}
