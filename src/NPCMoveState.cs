/*
 * Moves the NPC along moveDirection, each frame easing velocity toward moveDirection times
 * moveSpeed, moving through the move handler and facing the enemy. UpdateAnimation picks forward,
 * back, up or down clips by the dominant axis and facing, and spawns ground smoke or move effects
 * on a short cooldown. The AI is consulted every frame in CheckNextState; LoadData must set
 * moveSpeed from the current power data.
 */
using UnityEngine;

public class NPCMoveState : BasicState {
    private NpcControl _parent;
    public NPCMoveState(NpcControl fighter) { _stateID = StateID.MoveStateID; _parent = fighter; }

    private Vector2
            _velocity;

        /// <summary>
        /// Lerp factor per second: at 60 fps each frame closes 10/60, about 17%, of the gap to the
        /// target speed.
        /// </summary>
        float smoothedMovementFactor = 10f;

        Vector2 moveSpeed;
        /// <summary>
        /// Cooldown shared by both effect kinds: 0.2 s after smoke, 0.1 s after a move effect;
        /// counted down in UpdateAnimation only while non-negative.
        /// </summary>
        float timeSpamFX;

        public Vector2 moveDirection;


        public override void ExitState()
        {
        }

        public override void LoadData()
        {
            moveSpeed = _parent.currentPowerData.moveSpd;
        }

        public override void EnterState()
        {
            // Starts from the handler's velocity so a change into this state carries over current
            // motion.
            _velocity = _parent.moveHandler.velocity;
        }

        public override void CheckNextState()
        {
            _parent.aiControl.MoveStateThinking();
        }
        void SpawmMoveBackFX()
        {
            if (_parent.moveHandler.isGrounded)
            {
                if (timeSpamFX < 0)
                {
                    _parent.effectSpam.SpawnSmokeFX();
                    timeSpamFX = 0.2f;
                }
            }
        }
        void SpawmMoveForwardFX(bool isFlip)
        {
            if (_parent.moveHandler.isGrounded)
            {
                if (timeSpamFX < 0)
                {
                    // *** Ignore flip sign mark to resp real direction 

                    _parent.effectSpam.SpawnMoveFX(isFlip);
                    timeSpamFX = 0.1f;
                }
            }
        }
        private void UpdateAnimation()
        {
            if (Mathf.Abs(moveDirection.x) >= Mathf.Abs(moveDirection.y))
            {
                // Horizontal ties land here; moving toward the facing side is forward, else back,
                // and an x of 0 compares as leftward.
                if (moveDirection.x > 0 == _parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(!_parent.isFacingRight);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
            else
            {
                _parent.animator.Play(moveDirection.y > 0 ? "Move_Up" : "Move_Down");
            }
            if (timeSpamFX >= 0)
            {
                timeSpamFX -= Time.deltaTime;
            }
        }

        public override void ExecuteState()
        {
            _velocity.x = Mathf.Lerp(_velocity.x, moveDirection.x * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
            if (_parent.GetOpDirection().y * moveDirection.y > 0)
            {
                // Moving vertically toward the opponent adds 50 to the vertical speed.
                _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * (moveSpeed.y + 50f), Time.deltaTime * smoothedMovementFactor);
            }
            else
            {
                _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);
            }
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            _velocity = _parent.moveHandler.velocity;
            _parent.UpdateFacingEnemy();
            UpdateAnimation();

        }
    }
