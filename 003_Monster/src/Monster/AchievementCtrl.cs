/*
 * Controller for the achievement screen. MyView casts the shared View to AchievementView, which
 * gives null if it is another type. Items copies every achievement task setting into a list on
 * first read and returns that same list afterwards.
 */
using System.Collections.Generic;
using FrameWork;
using KEngine;
using KEngine.Event;
using KEngine.UI;
using SymphonyFrameWork.System;
using UnityEngine;

namespace Monster
{
    /// <summary>
    /// 成就界面控制器.
    /// </summary>
    public class AchievementCtrl : Controller<AchievementCtrl>
    {
        List<AppSettings.GameConfigTaskChengjiuSetting> _items;
        public AchievementCtrl(){   }

        public AchievementView MyView{
            get{
                return View as AchievementView;
            }
        }

        public List<AppSettings.GameConfigTaskChengjiuSetting> Items{
            get{
                // The list is built once. Later reads return it unchanged even if the settings
                // table changes.
                if(_items == null) {
                    _items = new List<AppSettings.GameConfigTaskChengjiuSetting>();
                    foreach(var task in AppSettings.GameConfigTaskChengjiuSettings.GetAll()) {
                        _items.Add(task);
                    }
                }
                return _items;
            }
        }

       

    }
}
