/*
 * Controls the scrolling notice bar. The first showNotice call loads the notice prefab and keeps
 * its WorldNoticeView; later calls show the bar and pass the request to that view. A pause flag is
 * stored here and applied both to the view and to a view that finishes loading afterwards. When
 * GameContext.bootConfig.isGreen is set, both public methods only hide any existing view and
 * return.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 跑马灯公告板
    /// </summary>
    public class WorldNoticeCtrl : Controller<WorldNoticeCtrl>
    {
        /// <summary>
        /// Stays null until the prefab load callback runs, so every method checks it before
        /// touching the view.
        /// </summary>
        private WorldNoticeView _view;
        /// <summary>
        /// Stored even while _view is null, so the load callback can decide whether to show or hide
        /// the newly loaded view.
        /// </summary>
        private bool _isPause;
        /// <summary>
        /// 加载预制体成功
        /// </summary>
        private bool _loadSuccess = false;

        /// <summary>
        /// 显示公告
        /// </summary>
        public void showNotice()
        {
            // 绿色
            if (GameContext.bootConfig.isGreen)
            {
                // In green mode no notice is shown, and a view that is already loaded is hidden.
                if (_view != null)
                {
                    _view.gameObject.SetActive(false);
                }
                return;
            }
            if (_view != null)
            {
                // While paused, a show request is ignored; pauseNotice(false) calls back into this
                // method to resume.
                if (_isPause)
                {
                    return;
                }
                if (!_view.gameObject.activeSelf)
                {
                    _view.gameObject.SetActive(true);
                }
                // The view returns at once if a message is already scrolling, so calling this
                // repeatedly does not restart the current message.
                _view.showNotice();
            }
            else
            {
                if (_loadSuccess)
                {
                    return;
                }
                _loadSuccess = true;
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/notice", delegate (GameObject obj)
                {
                    _view = obj.Get<WorldNoticeView>();
                    if (_isPause)
                    {
                        _view.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Activation comes before showNotice because the view's calePos does
                        // nothing while its GameObject is inactive.
                        _view.gameObject.SetActive(true);
                        _view.showNotice();
                    }
                    _loadSuccess = false;
                });
            }
        }

        public void pauseNotice(bool isPause)
        {
            // 绿色
            if (GameContext.bootConfig.isGreen)
            {
                if (_view != null)
                {
                    _view.gameObject.SetActive(false);
                }
                return;
            }
            // The flag is set before the null check so that a pause during loading still takes
            // effect when the prefab arrives.
            _isPause = isPause;
            if (_view != null)
            {
                // The view ignores this when nothing is scrolling, so its own pause flag can stay
                // false even when this one is true.
                _view.pauseNotice(isPause);
                if (_isPause)
                {
                    _view.gameObject.SetActive(false);
                }
                else
                {
                    showNotice();
                    // showNotice may leave the view hidden if the model has no message; in that
                    // case calePos returns without moving anything.
                    _view.calePos();
                }
            }
        }

        // 测试走马灯公告
        public void debugTest()
        {
            // Adds ten numbered test messages of talk_type "3" to the model; calling showNotice
            // afterwards scrolls them one after another.
            int total = 10;
            for (int i = 0; i < total; i++)
            {
                Model<WorldNoticeModel>.Self.addData(new WorldNoticeVo
                {
                    msg = string.Format("测试走马灯公告公告, 这是第{0}条，一共有{1}条", i + 1, total),
                    talk_type = "3"
                });
            }
        }
    }
}
