/*
 * Teleport attack. On entry it pays the ki cost and plays the teleport animation. After waitTime
 * it places the fighter at the opponent's position plus an offset from CalDashPosition, then picks
 * an attack animation from that offset's main axis. The state returns to idle after endTime. After
 * changeTime, another teleport press restarts the dash in place, charging ki again, if
 * CanEnterState allows it.
 */
using UnityEngine;

public class PlayerDashState : BasicState
{
    PlayerControl _parent;
    DashStateData stateData;
    float _runStateTime;
    bool isAtk;

    public PlayerDashState(PlayerControl fighter) 
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }

    public override void EnterState()
    {
        _parent.animator.Play("Teleport");
        _runStateTime = 0;
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT); 
        _parent.KI -= stateData.kiCost;
    }

    public override void ExecuteState()
    {
        // isAtk makes the reposition and animation choice happen once per dash.
        if(isAtk == false && _runStateTime > stateData.waitTime)
        {
            Vector3 targetPosition = _parent._oppenent._trans.position;
            Vector2 offset = _parent.moveHandler.CalDashPosition(targetPosition);
            targetPosition.x += offset.x;
            targetPosition.y += offset.y;
            _parent._trans.position = targetPosition;

            _parent.UpdateFacingEnemy();

            // A larger horizontal offset plays combo 5 when positive and combo 1 otherwise. A
            // mostly vertical offset plays combo 4 when y is positive and combo 1 otherwise. Ties
            // go to the vertical branch, so offset (30, -30) plays combo 1.
            if(Mathf.Abs(offset.x) > Mathf.Abs(offset.y))
            {
                if(offset.x > 0)
                {
                    _parent.animator.Play("Atk_Combo_5");
                }
                else
                {
                    _parent.animator.Play("Atk_Combo_1");
                }
            }
            else
            {
                if(offset.y > 0)
                {
                    _parent.animator.Play("Atk_Combo_4");
                }
                else
                {
                    _parent.animator.Play("Atk_Combo_1");
                }
            }

            isAtk = true;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if(_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else if(_runStateTime > stateData.changeTime && _parent.inputCtr.teleport && CanEnterState())
        {
            // Repeats EnterState's steps inline, so the chained dash restarts without exiting and
            // re-entering the state.
            _parent.animator.Play("Teleport");
            _runStateTime = 0;
            isAtk = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT); 
            _parent.KI -= stateData.kiCost;
        }            
    }

    public override bool CanEnterState()
    {
        // A dash needs the opponent to allow dash attacks and enough ki for kiCost.
        if(_parent._oppenent.canBeDashAtk == false) return false;
        if(_parent.KI < stateData.kiCost) return false;
        return true;
    }
}
