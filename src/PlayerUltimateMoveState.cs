/// <summary>
/// The player's beam (UltimateMoveState); entering it alerts the AI.
/// </summary>
public class PlayerUltimateMoveState : UltimateMoveState
{
    PlayerControl _parent;

    public PlayerUltimateMoveState(PlayerControl fighter) : base(fighter)
    {
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        base.EnterState();
        // This runs after base.EnterState, so the KI is already spent and the charge animation has
        // started when the opponent is told.
        _parent._oppenent.AlertUltimateMove();
    }

    public override void CheckNextState()
    {
        if (isEndSkill)
        {
            // isEndSkill is set when endTime passes or by a final-blow or lost-clash reload; the
            // player then returns to idle.
            _parent.ChangeState(_parent.idleState);
        }
    }
}
