/// <summary>
/// Holds per-frame contact flags for four sides plus grounding flags; reset, ClearContacts and
/// ClearGroundContacts each clear the four side flags and becameGroundedThisFrame, leaving
/// wasGroundedLastFrame untouched.
/// </summary>
internal class CollisionInfo {
    public bool right;
    public bool left;
    public bool above;
    public bool below;

    public bool becameGroundedThisFrame;
    public bool wasGroundedLastFrame;

    public void reset()
    {
        right = left = above = below = becameGroundedThisFrame = false;
    }

    public void ClearContacts()
    {
        right = left = above = below = becameGroundedThisFrame = false;
    }

    public void ClearGroundContacts()
    {
        right = left = above = below = becameGroundedThisFrame = false;
    }
}
