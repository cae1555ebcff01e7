namespace Monster
{
    /// <summary>
    /// Main-city tutorial steps in play order, saved as numbers (PlayerPrefs "CityGuide"). They share the guide
    /// table and the guide prefab names with E_Guide, so they start at 101.
    /// </summary>
    public enum E_CityGuide
    {
        ClickTreasure = 101,
        GuideRed = 102,
        GuideFruit = 103,
        GuideBattle = 104,
        WatchGuide = 105,
        End = 106,
    }
}
