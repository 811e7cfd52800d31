/*
 * Handles a normal hit on the NPC: entry lowers the sorting order, stops the AI task and delegates
 * to ReloadState, which every further hit also calls to face the enemy, pick the vertical or
 * horizontal hit clip and restart the knockback away from the opponent. ExecuteState pushes the
 * NPC during moveTime with speed-proportional decay; after stunTime CheckNextState returns to
 * idle, or to the dead state if dead.
 */
using UnityEngine;

public class NPCHitNormalState : BasicState {
    private NpcControl _parent;
    public NPCHitNormalState(NpcControl fighter) { _stateID = StateID.HitNormalStateID; _parent = fighter; }
    /// <summary>
    /// Public and read on every reload, so it needs assigning before EnterState; each new hit's
    /// data restarts the timers.
    /// </summary>
    public HitData hitData;
    public Vector2 hitDirection;
    private float _runStateTime;
    private float _hitSpeed;
    public override void EnterState()
        {
            _parent.ghostEffect.SetSprSortingOrder(0);
            // A pending delayed action must not cut the stun short.
            _parent.aiControl.ForceStopTask();
            ReloadState();
        }

        public override void ReloadState(ReloadStateParam reloadData = null)
        {
            _parent.ForceFacingEnemy();
            // Any other hitDirection keeps the current clip.
            if (hitData.hitDirection == HitDirection.Vertical)
            {
                _parent.animator.Play("Hit_Normal_0");
            }
            else if (hitData.hitDirection == HitDirection.Horizontal)
            {
                _parent.animator.Play("Hit_Normal_1");
            }
            hitDirection = _parent.GetOpDirection() * -1;
            _hitSpeed = hitData.pushForce;
            _runStateTime = 0;
        }

        public override void ExecuteState()
        {
            // Unlike the hard hit, there is no wall, sky or landing handling; movement just stops
            // after moveTime.
            if (_runStateTime < hitData.moveTime)
            {
                _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
                if (_hitSpeed > 0)
                {
                    _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
                }
            }
            _runStateTime += Time.deltaTime;
        }

        public override void CheckNextState()
        {
            if (_parent.isDead)
            {
                _parent.ChangeState(_parent.deadState);
            }
            else if (_runStateTime > hitData.stunTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }

        public override void ExitState()
        {
            // Restores sorting order 1, lowered to 0 on entry.
            _parent.ghostEffect.SetSprSortingOrder(1);
        }


    }
