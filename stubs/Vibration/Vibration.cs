// Stand-in for the Vibration plugin (global namespace), the device's vibrator: there is none, so a call
// only counts itself.
public static class Vibration
{
    /// <summary>How many vibrations were asked for.</summary>
    public static int Calls { get; private set; }

    public static void Vibrate(long milliseconds) { Calls++; }
    public static void VibratePattern() { Calls++; }
}
