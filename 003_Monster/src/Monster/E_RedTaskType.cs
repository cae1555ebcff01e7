namespace Monster
{
    /// <summary>
    /// Pages of the red-packet task window; the number is the page index carried by showRedTaskPage.
    /// </summary>
    public enum E_RedTaskType
    {
        RED_DAY = 0,
        RED_CHARGE = 1,
        RED_YAOQING = 2,
        RED_DAY_JOY = 3,
        RED_MONTH_JOY = 4,
        RED_DAY_LUCKY = 5,
        RED_MONTH_LUCKY = 6,
        RED_DAY_HONOR = 7,
        RED_MONTH_HONOR = 8,
        SuperDay = 9,
        SuperMonth = 10,
        RED_DAY_HAAPY = 11,
        RED_MONTH_HAAPY = 12,
    }
}
