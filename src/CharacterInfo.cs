/*
 * A ScriptableObject asset that holds one fighter's stats, colours and animator controller name.
 * It also holds the data records for the fighter's moves, attacks, counter, dash, hits and sounds.
 */
using UnityEngine;

public class CharacterInfo : ScriptableObject
{
    public string fighterName;
    public string animatorController;
    public int maxHP;
    public int def;
    public float maxKI;
    public Vector2 moveSpd;
    public Color kiColor;
    public Color ghostColor;

    public NormalMoveData normalMoveData;
    public UltimateMoveData ultimateMoveData;
    public SuperMoveData superMoveData;
    public ChargeEnergyData chargeEnergyData;
    public AtkStateData[] atkData;
    public CounterStateData counterStateData;
    public DashStateData dashStateData;

    public HitData[] hitDataList;
    public SoundData[] soundData;
}
