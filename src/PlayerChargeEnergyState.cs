/*
 * Charges ki while the charge button is held, in three phases. First comes a start-up wait counted
 * down in waitTime, then an active phase that adds ki every frame, then a finished pose once ki
 * reaches the form's maximum. If ki is already full on entry and the fighter is below the top
 * power level, it pays 50 ki to power up a level, and the wait becomes the transform time. Block
 * and attack input leave the state in any phase, and ki input does so when the ultimate move
 * accepts entry. Releasing charge only returns to idle once the wait has run out.
 */
using UnityEngine;

public class PlayerChargeEnergyState : BasicState
{
    PlayerControl _parent;
    /// <summary>
    /// False during the start-up or transform wait, true once ki is being added; isMaxKi then marks
    /// the finished phase.
    /// </summary>
    bool isActiveCharge;
    float waitTime;
    bool isMaxKi;

    public PlayerChargeEnergyState(PlayerControl fighter) 
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }


    public override void CheckNextState()
    {
        // Only one branch runs per call, in this priority: block press, then ki, then attack, then
        // release of charge.
        if(_parent.inputCtr.blockPress)
        {
            _parent.ChangeState(_parent.counterState);
        }
        else if(_parent.inputCtr.ki)
        {
            if(_parent.ultimateMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.ultimateMoveState);
            }                
        }
        else if(_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.superMoveState);
        }
        else if(_parent.inputCtr.charge == false && waitTime < 0)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExecuteState()
    {
        if(isMaxKi == false)
        {
            if(isActiveCharge == false)
            {
                // On the first frame waitTime is below zero, the aura and camera shake start. For
                // example, waitTime 0.5 at 60 fps takes roughly 30 frames to get there. After
                // that, waitTime is no longer decremented and stays negative.
                if(waitTime < 0)
                {
                    isActiveCharge = true;
                    SingletonMono<CameraFxHandle>.I.ShakeNormal();

                    _parent.animator.Play("buff_power_2_1_2");
                    _parent.effectSpam.ShowAuraTranform(false, Color.white);
                    _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
                }
                waitTime -= Time.deltaTime;
            }
            else
            {
                // Ki grows by recoverySpd per second. This line does not clamp the last step; on
                // the next frame where KI is at or above maxKI, the aura turns off and the idle
                // pose plays.
                if(_parent.KI < _parent.currentPowerData.maxKI)
                {
                    _parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
                }
                else
                {
                    isMaxKi = true;
                    _parent.effectSpam.ShowAura(false, true, Color.white);
                    _parent.animator.Play("idle_3_1");
                }
            }            
        }

        _parent.UpdateFacingEnemy();
    }

    public override void EnterState()
    {
        isMaxKi = false;

        // Full ki on entry means there is nothing left to charge. At the top level the fighter
        // just stands; otherwise the ki pays for a level-up.
        if(_parent.KI >= _parent.currentPowerData.maxKI)
        {
            if(_parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                // No start-up wait: releasing charge goes back to idle at once.
                waitTime = -1;
                _parent.animator.Play("idle_3_1");
            }
            else
            {
                _parent.KI -= 50;
                // PowerUpLevel runs before the following lines read currentPowerData, so the aura
                // colour and transform time come from the data as it stands after the level-up.
                _parent.PowerUpLevel();
                _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);

                _parent.animator.Play("Tranform_1_1");
                _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM); 
                _parent.effectSpam.ActiveSuperAuraFX();
                
                waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;
                isActiveCharge = false;
            }            
        }
        else
        {
            _parent.animator.Play("buff_power_2_1_2");
            waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;
            isActiveCharge = false;
        }
    }

    public override void ExitState()
    {
        // Hides both aura effects, whichever phase the state was left in.
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
