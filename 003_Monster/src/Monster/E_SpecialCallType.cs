namespace Monster
{
    /// <summary>
    /// Special card result animations.
    /// </summary>
    public enum E_SpecialCallType
    {
        yibei,
        liangbei,
        sanbei,
        wubei,
        qingling,
        jiangchi,
    }
}
