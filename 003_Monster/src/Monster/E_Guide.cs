namespace Monster
{
    /// <summary>
    /// Battle tutorial steps in play order, saved as numbers (PlayerPrefs "guide", and the server's guide_index
    /// = step - 1) and used as guide table rows and prefab names (Prefab/Guide/guide + id). A new player's
    /// guide_index 0 must land on MergePet, so it is 1; End follows the last step.
    /// </summary>
    public enum E_Guide
    {
        MergePet = 1,
        RetrivePet = 2,
        FirstReward = 3,
        OpenHero = 4,
        SummonHero = 5,
        UpHero = 6,
        CloseHero = 7,
        BuyPet = 8,
        OpenRed = 9,
        RewardRed = 10,
        GetRed = 11,
        UseSkill = 12,
        BeforeUp = 13,
        End = 14,
    }
}
