namespace Monster
{
    /// <summary>
    /// Mini-game red-packet progress bars (MiniGameRedTitView.type, stored in prefabs); the number is the
    /// type code its buttons send with GREENFRUIT_GET_RED.
    /// </summary>
    public enum E_RedProgress
    {
        HonorFruit = 1,
        HonorGod = 2,
        MagicTree = 3,
        RedFruit = 4,
    }
}
