using UnityEngine;

public class NPCChargeEnergyState : BasicState {
    private NpcControl _parent;
    public NPCChargeEnergyState(NpcControl fighter) { _stateID = StateID.ChargeEnergyStateID; _parent = fighter; }

    // Is charge fx active?
    bool isActiveCharge = false;
    float waitTime;
    // Switch to attack or keep charge
    bool isMaxKi;

    public override void EnterState()
        {
            isMaxKi = false;
            // At full KI on the top power level no charge starts, and isMaxKi tells the AI to
            // switch. At full KI below it, 50 KI go into the next power level.
            if (_parent.KI >= _parent.currentPowerData.maxKI && _parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                _parent.animator.Play("idle_3_1");
            }
            else if (_parent.KI >= _parent.currentPowerData.maxKI)
            {
                _parent.KI -= 50;
                _parent.PowerUpLevel();
                _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);
                _parent.animator.Play("Tranform_1_1");
                _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
                _parent.effectSpam.ActiveSuperAuraFX();
                waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;
                isActiveCharge = false;
            }
            else
            {
                _parent.animator.Play("buff_power_2_1_2");
                waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;
                isActiveCharge = false;
            }
        }

        public override void ExecuteState()
        {
            // isActiveCharge latches true once the wait is over, so the shake, animation and aura
            // start once; then KI rises by recoverySpd a second up to maxKI.
            if (!isMaxKi && !isActiveCharge && waitTime < 0)
            {
                isActiveCharge = true;
                SingletonMono<CameraFxHandle>.I.ShakeNormal();
                _parent.animator.Play("buff_power_2_1_2");
                _parent.effectSpam.ShowAuraTranform(false, Color.white);
                _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
            }
            else if (!isMaxKi && !isActiveCharge)
            {
                waitTime -= Time.deltaTime;
            }
            else if (!isMaxKi && _parent.KI < _parent.currentPowerData.maxKI)
            {
                _parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
            }
            else if (!isMaxKi)
            {
                isMaxKi = true;
                _parent.effectSpam.ShowAura(false, true, Color.white);
                _parent.animator.Play("idle_3_1");
            }
            _parent.UpdateFacingEnemy();
        }

        public override void CheckNextState()
        {
            // The AI decides every frame whether to keep charging or attack.
            _parent.aiControl.ChargeEnergyStateThinking(isMaxKi);

        }
        public override void ExitState()
        {
            // Hides both aura effects however the state is left.
            _parent.effectSpam.ShowAuraTranform(false, Color.white);
            _parent.effectSpam.ShowAura(false, true, Color.white);
        }
    }
