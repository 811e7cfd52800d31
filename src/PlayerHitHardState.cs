/*
 * Knockback from a hard hit. The fighter is pushed along the negated GetOpDirection with speed
 * from hitData, bounces off walls and ceiling, and on landing plays the knockdown animation with
 * smash effects. canBeDashAtk is set from entry until landing or exit, so the opponent's dash can
 * target the fighter. hitData must be assigned before EnterState or ReloadState. The state goes to
 * dead if the fighter has died, otherwise to idle after stunTime.
 */
using UnityEngine;

public class PlayerHitHardState : BasicState
{
    PlayerControl _parent;

    /// <summary>
    /// Assigned from outside before entry; it supplies push force, friction, move time and stun
    /// time.
    /// </summary>
    public HitData hitData;

    public Vector2 hitDirection;

    float _runStateTime;
    float _hitSpeed;

    public PlayerHitHardState(PlayerControl fighter) 
    {
        _stateID = StateID.HitHardStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.animator.Play("Hit_Normal_1");

        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.ghostEffect.SetSprSortingOrder(0);

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;

        // The push runs opposite to GetOpDirection.
        hitDirection = _parent.GetOpDirection() * -1;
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
        if(_runStateTime < hitData.moveTime)
        {
            // Hitting a wall reflects the horizontal part of the push, and hitting the sky
            // reflects the vertical part.
            if(_parent.moveHandler.hitWall)
            {
                hitDirection.x = -hitDirection.x;
            }

            if(_parent.moveHandler.hitSky)
            {
                hitDirection.y = -hitDirection.y;
            }

            // Landing zeroes the horizontal push, but the vertical part is kept.
            if(_parent.moveHandler.becameGroundedThisFrame)
            {
                hitDirection.x = 0;
                _parent.animator.Play("Hit_die");
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();
                _parent.canBeDashAtk = false;
                _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);  
            }

            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if(_hitSpeed > 0)
            {
                // Speed loses friction × speed × deltaTime each frame. For example, friction 5 at
                // 60 fps removes about 8% per frame.
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = 0;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }
        
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death is checked before the stun timer, so a dead fighter never returns to idle from
        // here.
        if(_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
            return;
        }

        if(_runStateTime > hitData.stunTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
    
    public override void ExitState()
    {   
        _parent.canBeDashAtk = false;
        _parent.ghostEffect.StopGhostFx();
        // Restores sorting order 2 after EnterState lowered it to 0.
        _parent.ghostEffect.SetSprSortingOrder(2);
    }
}
