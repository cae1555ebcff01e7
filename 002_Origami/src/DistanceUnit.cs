/// <summary>
/// Units a distance can be given in: pixels, inches or centimeters.
/// </summary>
public enum DistanceUnit
{
    Pixels,
    Inches,
    Centimeters
}
