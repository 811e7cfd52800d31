/*
 * Short stagger from a normal hit. It picks a vertical or horizontal hit animation from hitData,
 * pushes the fighter along the negated GetOpDirection with decaying speed during moveTime, and
 * then holds still. It goes to dead if the fighter has died, otherwise to idle after stunTime.
 * ReloadState restarts the same push and timer when the fighter is hit again mid-stun. hitData
 * must be set before entry.
 */
using UnityEngine;

public class PlayerHitNormalState : BasicState
{
    PlayerControl _parent;

    public HitData hitData;

    public Vector2 hitDirection;

    float _runStateTime;
    float _hitSpeed;


    public PlayerHitNormalState(PlayerControl fighter) 
    {
        _stateID = StateID.HitNormalStateID;
        _parent = fighter;
    }
    
    public override void ExecuteState()
    {
        // The push only applies during moveTime; afterwards the fighter stays put until stunTime
        // ends.
        if(_runStateTime < hitData.moveTime)
        {
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if(_hitSpeed > 0)
            {
                // Speed loses friction × speed × deltaTime each frame, the same decay as the
                // hard-hit state.
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = 0;
            }
        }
        
        _runStateTime += Time.deltaTime;
    }

    public override void EnterState()
    {
        // Lowered for the whole stagger and restored in ExitState; ReloadState leaves it
        // unchanged.
        _parent.ghostEffect.SetSprSortingOrder(0);
        
        _parent.ForceFacingEnemy();

        // Any other HitDirection value plays no new animation.
        if(hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_0");
        }
        else if(hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play("Hit_Normal_1");
        }

        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }
	
	public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();

        if(hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_0");
        }
        else if(hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play("Hit_Normal_1");
        }

        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void CheckNextState()
    {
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
        _parent.ghostEffect.SetSprSortingOrder(2);
    }
}
