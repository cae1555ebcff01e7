namespace Monster
{
    /// <summary>
    /// Event ids with no other name (no listener in the code); the touch events are FrameWork.EventID's.
    /// </summary>
    public class EventEnum
    {
        public const int sale_pet_tolish_animation = -140007;
    }
}
