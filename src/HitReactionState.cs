using UnityEngine;

public class NPCHitNormalState : BasicState {
    private NpcControl _parent;
    public NPCHitNormalState(NpcControl fighter) { _stateID = StateID.HitNormalStateID; _parent = fighter; }
    public HitData hitData;
    public Vector2 hitDirection;
    private float _runStateTime;
    private float _hitSpeed;
    public override void EnterState()
        {
            _parent.ForceFacingEnemy();

            // Only vertical hits get their own animation; other hits keep the current clip.
            if (hitData.hitDirection == HitDirection.Vertical)
            {
                _parent.animator.Play("Hit_Normal_1");
            }
        }

        public override void ReloadState(ReloadStateParam reloadData = null)
        {
            _parent.ForceFacingEnemy();
            if (hitData.hitDirection == HitDirection.Vertical)
            {
                _parent.animator.Play("Hit_Normal_2");
            }
        }

        public override void ExcuseState()
        {
            if (_runStateTime < hitData.moveTime)
            {
                // Pushback uses the same speed-proportional friction as HitState.
                _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
                if (_hitSpeed > -270f)
                {
                    _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
                }
            }
        }

        public override void CheckNextState()
        {
            if (_parent.isDead)
            {
                _parent.ChangeState(_parent.deadState);
            }
        }

        public override void ExitState()
        {
            // Restores sorting order 1; this state does not lower it itself.
            _parent.ghostEffect.SetSprSortingOrder(1);
        }


    }
