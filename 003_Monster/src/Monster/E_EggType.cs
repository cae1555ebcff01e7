namespace Monster
{
    /// <summary>
    /// Egg kinds; the number is the egg's index in BreakEggView.eggList (0 uses the high-level effect).
    /// </summary>
    public enum E_EggType
    {
        gold = 0,
        silver = 1,
        copper = 2,
    }
}
