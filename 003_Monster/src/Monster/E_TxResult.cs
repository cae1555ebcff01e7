namespace Monster
{
    /// <summary>
    /// Result code of a rewarded video, payload of event GameEvent.VIEW_TX_VIDEO.
    /// </summary>
    public enum E_TxResult
    {
        success = 0,
        error = 1,
        expire = 2,
    }
}
