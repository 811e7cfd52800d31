/*
 * Plays the fighter's defeat. If the fighter is grounded on entry, the death animation,
 * ground-smash effects and sound play at once, and the in-game GUI is flagged. If it is airborne,
 * it is knocked away from the side it faces at 500 units per second and falls under gravity until
 * landing triggers the same ground effects.
 */
using UnityEngine;

public class PlayerDeadState : BasicState
{
    PlayerControl _parent;
    /// <summary>
    /// Both gravity and friction are in units per second squared.
    /// </summary>
    float gravity = 900f;
    float friction = 300f;
    Vector2 _velocity = Vector2.zero;

    public PlayerDeadState(PlayerControl fighter) 
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        if(_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);   
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;     
        }
        else
        {
            _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

            _parent.animator.Play("Hit_die");
            if(_parent.isFacingRight)
            {
                _velocity.x = - 500;
            }
            else
            {
                _velocity.x = 500;
            }
        }
        
    }

    public override void ExecuteState()
    {
        if(_parent.moveHandler.isGrounded == false)
        {
            _velocity.y -= gravity * Time.deltaTime;
            // Friction pulls horizontal speed toward zero. When less than one frame's worth
            // remains, the speed is set to 0 so it cannot flip sign. At 60 fps friction removes 5
            // per frame, so 500 reaches 0 after 100 frames.
            if(Mathf.Abs(_velocity.x) > friction * Time.deltaTime)
            {
                _velocity.x -= Mathf.Sign(_velocity.x) * friction * Time.deltaTime;
                
            }
            else
            {
                _velocity.x = 0;
            }
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Reading the velocity back from moveHandler carries any correction it applied into
            // the next frame.
            _velocity = _parent.moveHandler.velocity;
        }

        if(_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.ghostEffect.StopGhostFx();
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);  
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }
}
