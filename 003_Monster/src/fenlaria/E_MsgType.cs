namespace fenlaria
{
    /// <summary>
    /// System tip message kinds.
    /// </summary>
    public enum E_MsgType
    {
        SYSTEM,
    }
}
