// Stand-in for the FingerGestures input library (global namespace): the gesture and finger-event classes
// the game's handlers take. There is no touch device, so nothing raises them by itself; a test or the
// host builds one and hands it to a handler. The library's enums are the project's own (002_Origami).
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection { None = 0, Right = 1, Left = 2, Up = 4, Down = 8 }
}

public abstract class Gesture
{
    public Vector2 StartPosition { get; set; }
    public Vector2 Position { get; set; }
}

public class TapGesture : Gesture { }
public class LongPressGesture : Gesture { }
public class DragGesture : Gesture { }

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction { get; set; }
}

public abstract class FingerEvent
{
    public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent { }
public class FingerUpEvent : FingerEvent { }
public class FingerMotionEvent : FingerEvent { }
