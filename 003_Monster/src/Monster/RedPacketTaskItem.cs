/*
 * Draws one task row from any task config object, reading its fields by name through TypeUtils
 * together with the player's task state, and orders rows for display. setUI fills the reward icon,
 * frame and amount from the first red_packet entry. It points the go button at skip_id and the
 * claim button at the task id and type. refreshUI then shows progress and button state.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
using System;

namespace Monster
{
	public class RedPacketTaskItem : MonoBehaviour, IComparable
	{
		public Text desc;
		public Image itemIcon;
		public Image itemFrame;
		public Text itemNum;
		public Text processText;
		public Image processBar;
		public GameObject goBtn;
		public GameObject getBtn;

		private object _conf;
		private int _id;
		private int _index;
		private int _isGet;
		private int _isFinish;

		public int Index {
			get {
				return _index;
			}
			set {
				_index = value;
			}
		}

		public void setUI (object conf, string taskType)
		{
			_conf = conf;
			_id = (int)TypeUtils.GetPropertyValue (conf, "ID");
			// The config id doubles as Index and is also the last sort key in CompareTo.
			_index = _id;
			desc.text = (string)TypeUtils.GetPropertyValue (conf, "describe");
			var items = Functions.itemStr2IntList ((string)TypeUtils.GetPropertyValue (conf, "red_packet"));
			// items[0][0] is the reward item id, looked up in the item base table. items[0][1] is
			// the amount shown.
			var data = GameConfigItemBaseSettings.Get ((int)items [0] [0]);
			GameResManager.Self.getItemByName (itemIcon, data.icon);
			itemIcon.Get<ClickItemInfo> ().itemId = (int)items [0] [0];
			GameResManager.Self.getItemFrameByIndex (itemFrame, data.phase);
			itemNum.text = Functions.convertRedPacketNum2RmbNumStr (items [0] [1]);

			goBtn.GetComponent<ClickEvent> ().intParam = (int)TypeUtils.GetPropertyValue (conf, "skip_id");
			var getCtrl = getBtn.GetComponent<ClickEvent> ();
			getCtrl.intParam = _id;
			getCtrl.strParam = taskType;
			refreshUI (taskType);
		}

		private void refreshUI (string taskType)
		{
			var taskInfo = Model<UserTaskModel>.Self.getTaskInfo (_id, taskType);
			double currNum = taskInfo.currCount;
			long needNum = 0;
			// The RED_CHEER tab measures the player's all_of_pay against the row's recharge value.
			// Other tabs measure the task's current count against total_gold.
			if (taskType == "RED_CHEER") {
				needNum = (int)TypeUtils.GetPropertyValue (_conf, "recharge");
				currNum = Model<PlayerModel>.Self.Vo.all_of_pay;
			}else{
				needNum = (long)TypeUtils.GetPropertyValue (_conf, "total_gold");
			}

			// Progress is capped at the goal. For example, 450 of 300 shows "300/300" and a full
			// 302-pixel bar.
			if (currNum > needNum) {
				currNum = needNum;
			}
			processText.text = currNum + "/" + needNum;
			processBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 ((float)currNum / needNum * 302, 26);
			var isFinish = taskInfo.isFinish;
			goBtn.SetActive (!isFinish);
			// Kept as 0 or 1 so CompareTo can order by them.
			_isGet = taskInfo.isGetReward ? 1 : 0;
			_isFinish = isFinish ? 1 : 0;
			getBtn.SetActive (isFinish);
			getBtn.GetComponent<ClickEvent> ().Isdisable = (_isGet != 0);
			getBtn.transform.Find ("Text").Get<Text> ().text = _isGet == 0 ? "领 取" : "已领取";
		}

		/// <summary>
		/// Unclaimed rows come before claimed ones. Among those, finished rows come before
		/// unfinished ones, and ties go by ascending id. So a finished but unclaimed row sorts
		/// first, and a claimed row sorts last.
		/// </summary>
		public int CompareTo (object obj)
		{
			var obj2 = obj as RedPacketTaskItem;
			if (this._isGet > obj2._isGet) {
				return 1;
			} else if (this._isGet < obj2._isGet) {
				return -1;
			}
			
			if (this._isFinish > obj2._isFinish) {
				return -1;
			} else if (this._isFinish < obj2._isFinish) {
				return 1;
			}
			if (_id > obj2._id) {
				return 1;
			}
			if (_id == obj2._id) {
				return 0;
			}
			return -1;
		}
	}
}
