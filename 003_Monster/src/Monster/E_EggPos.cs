namespace Monster
{
    /// <summary>
    /// Egg positions in the egg-breaking window.
    /// </summary>
    public enum E_EggPos
    {
        left,
        center,
        right,
    }
}
