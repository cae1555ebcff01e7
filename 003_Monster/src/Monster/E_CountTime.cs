namespace Monster
{
    /// <summary>
    /// Countdown kinds (TimeCounter.type, stored in prefabs). Each is a row id of the activity_time table.
    /// LoginPopMgr reads rows 1-9 as login pop-ups (1 BreakEgg, 2 TurnTable, 3 GirlGift, 5 FruitChiji,
    /// 6 BreakEgg, 7 HappyJoy, 8 Joy, 9 HolidaySale) and skips bigRed and joyReward; the other kinds use
    /// rows above 9.
    /// </summary>
    public enum E_CountTime
    {
        eggTime = 1,
        turnTime = 2,
        girlGift = 3,
        bigRed = 4,
        joyReward = 8,
        holidaySale = 9,
        dayTime = 10,
        monthTime = 11,
        otherTime = 12,
        videoGift = 13,
        videoMoney = 14,
        bigRedOver = 15,
    }
}
