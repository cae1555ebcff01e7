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
        // ErrorMsg sends otherLogin for another device's login (-7); UserModel reads it as otherDevice.
        otherDevice = otherLogin,
    }
}
