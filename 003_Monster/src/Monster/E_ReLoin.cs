namespace Monster
{
    /// <summary>
    /// Why the player must log in again.
    /// </summary>
    public enum E_ReLoin
    {
        timeout,
        tokenInvalid,
        otherLogin,
        otherDevice,
    }
}
