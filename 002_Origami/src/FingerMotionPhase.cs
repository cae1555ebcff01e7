/// <summary>
/// Stages of finger motion: None, Started, Updated and Ended.
/// </summary>
public enum FingerMotionPhase
{
    None,
    Started,
    Updated,
    Ended
}
