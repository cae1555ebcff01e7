namespace Monster
{
    /// <summary>
    /// Event ids with no other name (no sender in the code).
    /// </summary>
    public class LocalCmd
    {
        public const int WestPlainSuccess = -140004;
        public const int closeShopEvent = -140005;
    }
}
