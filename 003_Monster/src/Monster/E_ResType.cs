namespace Monster
{
    /// <summary>
    /// Resource kinds, payload of E_Cmd.refreshRes. HonorView treats 0 as gold, and the diamond value opens
    /// the shop's diamond page (page 2).
    /// </summary>
    public enum E_ResType
    {
        gold = 0,
        soul = 1,
        diamond = 2,
        redGold = 3,
    }
}
