/*
 * Keeps the boss-picker settings edited by JoyBView: the ids of picked monsters and a pending
 * rate. The view writes tempRate and bossList. When keepBossSelect fires, keepSelect clamps the
 * rate and saves both values to MonsterCommonModel, then shows a tip.
 */
using UnityEngine;
using Monster;
using AppSettings;
using System.Collections.Generic;
using FrameWork;

public class JoyBCtrl : Controller<JoyBCtrl>{
	private List<GameConfigShuangfanHeadSetting> _allBoss;
	private float _rate;
	public float tempRate;
	public List<int> bossList;
	public JoyBCtrl(){
		// Rate is clamped when loaded. tempRate keeps the raw model value until JoyBView.Start
		// resets it from Rate.
		Rate = Model<MonsterCommonModel>.Self.HightMonsterRate;
		tempRate = Model<MonsterCommonModel>.Self.HightMonsterRate;
		bossList = new List<int>();
		onEvent(E_Cmd.keepBossSelect,keepSelect);
    }

	public float Rate{
		get{
			return _rate;
		}
		// Values are clamped to 0..1; for example, 1.3 becomes 1 and -0.2 becomes 0.
		set{
			_rate = value;
			if(_rate<0)
				_rate = 0;
			if(_rate>1)
				_rate = 1;
		}
	}

	void keepSelect(){
		string bossI = string.Empty;
		for(int i = 0;i<bossList.Count;i++){
			if(i<bossList.Count-1){
				bossI += bossList[i]+",";
			}else{
				bossI += bossList[i];
			}
		}

		// The setter clamps the pending slider value before it is saved.
		Rate = tempRate;

		Model<MonsterCommonModel>.Self.SuperMonsterIdList = bossList;
		Model<MonsterCommonModel>.Self.HightMonsterRate = Rate;

		Singleton<UIManager>.Self.popTip("修改成功");
	}

	public List<GameConfigShuangfanHeadSetting> AllBoss{
		get{
			// The list is built from the config table on first read and then cached, so every
			// later read returns the same list in the same order.
			if(_allBoss==null){
				_allBoss = new List<GameConfigShuangfanHeadSetting>();
				foreach(var item in GameConfigShuangfanHeadSettings.GetAll()){
					_allBoss.Add(item);
				}
			}
			return _allBoss;
		}
	}

	public JoyBView MyView{
		get{
			return View as JoyBView;
		}
	}
}
