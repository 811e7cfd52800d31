/*
 * Drives an enemy fighter by choosing a task and turning it into state changes on the parent
 * NpcControl. Each NPC state calls back into its matching thinking method. IdleStateThinking
 * either rolls for a new task in SelectBehavior or pushes the current task toward its state,
 * moving closer while the opponent is out of range. Actions that need a pause go through the
 * WaitDelay coroutine, whose runingTask flag makes the idle, combo, dash, move and charge thinking
 * methods return early until it ends. Alert flags let the move and charge states react to the
 * opponent until ResetAlertData clears them, and InitData must run before any thinking call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AIControl : MonoBehaviour
{
    private NpcControl npcControl;

    private Transform trans;

    private MapInfo mapInfo;

    /// <summary>
    /// Per-level tuning: the *_rate fields are percentages fed to WillActive, and the *_range
    /// fields are distances compared against GetDistanceWithOp with a strict less-than.
    /// </summary>
    private ConfigAIRecord myAIData;

    /// <summary>
    /// None means the next idle tick picks a fresh task through SelectBehavior.
    /// </summary>
    public TaskIndex currentTask;

    //for combat
    private bool runingTask;
    /// <summary>
    /// Holds the most recently started WaitDelay so ForceStopTask can cancel it; each new schedule
    /// overwrites the previous reference.
    /// </summary>
    private IEnumerator waitToEndAction;
    /// <summary>
    /// Alert flags are only set by Alert and AlertUltimateMove and stay set until ResetAlertData,
    /// so one opponent action can trigger reactions on several ticks.
    /// </summary>
    private bool alertKi;
    private bool alertDefend = false;
    private bool alertUltimateMove = false;
    private bool alertCounterStrongAtk = false;
    private bool alertCounterCounter = false;

    public void InitData()
    {
        trans = transform;
        mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
        npcControl = GetComponentInParent<NpcControl>();

        currentTask = TaskIndex.None;

        // The enemy AI level selects which config row supplies all rates and ranges below.
        var level = SingletonMono<GameManager>.I.GetEnemyAILevel();
        myAIData = ConfigDataManager.configAI.GetRecord(level);
    }

    /// <summary>
    /// runingTask stays true for the whole delay, blocking the guarded thinking methods, and the
    /// state change happens only if the coroutine runs to the end.
    /// </summary>
    IEnumerator WaitDelay(BasicState nextState, float delay)
    {
        runingTask = true;

        yield return new WaitForSeconds(delay);

        runingTask = false;
        npcControl.ChangeState(nextState);
    }

    private void ChangeState(BasicState nextState)
    {
        npcControl.ChangeState(nextState);
    }

    /// <summary>
    /// Only records the task without changing state, so the current idle tick ends and the next
    /// IdleStateThinking call acts on it.
    /// </summary>
    private void StopFollowOp(TaskIndex startTask)
    {
        currentTask = startTask;
    }

    /// <summary>
    /// Switching to idle right away hands the new task to IdleStateThinking on its next call.
    /// </summary>
    private void StartRunningBot(TaskIndex startTask)
    {
        currentTask = startTask;
        npcControl.ChangeState(npcControl.idleState);
    }

    // end current action, then start new task with delay
    private void StartRunningBot(TaskIndex startTask, float delay)
    {
        currentTask = startTask;
        waitToEndAction = WaitDelay(npcControl.idleState, delay);
        StartCoroutine(waitToEndAction);
    }

    /// <summary>
    /// Resetting runingTask matters: a stopped coroutine never clears it, and the guarded thinking
    /// methods would otherwise stay blocked.
    /// </summary>
    public void ForceStopTask()
    {
        currentTask = TaskIndex.None;
        if (runingTask)
        {
            StopCoroutine(waitToEndAction);
            runingTask = false;
        }
    }

    public void EndCurrentTask()
    {
        currentTask = TaskIndex.None;
        ChangeState(npcControl.idleState);
    }

    /// <summary>
    /// Unlike EndCurrentTask, the NPC stays in its current state and only the task is cleared.
    /// </summary>
    public void CompleteTask()
    {
        currentTask = TaskIndex.None;
    }

    public void IdleStateThinking()
    {
        if (npcControl.isTraining)
            return;

        if (runingTask) return;

        // A dead opponent overrides any task and sends the NPC to its win state.
        if (npcControl._oppenent.isDead)
        {
            npcControl.ChangeState(npcControl.winState);
            return;
        }

        if (currentTask == TaskIndex.None)
        {
            SelectBehavior();
        }
        else
        {
            float dis = GetDistanceWithOp();
            // Transforming and charging share the charge state; ChargeEnergyStateThinking ends the
            // task once ki is full.
            if (currentTask == TaskIndex.WantToTransform || currentTask == TaskIndex.WantToChargeEnergy)
            {
                ChangeState(npcControl.chargeEnergyState);
            }
            else if (currentTask == TaskIndex.WantToAtk)
            {
                // Strict comparison: with melee_range 2 and a distance of exactly 2.0, the NPC
                // moves instead of attacking.
                if (dis < myAIData.melee_range)
                {
                    // The combo starts after action_delay, and runingTask keeps this branch from
                    // being re-entered during the wait.
                    waitToEndAction = WaitDelay(npcControl.atkComboState[0], myAIData.action_delay);
                    StartCoroutine(waitToEndAction);
                }
                else
                {
                    ChangeState(npcControl.moveState);
                }
            }
            else if (currentTask == TaskIndex.WantToStrongAtk)
            {
                if (dis < myAIData.strong_atk_range)
                {
                    waitToEndAction = WaitDelay(npcControl.superMoveState, myAIData.action_delay);
                    StartCoroutine(waitToEndAction);
                }
                else
                {
                    ChangeState(npcControl.moveState);
                }
            }
            else if (currentTask == TaskIndex.WantToCounter)
            {
                if (dis < myAIData.melee_range)
                {
                    waitToEndAction = WaitDelay(npcControl.counterState, myAIData.action_delay);
                    StartCoroutine(waitToEndAction);
                }
                else
                {
                    ChangeState(npcControl.moveState);
                }
            }
            else if (currentTask == TaskIndex.WantToUltimateMove)
            {
                // If the ultimate cannot be entered yet, the NPC charges while keeping the task;
                // reaching full ki in the charge state then ends it.
                if (npcControl.ultimateMoveState.CanEnterState())
                {
                    ChangeState(npcControl.ultimateMoveState);
                }
                else
                {
                    ChangeState(npcControl.chargeEnergyState);
                }
            }
            else if (currentTask == TaskIndex.WantToNormalMove)
            {
                if (npcControl.normalMoveState.CanEnterState())
                {
                    ChangeState(npcControl.normalMoveState);
                }
                else
                {
                    ChangeState(npcControl.chargeEnergyState);
                }
            }
        }
    }

    // chọn action
    private void SelectBehavior()
    {
        // Rolls run in a fixed priority and the first success wins; if every roll fails,
        // currentTask stays None and the next idle tick rolls again.
        float dis = GetDistanceWithOp();

        // Full ki below max power transforms either on a transorm_rate roll or always when the
        // opponent is already at max power level.
        if (npcControl.IsMaxKi() && !npcControl.isMaxPowerLevel)
        {
            if (WillActive(myAIData.transorm_rate) || npcControl._oppenent.isMaxPowerLevel)
            {
                StopFollowOp(TaskIndex.WantToTransform);
                return;
            }
        }

        if (dis > myAIData.melee_range)
        {
            // Below 30 ki the NPC charges without a roll; from 30 to 99 it charges only on a
            // charge_rate roll.
            if (npcControl.KI < 30)
            {
                StopFollowOp(TaskIndex.WantToChargeEnergy);
                return;
            }

            if (npcControl.KI < 100 && WillActive(myAIData.charge_rate))
            {
                StopFollowOp(TaskIndex.WantToChargeEnergy);
                return;
            }

            if (!npcControl.isMaxPowerLevel && WillActive(myAIData.transorm_rate))
            {
                StopFollowOp(TaskIndex.WantToTransform);
                return;
            }
        }

        // The melee roll applies at any distance; ChooseMeleeTask then splits it into combo,
        // strong attack or counter.
        if (WillActive(myAIData.melee_rate))
        {
            StopFollowOp(ChooseMeleeTask());
            return;
        }

        if (dis > myAIData.melee_range)
        {
            if (WillActive(myAIData.normal_skill_rate))
            {
                StopFollowOp(TaskIndex.WantToNormalMove);
                return;
            }

            if (WillActive(myAIData.super_skill_rate))
            {
                StopFollowOp(TaskIndex.WantToUltimateMove);
                return;
            }
        }
    }

    /// <summary>
    /// comboIndex counts from 0 and indexes below 3 advance to comboIndex + 1, so atkComboState
    /// needs at least four entries; for example, index 1 connecting goes straight to entry 2.
    /// </summary>
    public void AtkComboThinking(int comboIndex, bool isHitOp, bool isHitGuard)
    {
        if (runingTask) return;

        if (comboIndex < 3)
        {
            if (isHitOp)
            {
                ChangeState(npcControl.atkComboState[comboIndex + 1]);
            }
            else if (isHitGuard)
            {
                // Hitting the guard may switch to a strong attack through idle; otherwise the next
                // hit follows after 0.05 s.
                if (WillActive(myAIData.counter_block_rate))
                {
                    StartRunningBot(TaskIndex.WantToStrongAtk);
                }
                else
                {
                    waitToEndAction = WaitDelay(npcControl.atkComboState[comboIndex + 1], 0.05f);
                    StartCoroutine(waitToEndAction);
                }
            }
            else
            {
                // A whiff may drop the task; otherwise the next hit follows after 0.1 s.
                if (WillActive(myAIData.stop_atk_rate))
                {
                    EndCurrentTask();
                }
                else
                {
                    waitToEndAction = WaitDelay(npcControl.atkComboState[comboIndex + 1], 0.1f);
                    StartCoroutine(waitToEndAction);
                }
            }
        }
        else
        {
            // After the last hit, a dash follow-up is only possible when that hit connected.
            if (isHitOp && npcControl.dashState.CanEnterState() && WillActive(myAIData.dash_atk_combo_rate))
            {
                waitToEndAction = WaitDelay(npcControl.dashState, 0.2f);
                StartCoroutine(waitToEndAction);
            }
            else
            {
                CompleteTask();
            }
        }
    }

    /// <summary>
    /// The task is cleared first, so an ultimate follow-up starts a new task and a plain dash reset
    /// leaves the task as None.
    /// </summary>
    public void DashAtkThinging()
    {
        if (runingTask) return;

        CompleteTask();

        if (npcControl.ultimateMoveState.CanEnterState()
            && WillActive(myAIData.super_skill_rate))
        {
            StartRunningBot(TaskIndex.WantToUltimateMove);
        }
        else if (npcControl.dashState.CanEnterState())
        {
            npcControl.dashState.ResetDash();
        }
    }

    /// <summary>
    /// Reactions are checked in order: defending against a normal move, answering an ultimate,
    /// counters to the opponent's combo, strong attack or counter, and finally approaching for the
    /// current task.
    /// </summary>
    public void MoveStateThinking()
    {
        if (runingTask) return;

        if (alertDefend && WillActive(myAIData.defend_rate))
        {
            npcControl.blockState.SetBlockTime(1.5f);
            ChangeState(npcControl.blockState);
            return;
        }

        if (alertUltimateMove)
        {
            if (npcControl.dashState.CanEnterState() && WillActive(myAIData.dash_counter_rate))
            {
                ChangeState(npcControl.dashState);
                return;
            }

            // Against an ultimate the block lasts 3.5 s, longer than the 1.5 s used against a
            // normal move.
            if (WillActive(myAIData.defend_rate))
            {
                npcControl.blockState.SetBlockTime(3.5f);
                ChangeState(npcControl.blockState);
                return;
            }

            if (npcControl.ultimateMoveState.CanEnterState() && WillActive(myAIData.super_skill_rate))
            {
                StartRunningBot(TaskIndex.WantToUltimateMove);
                return;
            }
        }

        float dis = GetDistanceWithOp();

        // The opponent's combo is answered with a 1 s block when close enough and the
        // counter_atk_rate roll succeeds.
        if (alertKi && dis < myAIData.defend_move_range && WillActive(myAIData.counter_atk_rate))
        {
            npcControl.blockState.SetBlockTime(1f);
            ChangeState(npcControl.blockState);
            return;
        }

        // The opponent's strong attack is answered with a combo task, and a counter (below) with a
        // strong attack task.
        if (alertCounterStrongAtk && dis < myAIData.defend_move_range && WillActive(myAIData.counter_strong_atk_rate))
        {
            StartRunningBot(TaskIndex.WantToAtk);
            return;
        }

        if (alertCounterCounter && dis < myAIData.defend_move_range && WillActive(myAIData.counter_counter_rate))
        {
            StartRunningBot(TaskIndex.WantToStrongAtk);
            return;
        }

        // Inside melee range only combo and counter tasks fire; any other task, including
        // WantToStrongAtk, ends here and returns to idle.
        if (dis < myAIData.melee_range)
        {
            npcControl.moveState.moveDirection = Vector2.zero;

            if (currentTask == TaskIndex.WantToAtk)
            {
                ChangeState(npcControl.atkComboState[0]);
            }
            else if (currentTask == TaskIndex.WantToCounter)
            {
                ChangeState(npcControl.counterState);
            }
            else
            {
                EndCurrentTask();
            }
        }
        else if (dis < myAIData.strong_atk_range)
        {
            if (currentTask == TaskIndex.WantToStrongAtk)
            {
                npcControl.moveState.moveDirection = Vector2.zero;
                ChangeState(npcControl.superMoveState);
            }
            else
            {
                npcControl.moveState.moveDirection = npcControl.GetOpDirection();
            }
        }
        else
        {
            npcControl.moveState.moveDirection = npcControl.GetOpDirection();
        }
    }

    /// <summary>
    /// Uses the same reaction chain as MoveStateThinking, then adds a close-range melee roll so
    /// charging can be broken off to attack.
    /// </summary>
    public void ChargeEnergyStateThinking(bool isMaxKi)
    {
        if (runingTask) return;

        // Full ki ends the task before any alert is considered.
        if (isMaxKi)
        {
            EndCurrentTask();
            return;
        }

        if (alertDefend && WillActive(myAIData.defend_rate))
        {
            npcControl.blockState.SetBlockTime(1.5f);
            ChangeState(npcControl.blockState);
            return;
        }

        if (alertUltimateMove)
        {
            if (npcControl.dashState.CanEnterState() && WillActive(myAIData.dash_counter_rate))
            {
                ChangeState(npcControl.dashState);
                return;
            }

            if (WillActive(myAIData.defend_rate))
            {
                npcControl.blockState.SetBlockTime(3.5f);
                ChangeState(npcControl.blockState);
                return;
            }

            if (npcControl.ultimateMoveState.CanEnterState()
                && WillActive(myAIData.super_skill_rate))
            {
                StartRunningBot(TaskIndex.WantToUltimateMove);
                return;
            }
        }

        float dis = GetDistanceWithOp();

        if (alertKi && dis < myAIData.defend_move_range && WillActive(myAIData.counter_atk_rate))
        {
            npcControl.blockState.SetBlockTime(1f);
            ChangeState(npcControl.blockState);
            return;
        }

        if (alertCounterStrongAtk && dis < myAIData.defend_move_range && WillActive(myAIData.counter_strong_atk_rate))
        {
            StartRunningBot(TaskIndex.WantToAtk);
            return;
        }

        if (alertCounterCounter && dis < myAIData.defend_move_range && WillActive(myAIData.counter_counter_rate))
        {
            StartRunningBot(TaskIndex.WantToStrongAtk);
            return;
        }

        if (dis < myAIData.defend_move_range && WillActive(myAIData.melee_rate))
        {
            StartRunningBot(ChooseMeleeTask());
            return;
        }
    }

    /// <summary>
    /// Not guarded by runingTask, so it keeps running while a delayed action is pending.
    /// </summary>
    public void BlockStateThinking()
    {
        if (alertKi)
        {
            // A combo alert shortens the block to 0.4 s.
            npcControl.blockState.SetBlockTime(0.4f);
        }

        float dis = GetDistanceWithOp();

        if (dis < myAIData.melee_range && WillActive(myAIData.block_counter_rate))
        {
            StartRunningBot(ChooseMeleeTask());
        }
    }

    public void NormalMoveThinging()
    {
        // Repeats the normal move with a fixed 60 percent chance instead of a config rate.
        if (npcControl.normalMoveState.CanEnterState()
            && WillActive(60))
        {
            npcControl.normalMoveState.ResetMove();
        }
        else
        {
            EndCurrentTask();
        }
    }

    public void StrongAtkThinging()
    {
        if (npcControl.dashState.CanEnterState()
            && WillActive(myAIData.dash_atk_strong_rate))
        {
            ChangeState(npcControl.dashState);
        }
        else
        {
            EndCurrentTask();
        }
    }

    public void CounterThinging()
    {
        float dis = GetDistanceWithOp();

        // Inside melee range the counter chains into a combo task; farther away it may dash or
        // end.
        if (dis < myAIData.melee_range)
        {
            StartRunningBot(TaskIndex.WantToAtk);
        }
        else if (npcControl.dashState.CanEnterState() && WillActive(myAIData.dash_atk_counter_rate))
        {
            ChangeState(npcControl.dashState);
        }
        else
        {
            EndCurrentTask();
        }
    }

    /// <summary>
    /// Maps the opponent's state to one alert flag; other state ids change nothing.
    /// </summary>
    public void Alert(StateID stateID)
    {
        if (stateID == StateID.AtkComboStateID)
        {
            alertKi = true;
        }
        else if (stateID == StateID.SuperMoveStateID)
        {
            alertCounterStrongAtk = true;
        }
        else if (stateID == StateID.CounterStateID)
        {
            alertCounterCounter = true;
        }
        else if (stateID == StateID.NormalMoveStateID)
        {
            alertDefend = true;
        }
    }

    public void ResetAlertData()
    {
        alertDefend = alertUltimateMove = alertKi = alertCounterStrongAtk = alertCounterCounter = false;
    }

    public void AlertUltimateMove()
    {
        alertUltimateMove = true;
    }

    // phần trăm tỉ lệ xuất hiện
    public bool WillActive(int rate)
    {
        // Random.Range with ints excludes the max, giving 0 to 9999; modulo 100 yields 0 to 99
        // with each value 100 times, so rate 30 succeeds for 0 to 29, that is 30 percent, rate 0
        // never, and 100 or more always.
        int randomValue = Random.Range(0, 10000) % 100;
        if (randomValue < rate)
        {
            return true;
        }

        return false;
    }

    // chọn ngẩu nhiên atk, atkStrong, counter
    public TaskIndex ChooseMeleeTask()
    {
        // One roll is split into bands: with atk_combo_rate 50 and atk_strong_rate 30, values 0 to
        // 49 give combo, 50 to 79 strong attack, and 80 to 99 counter.
        int randomValue = Random.Range(0, 10000) % 100;
        if (randomValue < myAIData.atk_combo_rate)
        {
            return TaskIndex.WantToAtk;
        }
        else
        if (randomValue < myAIData.atk_combo_rate + myAIData.atk_strong_rate)
        {
            return TaskIndex.WantToStrongAtk;
        }

        return TaskIndex.WantToCounter;
    }

    private float GetDistanceWithOp()
    {
        // Full 3D distance between the two transforms, so any height difference also counts toward
        // the ranges.
        return Vector3.Distance(trans.position, npcControl._oppenent._trans.position);
    }
}
