/// <summary>
/// Base for NPC states: every hook defaults to doing nothing, CanEnterState defaults to true, and
/// ID, CurrentStateId and GetStateId all return the _stateID that subclasses assign.
/// </summary>
public abstract class NpcState {
    protected StateID _stateID;
    public StateID ID => _stateID;

    public virtual void CheckNextState() { }
    public virtual void LoadData() { }
    public virtual void ReloadState(ReloadStateParam reloadData = null) { }
    public virtual void ExecuteState() { }
    public virtual void EnterState() { }
    public virtual void ExitState() { }
    public virtual bool CanEnterState() { return true; }

    public StateID CurrentStateId()
    {
        return _stateID;
    }

    public StateID GetStateId()
    {
        return _stateID;
    }
}
