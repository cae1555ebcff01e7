namespace Monster
{
    /// <summary>
    /// Row ids of the stage_monster table.
    /// </summary>
    public enum E_Gate
    {
        nomalBattle = 1,
    }
}
