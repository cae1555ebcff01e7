namespace Monster
{
    /// <summary>
    /// ClickEvent intParam of the hero skill description button (cmd keepSign); keepSign listeners use 0-6
    /// and 30.
    /// </summary>
    public enum E_CustomField
    {
        heroSkillDes = 20,
    }
}
