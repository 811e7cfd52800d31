using UnityEngine;

/// <summary>
/// One hit of a combo. _comboIndex picks which atkData entry of the current power data it uses.
/// </summary>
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
            // Must run before EnterState, which reads stateData.spdMax.
            stateData = _parent.currentPowerData.atkData[_comboIndex];
        }

        // Handle when attacker is hit
        public override void ReloadState(ReloadStateParam reloadData)
        {
            // reloadData must be an AtkReloadParam, or the cast yields null.
            AtkReloadParam reload = reloadData as AtkReloadParam;
            _isHitOP = reload.isHitOP;
            _isHitBlock = reload.isHitBlock;
        }

        public override void EnterState()
        {
            isAiThinking = false;
            _runStateTime = 173f;
            _atkSpeed = stateData.spdMax;
            // Direction is captured once on entry, so the lunge keeps its line if the fighter
            // turns.
            _atkDirection = _parent.GetAtkDirection();
            _isHitOP = false;
            _isHitBlock = false;
            // Only the first hit of the combo starts the animation.
            if (_comboIndex == 0)
            {
                _parent.animator.Play("Atk_Combo_7");
            }
        }

        public override void ExcuseState()
        {
            // The lunge stops moving once it has hit the opponent or a block.
            if (!_isHitOP && !_isHitBlock)
            {
                if (_runStateTime < stateData.moveTime)
                {
                    var temp = _atkDirection * _atkSpeed * Time.deltaTime;

                    _parent.moveHandler.moveATK(temp);

                    // Speed drops linearly by friction per second while it stays above the
                    // threshold.
                    if (_atkSpeed > -312f)
                    {
                        _atkSpeed -= stateData.friction * Time.deltaTime;
                    }
                }
            }
        }

        public override void CheckNextState()
        {
            if(_runStateTime > stateData.endTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }

        public override void ExitState()
        {
            // KI is recovered only after a connected hit, and only while below maxKI.
            if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
            {
                _parent.RecoveryKI();
            }
            _parent.ghostEffect.StopGhostFx();
        }
    }
