// Stand-in for the FingerGestures input library (global namespace): the gesture and finger-event classes
// the game's handlers take. There is no touch device: the component reads the pointer (Input's first mouse
// button and position) each frame and sends its object's scripts OnFingerDown when it is pressed, OnDrag
// while it is held and moves, OnFingerUp when it is released.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection { None = 0, Right = 1, Left = 2, Up = 4, Down = 8 }

    bool down;
    Vector3 start, last;

    void Update()
    {
        bool now = Input.GetMouseButton(0);
        Vector3 at = Input.mousePosition;
        if (now && !down) { start = at; gameObject.SendMessage("OnFingerDown", new FingerDownEvent { Position = at }); }
        else if (now && at != last) gameObject.SendMessage("OnDrag", new DragGesture { StartPosition = start, Position = at });
        else if (!now && down) gameObject.SendMessage("OnFingerUp", new FingerUpEvent { Position = at });
        down = now;
        last = at;
    }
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
