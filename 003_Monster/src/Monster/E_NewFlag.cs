/*
 * Unity serializes enum fields as their integer value, so renumbering a member repoints every
 * prefab that uses it; a new flag needs an unused number, and no flag has 0.
 */
namespace Monster
{
    /// <summary>
    /// Red-dot flags (NewFlag.flag, stored in prefabs); payload of the red-dot channel E_Cmd.SHOW_NEW_ICON_POINT.
    /// </summary>
    public enum E_NewFlag
    {
        achievement = 1,
        breakEgg = 2,
        dailyTask = 3,
        freshJoy = 4,
        girlGift = 5,
        happyJoy = 6,
        holidaySale = 7,
        honorTaskDay = 8,
        honorTaskMonth = 9,
        luckTaskDay = 10,
        luckTaskMonth = 11,
        luckyRecharge = 12,
        mail = 13,
        monsterStove = 14,
        redTask = 15,
        redTaskCharge = 16,
        redTaskDay = 17,
        redTaskDayShuangfang = 18,
        redTaskMonth = 19,
        redTaskMonthShuangfang = 20,
        redTaskSF = 21,
        superDay = 22,
        superMonth = 23,
        turntable = 24,
    }
}
