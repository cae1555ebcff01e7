/*
 * Holds the mission-select state shared with JoyAView: the page being shown and the chosen mission
 * index, which the setter keeps between 1 and the player's common_level.
 */
using UnityEngine;
using FrameWork;
using Monster;

public class JoyACtrl : FrameWork.Controller<JoyACtrl> {
    public int currentPageIndex = 1;

    private int _missionIndex = 1;

    public int MissionIndex {
        get{
			return _missionIndex;
		}
		// For example, with common_level 30, setting 45 stores 30 and setting 0 stores 1. If
		// common_level is below 1, the upper clamp runs last and wins.
		set{
			_missionIndex = value;
			if(_missionIndex<1)
				_missionIndex = 1;
            if (_missionIndex > Model<PlayerModel>.Self.Vo.common_level)
                _missionIndex = Model<PlayerModel>.Self.Vo.common_level;

        }
    }

    public JoyAView MyView{
		get{
			return View as JoyAView;
		}
	}
}
