/*
 * Runs one step of an NPC attack combo chosen by comboIndex: EnterState resets timers and plays
 * the step's clip and effects, ExecuteState lunges along the attack direction until moveTime or
 * until ReloadState reports a hit or block, and CheckNextState hands the follow-up to the AI once
 * after changeTime or returns to idle after endTime. ExitState recovers KI if the blow hit and
 * stops the ghost trail. LoadData must fill stateData from the current power data before
 * EnterState reads it.
 */
using UnityEngine;

public class NPCAtkComboState : BasicState
    {
        private int _comboIndex;
        private NpcControl _parent;
        public NPCAtkComboState(NpcControl fighter, int comboIndex) { _stateID = StateID.AtkComboStateID; _parent = fighter; _comboIndex = comboIndex; }

        private float _runStateTime;
        private AtkStateData stateData;
        private float _atkSpeed;
        private bool _isHitOP, _isHitBlock;
        private Vector2 _atkDirection;
        bool isAiThinking;

        public override void LoadData()
        {
            // Indexes atkData by comboIndex, so the current power data needs an entry for each
            // combo step used.
            stateData = _parent.currentPowerData.atkData[_comboIndex];
        }

        // Handle when attacker is hit
        public override void ReloadState(ReloadStateParam reloadData)
        {
            // The as-cast yields null for any other ReloadStateParam subtype, so callers pass an
            // AtkReloadParam here.
            AtkReloadParam reload = reloadData as AtkReloadParam;
            _isHitOP = reload.isHitOP;
            _isHitBlock = reload.isHitBlock;
        }

        public override void EnterState()
        {
            isAiThinking = false;
            _runStateTime = 0;
            _atkSpeed = stateData.spdMax;
            _atkDirection = _parent.GetAtkDirection();
            _isHitOP = false;
            _isHitBlock = false;
            // Step 1's blow is Atk_Combo_7 (ATK_COMBO_2); Atk_Combo_1 is a dash attack's.
            _parent.animator.Play(_comboIndex == 1 ? "Atk_Combo_7" : "Atk_Combo_" + _comboIndex);
            _parent.UpdateFacingEnemy();
            _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
            _parent.audioHandle.PlaySound(stateData.atkSound);
        }

        public override void ExecuteState()
        {
            if (!_isHitOP && !_isHitBlock)
            {
                if (_runStateTime < stateData.moveTime)
                {
                    _parent.moveHandler.moveATK(_atkDirection * _atkSpeed * Time.deltaTime);

                    // Speed drops linearly by friction per second down to zero.
                    _atkSpeed = Mathf.Max(0, _atkSpeed - stateData.friction * Time.deltaTime);
                }
            }
            // The timer runs on after a hit, so endTime and changeTime still count from entry.
            _runStateTime += Time.deltaTime;
        }

        public override void CheckNextState()
        {
            if(_runStateTime > stateData.endTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
            else if (_runStateTime > stateData.changeTime && !isAiThinking)
            {
                // Once per step, the AI chooses the follow-up from how the blow went.
                isAiThinking = true;
                _parent.aiControl.AtkComboThinking(_comboIndex, _isHitOP, _isHitBlock);
            }
        }

        public override void ExitState()
        {
            // Recovery only happens when this step connected and KI is below the cap.
            if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
            {
                _parent.RecoveryKI();
            }
            _parent.ghostEffect.StopGhostFx();
        }
    }
