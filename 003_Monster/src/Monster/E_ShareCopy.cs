namespace Monster
{
    /// <summary>
    /// Copy and share actions, carried as the intParam of E_Cmd.copyIdCode (0 copies the player id).
    /// </summary>
    public enum E_ShareCopy
    {
        copyPubishWeb = 1,
        copyQQGroup = 2,
        copyLink = 3,
        copyQRCode = 4,
        closeQR = 5,
        shareByWx = 6,
        shareByQQ = 7,
        shareFriend1 = 8,
        shareFriend2 = 9,
        shareFriend3 = 10,
    }
}
