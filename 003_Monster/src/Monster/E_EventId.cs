namespace Monster
{
    /// <summary>
    /// Event ids with no other name (no listener in the code).
    /// </summary>
    public enum E_EventId
    {
        notifyUpdateMessage = -140001,
    }
}
