namespace Monster
{
    /// <summary>
    /// What BagModel records for the next reward display.
    /// </summary>
    public enum E_RecordRes
    {
        none,
        allItem,
        redPacket,
    }
}
