/*
 * Controller holding a running flag and exposing its registered view as YaochiView.
 */
using FrameWork;
/// <summary>
/// 摇奖机
/// </summary>
namespace Monster
{
	public class YaochiCtrl : Controller<YaochiCtrl>
	{
        public bool isRunning;

		public YaochiView MyView
		{
			get
            {
                return View as YaochiView;
			}
		}
	}
}
