/*
 * Exposes the controller's bound view as a ChijiRankView, or null when the bound view is some
 * other type.
 */
using AppSettings;
using FrameWork;

namespace Monster
{
    public class ChijiRankCtrl : Controller<ChijiRankCtrl>
    {
        public ChijiRankView MyView
        {
            get { return View as ChijiRankView; }
        }
    }
}
