namespace Monster
{
    /// <summary>
    /// Row ids of the config table (the code reads rows 1, 3, 8-11, 26 and 27 by number).
    /// </summary>
    public enum E_ID
    {
        newRewardMax = 12,
    }
}
