/// <summary>
/// Holds a pending state change (a delay, the state to switch to and an AIControl) plus a current
/// value and step counter; Dispose marks it finished with state -1, and Reset always throws
/// NotSupportedException.
/// </summary>
internal sealed class DelayedStateRoutine {
    internal float delay;
    internal BasicState nextState;

    internal AIControl control;
    internal object current;
    internal bool finished;

    internal int state;

    private object Current => current;

    private object NonGenericCurrent => current;

    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Dispose()
    {
        finished = true;
        state = -1;
    }

    [System.Diagnostics.DebuggerHiddenAttribute]
    public void Reset()
    {
        throw new System.NotSupportedException();
    }
}
