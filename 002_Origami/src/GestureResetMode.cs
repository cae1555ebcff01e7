/// <summary>
/// Choices for when a gesture resets: Default, NextFrame or EndOfTouchSequence.
/// </summary>
public enum GestureResetMode
{
    Default,
    NextFrame,
    EndOfTouchSequence
}
