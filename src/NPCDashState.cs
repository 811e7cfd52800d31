/*
 * Performs a teleport dash attack: EnterState, or ResetDash for a repeat dash, plays the teleport
 * clip and pays kiCost, then after waitTime ExecuteState moves the NPC onto the opponent plus an
 * offset from CalDashPosition and plays an attack clip matching that offset. CheckNextState lets
 * the AI decide once after changeTime and ends the task after endTime. CanEnterState requires the
 * opponent to accept dash attacks and enough KI; LoadData must set stateData first.
 */
using UnityEngine;

public class NPCDashState : BasicState {
    private NpcControl _parent;
    public NPCDashState(NpcControl fighter) { _stateID = StateID.DashStateID; _parent = fighter; }
    private DashStateData stateData;
    private float _runStateTime;

    bool isAtk;
    bool isAiThinking;

    /// <summary>
    /// Repeats EnterState's setup without a state change, so each chained dash restarts the timer
    /// and pays kiCost again.
    /// </summary>
    public void ResetDash()
        {
            _parent.animator.Play("Teleport");
            _runStateTime = 0;
            isAtk = isAiThinking = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }

        public override void EnterState()
        {
            _parent.animator.Play("Teleport");
            _runStateTime = 0;
            isAtk = isAiThinking = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }

        public override void ExecuteState()
        {
            if (!isAtk)
            {
                // isAtk latches true after the jump, so the teleport happens once per dash.
                if (_runStateTime > stateData.waitTime)
                {
                    // Change destination
                    Vector3 destination = _parent._oppenent._trans.position;
                    Vector2 dashOffset = _parent.moveHandler.CalDashPosition(destination);

                    // Only x and y are offset; the opponent's z is kept.
                    destination.x += dashOffset.x;
                    destination.y += dashOffset.y;

                    _parent._trans.position = destination;

                    _parent.UpdateFacingEnemy();
                    
                    // A larger horizontal offset picks a side attack; negative offsets share Atk_Combo_1.
                    if (Mathf.Abs(dashOffset.x) > Mathf.Abs(dashOffset.y))
                    {
                        // E.g. offset (-40, 10) gives |x| > |y| and x < 0, so Atk_Combo_1 plays.
                        _parent.animator.Play(dashOffset.x > 0 ? "Atk_Combo_5" : "Atk_Combo_1");
                    }
                    else
                    {
                        _parent.animator.Play(dashOffset.y > 0 ? "Atk_Combo_4" : "Atk_Combo_1");
                    }
                    isAtk = true;
                }
            }
            _runStateTime += Time.deltaTime;
        }
        public override void CheckNextState()
        {
            // After go to previous state, NPC will find another way to attack
            if (_runStateTime > stateData.endTime)
                _parent.aiControl.EndCurrentTask();
            else if (_runStateTime > stateData.changeTime && !isAiThinking)
            {
                // Once per dash, the AI may teleport again (ResetDash) or go for the ultimate.
                isAiThinking = true;
                _parent.aiControl.DashAtkThinging();
            }
        }

        public override bool CanEnterState()
        {
            // Both checks read current values; KI equal to kiCost is enough.
            if (_parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost)
                return true;
            else
                return false;
        }

        public override void LoadData()
        {
            stateData = _parent.currentPowerData.dashStateData;
        }
    }
