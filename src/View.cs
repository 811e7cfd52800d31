/*
 * Base screen. Its hooks do nothing by default, PreWalkIn returns true, and WalkIn and WalkOut
 * return a zero duration.
 */
using UnityEngine;

public class View : MonoBehaviour
{
    public ViewIndex viewID;
    public Texture2D[] texturesUnloadWhenDestroy = new Texture2D[0];

    public virtual void Setup(ViewParams viewParams) { }

    public virtual bool PreWalkIn() { return true; }

    public float WalkIn() { return 0f; }

    public virtual void WalkedIn() { }

    public void PreWalkOut() { }

    public float WalkOut() { return 0f; }

    public virtual void WalkedOut() { }

    public void SwitchingView() { }

    public virtual void Refresh() { }
}
