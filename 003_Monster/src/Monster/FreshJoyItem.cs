/*
 * One day cell of the new-player reward list. setUI fills the label, reward text, icon and frame
 * from a config entry and stores login_day as the sort key used by CompareTo. refreshUI then reads
 * the "new_happy" task state, greys out claimed cells, and enables clicking only on the cell for
 * the next day.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
namespace Monster
{
	public class FreshJoyItem : MonoBehaviour,IComparable {
		public Text nameText;
		public Image itemIcon;
		public Image itemFrame;
		public GameObject tag;
		public Text rewardType;
		public Text rewardNum;

		public int Id{
			get{
				return _id;
			}
		}
		public int Index{
			get{
				return _index;
			}
			set{
				_index=value;
			}
		}

		private int _id;
		private int _index;

		public void setUI(GameConfigTaskNewhappySetting conf){
			_id=conf.ID;
			_index=conf.login_day;
			nameText.text="第"+conf.login_day+"天";
			rewardType.text=intType2Str(conf.item1_id);
			// Only item ids 112 and 101 set the amount text, and 112 also gets a flash effect. Any
			// other id leaves rewardNum unchanged and the type label empty.
			if(conf.item1_id==112){
				rewardNum.text=Functions.convertRedPacketNum2RmbNumStr(conf.item1_num);
				Singleton<GameResManager>.Self.loadFlashEffect(transform,Vector3.zero, Vector3.zero, E_SortDepth.UISpriteParticle);

			}else if(conf.item1_id==101){
				rewardNum.text=Functions.convertLongNum2ShortStr(conf.item1_num,4);
			}
			GameConfigItemBaseSetting itemConf= GameConfigItemBaseSettings.Get(conf.item1_id);
			Singleton<GameResManager>.Self.getItemByName(itemIcon,itemConf.icon,null,true);
			itemIcon.gameObject.Get<ClickItemInfo>().itemId = conf.item1_id;
			Singleton<GameResManager>.Self.getItemFrameByIndex(itemFrame,itemConf.phase);
			this.Get<ClickEvent>().intParam=_id;
			refreshUI();

		}

		public void refreshUI(){
			UserTaskInfoVo taskConf= Model<UserTaskModel>.Self.getTaskInfo(_id,"new_happy");
			bool isGetReward=taskConf.isGetReward;
			tag.SetActive(isGetReward);
			transform.Get<Image>().color=isGetReward?Color.gray:Color.white;
			GameConfigTaskNewhappySetting taskNewhappyConf= GameConfigTaskNewhappySettings.Get(_id);
			int day2Peek=Model<NewPlayerTaskModel>.Self.Vo.task_day_index+1;
			// Only the cell matching task_day_index+1 is clickable and uses the active background;
			// e.g. index 0 enables day 1.
			if(taskNewhappyConf.login_day==day2Peek){
				this.Get<ClickEvent>().enabled=true;
				this.Get<Image>().sprite=this.Get<ClickEvent>().activeBg;
			}else{
				this.Get<ClickEvent>().enabled=false;
				this.Get<Image>().sprite=this.Get<ClickEvent>().inActiveBg;
			}

		}

		private string intType2Str(int type){
			string result="金币";
			switch(type){
			case 112:
				result="奖券";
				break;
			case 101:
				result="金币";
				break;
			default:
				result=string.Empty;
				break;
			}
			return result;
		}

		public int CompareTo(object obj)
		{
			var temp = obj as FreshJoyItem;
			// Orders cells by ascending login day.
			if(Index>temp.Index)
			{
				return 1;
			}
			else if(Index==temp.Index)
			{
				return 0;
			}
			else
			{
				
				return -1;
			}

		}
	}
}
