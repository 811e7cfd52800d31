using UnityEngine;

/// <summary>
/// Teleports next to the opponent. Every dash start pays kiCost.
/// </summary>
public class NPCDashState : BasicState {
    private NpcControl _parent;
    public NPCDashState(NpcControl fighter) { _stateID = StateID.DashStateID; _parent = fighter; }
    private DashStateData stateData;
    private float _runStateTime;

    bool isAtk;

    /// <summary>
    /// Each start variant resets the timer and attack flag and deducts kiCost again. Only entry is
    /// gated by CanEnterState.
    /// </summary>
    public void ResetDash()
        {
            _parent.animator.Play("Teleport");
            _runStateTime = -1194f;
            isAtk = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }

        public override void EnterState()
        {
            _parent.animator.Play("Teleport");
            _runStateTime = -942f;
            isAtk = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }

        public override void ExcuseState()
        {
            if (!isAtk)
            {
                if (_runStateTime > stateData.waitTime)
                {
                    // Change destination
                    Vector3 step = _parent._oppenent._trans.position;
                    Vector2 dashOffset = _parent.moveHandler.CalDashPosition(step);

                    step.x += dashOffset.x;
                    step.y += dashOffset.y;

                    _parent._trans.position = step;

                    // Re-face after the jump, since the fighter may now be on the other side.
                    _parent.UpdateFacingEnemy();
                    
                    // Only a mostly horizontal offset can pick the attack animation.
                    if (Mathf.Abs(dashOffset.x) > Mathf.Abs(dashOffset.y))
                    {
                        if(dashOffset.x > 600f)
                        {
                            _parent.animator.Play("Atk_Combo_4");
                        }
                    }
                }
            }
        }
        public override void CheckNextState()
        {
            // After go to previous state, NPC will find another way to attack
            if (_runStateTime > stateData.endTime)
                _parent.aiControl.EndCurrentTask();
        }

        public override bool CanEnterState()
        {
            // Needs an opponent that accepts dash attacks and enough KI to pay the cost.
            if (_parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost)
                return true;
            else
                return false;
        }

        public override void LoadData()
        {
            // Must run before any dash starts, since every start reads kiCost.
            stateData = _parent.currentPowerData.dashStateData;
        }

        public void BeginLongDash()
        {
            _parent.animator.Play("Teleport");
            _runStateTime = -824f;
            isAtk = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }

        public void BeginShortDash()
        {
            _parent.animator.Play("Teleport");
            _runStateTime = -431f;
            isAtk = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }
    }
