/*
 * Exposes the registered view as ShareGiftView, or null when no view is registered or it is
 * another type.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class ShareGiftCtrl : Controller<ShareGiftCtrl>
    {
        public ShareGiftView MyView
        {
            get { return View as ShareGiftView; }
        }
    }
}
