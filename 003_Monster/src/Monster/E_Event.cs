namespace Monster
{
    /// <summary>
    /// Event ids with no other name (no listener in the code).
    /// </summary>
    public enum E_Event
    {
        rateChange = -140002,
    }
}
