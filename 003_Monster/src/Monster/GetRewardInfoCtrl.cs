/*
 * Controller singleton that GetRewardInfoView registers with; it only exposes that view through
 * MyView.
 */
using System;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Monster
{
    public class GetRewardInfoCtrl : Controller<GetRewardInfoCtrl>
    {
        public GetRewardInfoView MyView
        {
            get { return View as GetRewardInfoView; }
        }
    }
}
