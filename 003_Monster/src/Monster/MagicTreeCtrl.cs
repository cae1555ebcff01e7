/*
 * Magic tree controller that holds an isRunning flag and exposes its View as a MagicTreeView, or
 * null for any other type.
 */
using UnityEngine;
using FrameWork;
using AppSettings;
using TableDataWrapper;

namespace Monster
{
    public class MagicTreeCtrl : FrameWork.Controller<MagicTreeCtrl>
    {
        public bool isRunning;
        public MagicTreeView MyView
        {
            get
            {
                return View as MagicTreeView;
            }
        }
    }
}
