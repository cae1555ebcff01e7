/*
 * TouchField forwards FingerGestures callbacks from TouchFinger to EventManager as touch events
 * for the game views. Drag, finger-up, finger-down and long-press are dropped while
 * GuideMgr.popWin is set; tap is always forwarded. Edge swipes open a quit confirmation.
 */
using FrameWork;
using FrameWork.Core;
using UnityEngine;
using Monster;
namespace Monster {
	public class TouchField : TouchFinger {

        /// <summary>
        /// Static, so every view can read whether a finger is down; it is not updated while a popup
        /// blocks input.
        /// </summary>
        public static bool isDown = false;

        private float _offset = -1;
        private float _deltaX = -1;
        void OnTap (TapGesture gesture)
        {
            EventManager.dispatchEvent (EventID.FTOUCH_TOUCH_CLICK, gesture);
        }
	
		void OnDrag (DragGesture gesture){
            if (GuideMgr.Self.popWin) {
                return;
            }
			EventManager.dispatchEvent (EventID.FTOUCH_TOUCH_DRAG, gesture);
		}

		void OnFingerUp (FingerUpEvent gesture){
            if (GuideMgr.Self.popWin) {
                return;
            }
            isDown = false;
			EventManager.dispatchEvent (EventID.FTOUCH_TOUCH_UP, gesture);
		}
		void OnFingerDown (FingerDownEvent gesture){
            if (GuideMgr.Self.popWin) {
                return;
            }
            isDown = true;
			EventManager.dispatchEvent (EventID.FTOUCH_TOUCH_DOWN, gesture);
		}

        void OnLongPress (LongPressGesture gesture){
            if (GuideMgr.Self.popWin) {
                return;
            }
            EventManager.dispatchEvent (EventID.FTOUCH_LONG_PRESS, gesture);
        }

        private void OnSwipe(SwipeGesture gesture) {
            if (gesture.Direction == FingerGestures.SwipeDirection.Left) {
                // A left swipe starting within 20 px of the right edge, or a right swipe starting
                // within 10 px of the left edge, asks whether to quit and quits on confirm.
                if (gesture.StartPosition.x > Screen.width - 20) {
                    UIManager.Self.popConfirm("退出游戏", "确实要退出游戏吗？", () => Application.Quit());
                }
            }
            
            if (gesture.Direction == FingerGestures.SwipeDirection.Right) {
                if (gesture.StartPosition.x < 10) {
                    UIManager.Self.popConfirm("退出游戏", "确实要退出游戏吗？", () => Application.Quit());
                }
            }
        }

    }
}
