/// <summary>
/// Choices for how a twist is measured: Standard or Pivot.
/// </summary>
public enum TwistMethod
{
    Standard,
    Pivot
}
