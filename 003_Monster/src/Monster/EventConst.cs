namespace Monster
{
    /// <summary>
    /// Event ids with no other name (no listener in the code).
    /// </summary>
    public class EventConst
    {
        public const int UPDATE_COMMON_RED_INFO = -140006;
    }
}
