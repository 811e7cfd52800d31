/*
 * Plays the NPC's death: on the ground the fall and landing effects fire on entry; in the air the
 * fighter is knocked back and, each frame, pulled down by gravity and slowed by friction until it
 * lands, when the same landing effects fire.
 */
using UnityEngine;

public class NPCDeadState : BasicState {
    private NpcControl _parent;
    public NPCDeadState(NpcControl fighter) { _stateID = StateID.NullStateID; _parent = fighter; }
    /// <summary>
    /// Units per second squared added downward each airborne frame; friction shrinks horizontal
    /// speed by 300 a second.
    /// </summary>
    private float gravity = 900f;
    private float friction = 300f;
    
    private Vector2 _velocity;

    public override void EnterState()
    {
        // On the ground the fall animation, smash effect, landing sound and dead-one GUI flag fire
        // at once; in the air they wait for the landing, and the fighter flies back at 500.
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.LANDING);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
        else
        {
            _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
            _parent.animator.Play("Hit_die");
            _velocity.x = _parent.isFacingRight ? -500 : 500;
        }
    }

    public override void ExecuteState()
    {
        // Gravity accumulates only while airborne.
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;
            // If one frame's friction would overshoot zero, x snaps to 0: at 60 fps the step is 5,
            // so 3 becomes 0 rather than -2.
            if (Mathf.Abs(_velocity.x) > friction * Time.deltaTime)
            {
                _velocity.x -= Mathf.Sign(_velocity.x) * friction * Time.deltaTime;
            }
            else
            {
                _velocity.x = 0;
            }
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Takes the move handler's velocity back so the next frame starts from it.
            _velocity = _parent.moveHandler.velocity;
        }
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.ghostEffect.StopGhostFx();
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.LANDING);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }
}
