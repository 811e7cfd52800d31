using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beam, shared by PlayerUltimateMoveState and NPCUltimateMoveState. The prepareFx come while
/// charging for chargeEnergyTime; then auraFx, the Kameha and endTime count from the firing. The
/// Kameha reloads this state: a clash start adds pushSpeed to the beam and gives the clash a fresh
/// endTime, the final blow or a lost clash ends the skill. KI is spent on entry.
/// </summary>
public abstract class UltimateMoveState : BasicState
{
    BaseCharacter fighter;
    UltimateMoveData stateData;
    float _runStateTime;
    bool _isFire;
    int prepareIndex;
    int auraIndex;
    BaseSkill _beam;
    List<Transform> _spawned = new List<Transform>();
    protected bool isEndSkill;

    protected UltimateMoveState(BaseCharacter _fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        fighter = _fighter;
    }

    public override void LoadData()
    {
        stateData = fighter.currentPowerData.ultimateMoveData;
        fighter.effectSpam.AddNewPrefab(stateData.projectile.prefab);
        foreach (ParticleEffect fx in stateData.prepareFx) fighter.effectSpam.AddNewPrefab(fx.prefab, 1, 5);
        foreach (ParticleEffect fx in stateData.auraFx) fighter.effectSpam.AddNewPrefab(fx.prefab, 1, 5);
    }

    public override bool CanEnterState()
    {
        return fighter.KI >= stateData.kiCost;
    }

    public override void EnterState()
    {
        fighter.KI -= stateData.kiCost;
        fighter.animator.Play("Super_Skill_0");
        fighter.audioHandle.PlaySound(SoundIndex.KI_CHARGE_START);
        _runStateTime = 0;
        _isFire = false;
        prepareIndex = auraIndex = 0;
        _beam = null;
        isEndSkill = false;
    }

    public override void ExecuteState()
    {
        _runStateTime += Time.deltaTime;
        if (!_isFire)
        {
            prepareIndex = SpawnFx(stateData.prepareFx, prepareIndex);
            if (_runStateTime < stateData.chargeEnergyTime) return;
            _isFire = true;
            _runStateTime = 0;
            fighter.animator.Play("Super_Skill_1");
            fighter.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        }
        auraIndex = SpawnFx(stateData.auraFx, auraIndex);
        if (_beam == null && _runStateTime >= stateData.projectile.timeCreate)
        {
            Transform beam = Spawn(stateData.projectile.prefab, stateData.projectile.offset);
            _spawned.Add(beam);
            _beam = beam.GetComponent<BaseSkill>();
            _beam.StartSkill(fighter);
        }
        if (_runStateTime > stateData.endTime) isEndSkill = true;
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        SuperSkillReloadParam param = (SuperSkillReloadParam)reloadData;
        if (param.isEndSkill)
        {
            isEndSkill = true;
        }
        else if (param.isHitSuperSkill)
        {
            _beam.OwnerPushSpeed(stateData.pushSpeed);
            _runStateTime = stateData.projectile.timeCreate;
        }
    }

    public override void ExitState()
    {
        fighter.effectSpam.DespawnPrefabs(_spawned);
        _spawned.Clear();
    }

    // Entries are in ascending timeCreate order; the ones that do not despawn themselves go at exit.
    int SpawnFx(ParticleEffect[] list, int index)
    {
        for (; index < list.Length && list[index].timeCreate <= _runStateTime; index++)
        {
            Transform fx = Spawn(list[index].prefab, list[index].offset);
            if (!list[index].isAutoDestroy) _spawned.Add(fx);
        }
        return index;
    }

    Transform Spawn(Transform prefab, Vector3 offset)
    {
        Transform fx = fighter.effectSpam.SpawnPrefab(prefab);
        fx.position = fighter.effectSpam.CalculatorSpawnPosition(offset);
        fx.right = (fighter._oppenent._trans.position - fighter._trans.position).normalized;
        return fx;
    }
}
