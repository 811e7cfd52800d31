/*
 * Free movement in both axes. Each frame eases the velocity toward input × moveSpeed, moves
 * through moveHandler, and reads the resulting velocity back. Vertical speed gets a 50-unit bonus
 * when the vertical input has the same sign as GetOpDirection's y. UpdateAnimation picks forward,
 * back, up or down animations from the dominant input axis and the facing side, and spawns ground
 * dust with a cooldown in timeSpamFX. CheckNextState uses idle's priorities, except that teleport
 * is checked before the return to idle when input stops.
 */
using UnityEngine;

public class PlayerMoveState : BasicState
{
    PlayerControl _parent;

    /// <summary>
    /// Loaded per power level in LoadData.
    /// </summary>
    Vector2 moveSpeed;
    Vector2 _velocity = Vector2.zero;

    /// <summary>
    /// Lerp rate per second; at 60 fps, 20/60 ≈ 0.33 of the gap to the target speed closes each
    /// frame.
    /// </summary>
    float smoothedMovementFactor = 20f;
    /// <summary>
    /// Dust cooldown in seconds; a negative value means dust may spawn.
    /// </summary>
    float timeSpamFX;

    public PlayerMoveState(PlayerControl fighter) 
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
        // Starts from the current velocity, so momentum from the previous state carries over.
        _velocity = _parent.moveHandler.velocity;
    }

    public override void ExecuteState()
    {
        _velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);

        Vector3 opDirection = _parent.GetOpDirection();
        // For example, moveSpeed.y 200 with moveY -1 and a negative opDirection.y targets -250
        // instead of -200.
        if(opDirection.y < 0 && _parent.inputCtr.moveY < 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else if(opDirection.y > 0 && _parent.inputCtr.moveY > 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);
        }
        _parent.moveHandler.move(_velocity * Time.deltaTime);
        // The read-back keeps the next frame's lerp starting from the speed moveHandler actually
        // applied.
        _velocity = _parent.moveHandler.velocity;
        
        _parent.UpdateFacingEnemy();
        UpdateAnimation();
    }

    public override void ExitState()
    {

    }

    void SpawmMoveBackFX()
    {
        if(_parent.moveHandler.isGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnSmokeFX();
            // Back dust uses a 0.2 s cooldown and forward dust 0.1 s.
            timeSpamFX = 0.2f;
        }
    }

    void SpawmMoveForwardFX(bool isFlip)
    {
        if(_parent.moveHandler.isGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0.1f;
        }
    }

     public override void CheckNextState()
    {
        if(_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if(_parent.inputCtr.charge)
        {
            _parent.ChangeState(_parent.chargeEnergyState);
        }
        else if(_parent.inputCtr.ki)
        {
            if(_parent.normalMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.normalMoveState);
            }
        }
        else if(_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if(_parent.inputCtr.teleport)
        {
            if(_parent.dashState.CanEnterState())
            {
                _parent.ChangeState(_parent.dashState);
            }
        }
        else if(_parent.inputCtr.moveX == 0 && _parent.inputCtr.moveY == 0)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    void UpdateAnimation()
    {
        // Horizontal input wins ties: moveX 0.5 with moveY 0.5 plays a horizontal animation. With
        // both inputs at zero this branch runs but plays nothing.
        if(Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY))
        {
            if(_parent.inputCtr.moveX > 0)
            {
                // Forward means input toward the facing side. The flag passed to the forward
                // effect is true when moving left.
                if(_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }                
            }
            else if(_parent.inputCtr.moveX < 0)
            {
                if(_parent.isFacingRight == false)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
        }
        else
        {
            if(_parent.inputCtr.moveY > 0)
            {
                _parent.animator.Play("Move_Up");
            }
            else if(_parent.inputCtr.moveY < 0)
            {
                // Down input while grounded shows the idle pose instead of Move_Down.
                if(_parent.moveHandler.isGrounded)
                {
                    _parent.animator.Play("idle_3_1");
                }
                else
                {
                    _parent.animator.Play("Move_Down");
                }
            }
        }

        if(_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }

        // The cooldown only counts down here, so it stays frozen while the fighter is in other
        // states.
        if(timeSpamFX >= 0)
        {
            timeSpamFX -= Time.deltaTime;
        }
    }
}
