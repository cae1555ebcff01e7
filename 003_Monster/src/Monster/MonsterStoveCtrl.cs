/*
 * Controller for the stove screen, exposing its View cast to MonsterStoveView.
 */
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class MonsterStoveCtrl : Controller<MonsterStoveCtrl>
    {
        public MonsterStoveView MyView
        {
            get { return View as MonsterStoveView; }
        }
    }
}
