/*
 * Gesture and finger handler methods for tap, drag, long press, finger up, finger move and finger
 * down, all with empty bodies.
 */
using UnityEngine;

namespace Monster
{
	public class TouchFinger : MonoBehaviour
    {
        void OnTap(TapGesture gesture)
        {
        }

        void OnDrag(DragGesture gesture)
        {
        }

        void OnLongPress(LongPressGesture gesture)
        {
        }
        void OnFingerUp(FingerUpEvent e)
        {
        }

        void OnFingerMove(FingerMotionEvent e)
        {
        }

        void OnFingerDown(FingerDownEvent e)
        {
        }
    }

}
