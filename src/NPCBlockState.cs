/*
 * Keeps the NPC blocking while a countdown runs: SetBlockTime and ResetBlockTime only raise
 * blockTime, ExecuteState drains it each frame, and CheckNextState ends the AI task once it goes
 * negative. Each reload turns the NPC to face the enemy and lets the AI rethink the block.
 */
using UnityEngine;

public class NPCBlockState : BasicState
    {
        private NpcControl _parent;
        public NPCBlockState(NpcControl fighter) { _stateID = StateID.BlockStateID; _parent = fighter; }
        // Duration of block study, after time out NPC will try to find better ways to stay alive.
        float blockTime;

        public override void CheckNextState()
        {
            if (blockTime < 0)
                _parent.aiControl.EndCurrentTask();
        }

        public void SetBlockTime(float time)
        {
            // Only extends: with 0.3 left, SetBlockTime(0.5) sets 0.5, while SetBlockTime(0.2)
            // leaves 0.3.
            if (blockTime < time)
                blockTime = time;
        }

        public override void ReloadState(ReloadStateParam reloadData = null)
        {
            _parent.ForceFacingEnemy();
            _parent.aiControl.BlockStateThinking();
        }
        public override void EnterState()
        {
            _parent.audioHandle.PlaySound(SoundIndex.JUMP);
            _parent.animator.Play("Block");
        }
        public override void ExecuteState()
        {
            blockTime -= Time.deltaTime;
        }
        public override void ExitState()
        {

        }

        public void ResetBlockTime(float time)
        {
            if (blockTime < time)
                blockTime = time;
        }
    }
