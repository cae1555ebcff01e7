namespace Monster
{
    /// <summary>
    /// Event ids with no other name (no sender in the code).
    /// </summary>
    public enum E_FuncType
    {
        SKIP = -140003,
    }
}
