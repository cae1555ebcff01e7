/*
 * Supplies the daily task list from config, cached until the player's VIP level changes, and
 * exposes the registered view as DailyTaskView.
 */
using UnityEngine;
using ETModel;
using System.Collections.Generic;
using FrameWork;
using AppSettings;
namespace Monster
{
	public class DailyTaskCtrl :Controller<DailyTaskCtrl>{
		
		private List<GameConfigTaskDaySetting> _items;
		private int playerVipLv;
		public DailyTaskView MyView{
			get{
				return View as DailyTaskView;
			}
		}


		public List<GameConfigTaskDaySetting> Items{
			get{
				if(_items==null||playerVipLv!=Model<PlayerModel>.Self.Vo.VipLv){
					playerVipLv=Model<PlayerModel>.Self.Vo.VipLv;
					_items=new List<GameConfigTaskDaySetting>();
					foreach(var i in GameConfigTaskDaySettings.GetAll()){
						// Type 15 tasks are VIP-specific: with VIP 3, entries for VIP 2 and VIP 3
						// leave only the VIP 3 one, while other types are always kept.
						if(i.achieve_condition_type==15){
							if(i.vip_lvl==Model<PlayerModel>.Self.Vo.VipLv){
								_items.Add(i);
							}
						}else{
							
							_items.Add(i);
						}

					}
				}

				return _items;
			}
		}

		
	}
}
