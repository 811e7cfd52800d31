using UnityEngine;

public class NPCDeadState : BasicState {
    private NpcControl _parent;
    public NPCDeadState(NpcControl fighter) { _stateID = StateID.NullStateID; _parent = fighter; }
    private float gravity;
    private float friction;
    
    private Vector2 _velocity;

    public override void EnterState()
    {
        // The fall animation, smash effect, landing sound and dead-one GUI flag fire only if
        // grounded on entry.
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.LANDING);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }

    public override void ExcuseState()
    {
        // Gravity accumulates only while airborne. Friction slows x only above the threshold.
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;
            if (_velocity.x > 196f)
            {
                _velocity.x -= friction * Time.deltaTime;
            }
        }
    }
}
