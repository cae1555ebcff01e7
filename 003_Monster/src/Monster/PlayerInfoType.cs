namespace Monster
{
    /// <summary>
    /// Kinds of player info pages.
    /// </summary>
    public enum PlayerInfoType
    {
        PlayerInfoNormal,
    }
}
