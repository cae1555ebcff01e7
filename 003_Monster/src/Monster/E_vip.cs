namespace Monster
{
    /// <summary>
    /// VIP levels.
    /// </summary>
    public enum E_vip
    {
        vip7 = 7,
    }
}
