namespace Monster
{
    /// <summary>
    /// Event ids with no other name: the common record's update is the spend count's refresh.
    /// </summary>
    public class EventConst
    {
        public const int UPDATE_COMMON_RED_INFO = (int)E_Cmd.refreshSpendCount;
    }
}
