/// <summary>
/// Determines how a gesture state is reset to Ready.
/// </summary>
public enum GestureResetMode
{
    /// <summary>
    /// Ready state is transitioned to immediately after the gesture has reached a final state (e.g. recognized, possible, failed, etc.)
    /// </summary>
    Default = 0,
    
    /// <summary>
    /// Ready state is transitioned to on the next frame.
    /// </summary>
    NextFrame,
    
    /// <summary>
    /// Ready state is transitioned to at the end of the current touch sequence. Touch sequence is considered to begin when the first finger used by the gesture is pressed down and ends on the first Frame after the last finger is released.
    /// </summary>
    EndOfTouchSequence,
}

/// <summary>
/// Types of implementation of twist angle calculations.
/// </summary>
public enum TwistMethod
{
    /// <summary>
    /// Delta twist angle is calculated as a difference by using full twist angles.
    /// </summary>
    Standard = 0,
    
    /// <summary>
    /// Delta twist angle is calcualted in a pivot-like way based on angular motion of the active twist vector about twist vector of the first point.
    /// While results are not much different from those of the standard method, it has better numerical properties. That is, it won't miss the twisting beyond 180 degrees.
    /// </summary>
    Pivot = 1,
}
