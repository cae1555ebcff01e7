/*
 * Holds the new-player reward list, built once from config and cached, and finds the task for the
 * day after the player's recorded day index.
 */
using UnityEngine;
using FrameWork;
using System.Collections.Generic;
using AppSettings;
using ETModel;

namespace Monster
{
	public class FreshJoyCtrl :Controller<FreshJoyCtrl>{

		public int currentTaskId;

		private List<GameConfigTaskNewhappySetting> _items;

		public FreshJoyView MyView{
			get{
				return View as FreshJoyView;
			}
		}

		public List<GameConfigTaskNewhappySetting> Items{
			get{
				if(_items==null){
					_items=new List<GameConfigTaskNewhappySetting>();
					foreach(var i in GameConfigTaskNewhappySettings.GetAll()){
						_items.Add(i);
					}
				}

				return _items;
			}
		}

		public void getCurrentTaskId(){
			// E.g. task_day_index 2 picks the first entry with login_day 3; if none matches,
			// currentTaskId keeps its previous value.
			int day2Peek=Model<NewPlayerTaskModel>.Self.Vo.task_day_index+1;
			for(int i=0;i<Items.Count;i++){
				if(Items[i].login_day==day2Peek){
					currentTaskId=Items[i].ID;
					break;
				}
			}
		}

		

	}
}
