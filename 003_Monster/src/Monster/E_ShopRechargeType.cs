namespace Monster
{
    /// <summary>
    /// Values of the shop_recharge type column (the code uses 1, 2, 4, 5, 6, 8, 10, 11, 12 and 15 for other
    /// kinds).
    /// </summary>
    public enum E_ShopRechargeType
    {
        PowerBag = 9,
    }
}
