/*
 * Handles a heavy hit on the NPC: entry faces the enemy, stops the AI task, starts knockback away
 * from the opponent at pushForce and opens the NPC to dash attacks. During moveTime the knockback
 * bounces off walls and the sky and ends sideways on landing; after stunTime the NPC returns to
 * idle, or to the dead state if dead. ReloadState restarts the knockback for a follow-up hit; exit
 * restores the sorting order and the dash-attack flag.
 */
using UnityEngine;

public class NPCHitHardState : BasicState {
    private NpcControl _parent;
    public NPCHitHardState(NpcControl fighter) { _stateID = StateID.HitHardStateID; _parent = fighter; }

    public HitData hitData;
    public Vector2 hitDirection;
    private float _runStateTime;
    private float _hitSpeed;


    public override void EnterState()
    {
        // To avoid cross attacker and attacked
        _parent.canBeDashAtk = true;

        _parent.ForceFacingEnemy();

        _parent.animator.Play("Hit_Normal_1");

        // Sorting order 0 during the hit; ExitState sets it back to 1.
        _parent.ghostEffect.SetSprSortingOrder(0);
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

        // hitData is public and read here, so it needs assigning before EnterState or ReloadState.
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
        // Knockback points away from the opponent.
        hitDirection = _parent.GetOpDirection() * -1;

        _parent.aiControl.ForceStopTask();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.animator.Play("Hit_Normal_1");
        _parent.UpdateFacingEnemy();
        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void ExecuteState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            // Wall and sky bounce the knockback back; landing stops it sideways, and the fighter
            // stops accepting dash attacks.
            if (_parent.moveHandler.hitWall)
            {
                hitDirection.x = -hitDirection.x;
            }
            if (_parent.moveHandler.hitSky)
            {
                hitDirection.y = -hitDirection.y;
            }
            if (_parent.moveHandler.becameGroundedThisFrame)
            {
                hitDirection.x = 0;
                _parent.animator.Play("Hit_die");
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();
                _parent.canBeDashAtk = false;
                _parent.audioHandle.PlaySound(SoundIndex.LANDING);
            }

            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
            {
                // Decay is proportional to speed: with friction 5 at 60 fps, 600 drops by 50 to
                // 550 the first frame, so it never quite reaches zero.
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }
        _runStateTime += Time.deltaTime;
    }

    /// <summary>
    /// Create conditions to move to next state if necessary
    /// </summary>
    public override void CheckNextState()
    {
        // Death is checked first, so a lethal hit overrides the stun timer.
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.stunTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        _parent.ghostEffect.StopGhostFx();
        _parent.ghostEffect.SetSprSortingOrder(1);
    }
}
