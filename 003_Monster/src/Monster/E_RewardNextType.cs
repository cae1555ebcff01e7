namespace Monster
{
    /// <summary>
    /// What follows a reward effect.
    /// </summary>
    public enum E_RewardNextType
    {
        none,
        showFree,
    }
}
