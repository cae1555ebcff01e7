/*
 * A pop-up that offers to skip the tutorial guide. Both buttons clear GuideMgr's popWin flag and
 * destroy the pop-up. Only the confirm button also skips the guide and shows a tip.
 */
using FrameWork;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Monster
{
    public class PopTopView : View
    {
        public Button confirmBtn;
        public Button closeBtn;
        /// <summary>
        /// Listeners are attached on open rather than Awake. A button left unassigned in the prefab
        /// is simply not wired.
        /// </summary>
        public override void open()
        {
            base.open();
            if (confirmBtn != null)
            {
                confirmBtn.onClick.AddListener(doAct);
            }
            if (closeBtn != null)
            {
                closeBtn.onClick.AddListener(closeAct);
            }
        }

        /// <summary>
        /// The tip is shown after closeAct. This works because Unity's Destroy only takes effect at
        /// the end of the frame.
        /// </summary>
        private void doAct()
        {
            Singleton<GuideMgr>.Self.skipGuide();
            Singleton<GuideMgr>.Self.popWin = false;
            closeAct();
            Singleton<UIManager>.Self.popTip("成功跳过所有引导，所有按钮都开放点击");
        }

        /// <summary>
        /// Clears GuideMgr.popWin whether the guide was skipped or not, before the object is
        /// destroyed.
        /// </summary>
        private void closeAct()
        {
            Singleton<GuideMgr>.Self.popWin = false;
            Destroy(gameObject);
        }
    }
}
