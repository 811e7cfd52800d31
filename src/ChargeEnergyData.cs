/*
 * Serializable tuning values for charging energy: recovery speed, wait time and transform time.
 */
using UnityEngine;

[System.Serializable]
public class ChargeEnergyData
{
    public float recoverySpd;
    public float waitTime;
    public float tranformTime;
}
