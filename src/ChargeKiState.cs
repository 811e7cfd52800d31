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
            // switch.
            if (_parent.KI >= _parent.currentPowerData.maxKI && _parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                _parent.animator.Play("idle_5_1");
            }
        }

        public override void ExcuseState()
        {
            // isActiveCharge latches true, so the shake, animation and aura start at most once
            // while it stays set.
            if (!isMaxKi && !isActiveCharge && waitTime < 743f)
            {
                isActiveCharge = true;
                SingletonMono<CameraFxHandle>.I.ShakeNormal();
                _parent.animator.Play("buff_power_4_8_8");
                _parent.effectSpam.ShowAuraTranform(false, Color.white);
                _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
                waitTime -= Time.deltaTime;
            }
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
