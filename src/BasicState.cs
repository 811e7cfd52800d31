/// <summary>
/// Defines the base of a state machine. Each BasicState carries a StateID and empty virtual hooks
/// for entering, running, checking the next state and leaving. ReloadStateParam subclasses carry
/// flags that are passed into ReloadState, and NullState is a state that has only NullStateID.
/// </summary>
public class ReloadStateParam
{

}

public class AtkReloadParam : ReloadStateParam
{
    public bool isHitOP;
    public bool isHitBlock;

    
    public AtkReloadParam(bool isHitOP_ , bool isHitBlock_)
    {
        this.isHitOP = isHitOP_;
        this.isHitBlock = isHitBlock_;
    }
}

public class SuperSkillReloadParam : ReloadStateParam
{
    public bool isEndSkill;
    public bool isHitSuperSkill;
    public bool isLosehitFight;
    public SuperSkillReloadParam(bool isEndSkill_ = false, bool isHitSuperSkill_ = false, bool isLosehitFight_ = false)
    {
        this.isEndSkill = isEndSkill_;
        this.isHitSuperSkill = isHitSuperSkill_;
        this.isLosehitFight = isLosehitFight_;
    }
}  

public class GrabReloadParam : ReloadStateParam
{
    public bool isGrab;
    public bool isGrabAtk;
}

public abstract class BasicState
{
    protected StateID _stateID;
    public StateID ID { get { return _stateID; } }

    protected BasicState() {   }

    virtual public void CheckNextState() { }

    virtual public void LoadData() { }

    /// <summary>
    /// The default argument is null, so overrides must handle a call with no parameter and cast it
    /// to the subclass they expect.
    /// </summary>
    virtual public void ReloadState(ReloadStateParam reloadData = null) { }

    virtual public void ExecuteState() { }

    virtual public void EnterState() { }

    virtual public void ExitState() { }

    virtual public bool CanEnterState() { return true; }
}

public class NullState : BasicState
{
    public NullState()
    {
        _stateID = StateID.NullStateID;
    }
}
