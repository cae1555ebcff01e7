/// <summary>
/// Hover states of a finger: None, Enter or Exit.
/// </summary>
public enum FingerHoverPhase
{
    None,
    Enter,
    Exit
}
