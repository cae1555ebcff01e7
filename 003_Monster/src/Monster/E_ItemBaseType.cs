namespace Monster
{
    /// <summary>
    /// Item ids of the item_base table.
    /// </summary>
    public enum E_ItemBaseType
    {
        RedPacket = 112,
    }
}
