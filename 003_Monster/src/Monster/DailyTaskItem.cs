/*
 * One row in the daily task list. setUI binds a task config: the title, the icon, one or two
 * reward slots and the click parameters of the go and claim buttons. It then calls refreshUI,
 * which reads the player's progress from UserTaskModel under the "day" category. The flags that
 * refreshUI stores drive CompareTo, which the view's List.Sort uses to order the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork;
using System;
using AppSettings;
namespace Monster
{
	public class DailyTaskItem : MonoBehaviour,IComparable {
		public Image taskIcon;
		public Text nameText;
		public Text taskProcess;
		public Text taskScore;
		public Image progressImg;
		public List<GameObject> ItemList;
		public GameObject goBtn;
		public GameObject getBtn;

		public int Id{
			get{
				return _id;
			}
		}

		private int _id;
		private int _index;
		/// <summary>
		/// Stored as 0 or 1 so CompareTo can compare them directly.
		/// </summary>
		private int _isGetReward;
		private int _isFinish;
		GameConfigTaskDaySetting _conf;

		public void setUI(GameConfigTaskDaySetting conf){
			_conf=conf;
			_id=conf.ID;
			_index=conf.sort;
			nameText.text=conf.title;
			Singleton<GameResManager>.Self.getItemByName(taskIcon,conf.icon);
			GameConfigItemBaseSetting item1Conf= GameConfigItemBaseSettings.Get(conf.item1_id);
			GameConfigStageCommonSetting commonConf=GameConfigStageCommonSettings.Get(Model<PlayerModel>.Self.Vo.common_level);
			Singleton<GameResManager>.Self.getItemFrameByIndex(ItemList[0].GetComponent<Image>(),item1Conf.phase);
			Singleton<GameResManager>.Self.getItemByName(ItemList[0].transform.Find("icon").GetComponent<Image>(),item1Conf.icon,null,true);
			ItemList[0].transform.Find("icon").GetComponent<ClickItemInfo> ().itemId = conf.item1_id;
			// The first reward amount is built from the current common level's queue2 together
			// with reward_fate and item1_num through BigInteger string helpers, then shortened for
			// display.
			string rewardNum=BigInteger.eAddition(BigInteger.eMultiplication(commonConf.queue2,conf.reward_fate.ToString()),conf.item1_num.ToString());
			ItemList[0].transform.Find("num").GetComponent<Text>().text=Functions.convertLongStr2ShortStr(rewardNum);
			// An item2_id of 0 means there is no second reward, so its slot is hidden.
			if(conf.item2_id==0){
				ItemList[1].SetActive(false);
			}else{
				GameConfigItemBaseSetting item2Conf= GameConfigItemBaseSettings.Get(conf.item2_id);
				long item2Num=conf.item2_num;
				Singleton<GameResManager>.Self.getItemFrameByIndex(ItemList[1].GetComponent<Image>(),item2Conf.phase);
				Singleton<GameResManager>.Self.getItemByName(ItemList[1].transform.Find("icon").GetComponent<Image>(),item2Conf.icon,null,true);
				ItemList[1].transform.Find("icon").GetComponent<ClickItemInfo> ().itemId = conf.item2_id;
				ItemList[1].transform.Find("num").GetComponent<Text>().text=Functions.convertLongNum2ShortStr(item2Num,5);
			}
			goBtn.GetComponent<ClickEvent>().intParam = conf.skip_id;
			getBtn.GetComponent<ClickEvent>().intParam = _id;
			// The claim button carries the task id and the same "day" category that refreshUI
			// queries.
			getBtn.GetComponent<ClickEvent>().strParam = "day";
			refreshUI();
			
		}

		public void refreshUI(){
			UserTaskInfoVo taskConf= Model<UserTaskModel>.Self.getTaskInfo(_id,"day");
			bool isFinish=taskConf.isFinish;
			_isGetReward=taskConf.isGetReward?1:0;
			_isFinish=taskConf.isFinish?1:0;
			double currCount=taskConf.currCount;
			// The count is clamped to the target before the ratio is taken; e.g. 7 of 5 shows 5/5
			// and a full bar.
			if(currCount>taskConf.needCount){
				currCount=taskConf.needCount;
			}
			float process=(float)(currCount/taskConf.needCount);
			if(process<0f){
				process=0f;
			}
			if(process>1f){
				process=1f;
			}
			progressImg.fillAmount=process;

			taskScore.text=" (积分 + "+_conf.rewards2+")";
			taskProcess.text=Functions.convertLongNum2ShortStr((long)currCount,7)+"/"+Functions.convertLongNum2ShortStr((long)taskConf.needCount,7);
			goBtn.SetActive(!isFinish);
			getBtn.SetActive(isFinish);
			// The claim button stays visible but disabled once the reward has been taken.
			getBtn.Get<ClickEvent>().Isdisable = isFinish&&taskConf.isGetReward;
			getBtn.transform.Find("Text").Get<Text>().text = taskConf.isGetReward?"已领取":"领 取";
		}

		public int CompareTo(object obj)
		{
			var temp = obj as DailyTaskItem;
			// Rows are ordered unclaimed before claimed, then finished before unfinished, then by
			// ascending sort value. So a finished, unclaimed row comes before an unfinished one,
			// and both come before any claimed row.
			if(_isGetReward>temp._isGetReward)
			{
				return 1;
			}
			else if(_isGetReward<temp._isGetReward)
			{
				
				return -1;
			}
			else{
				//判断是否完成
				if(_isFinish>temp._isFinish){
					return -1;
				}else if(_isFinish<temp._isFinish){
					return 1;
				}else{
					if(_index>temp._index){
						return 1;
					}else if(_index==temp._index){
						return 0;
					}else{
						return -1;
					}
				}
				
			}


		}
	}

}
