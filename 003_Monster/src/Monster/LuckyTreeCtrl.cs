using UnityEngine;
using FrameWork;
using AppSettings;
namespace Monster
{
    /// <summary>
    /// 幸运树 单机游戏管理
    /// 游戏逻辑由 LuckyTreeModel 管理
    /// 游戏界面由 LuckyTreeView 管理
    /// </summary>
    public class LuckyTreeCtrl : Controller<LuckyTreeCtrl>
    {
        public LuckyTreeView MyView
        {
            get { return View as LuckyTreeView; }
        }
        
        /// <summary>
        /// Guards startRun so only one round runs at a time; it is reset when the reward effect
        /// closes.
        /// </summary>
        public bool isRunning = false;
    }
}
