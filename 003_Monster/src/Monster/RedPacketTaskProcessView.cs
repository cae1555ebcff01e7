/*
 * Shows the progress of the current task in the list named by the taskType string set on the
 * component. It redraws on Awake and whenever a reward effect closes, automatically or not.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FrameWork;
using AppSettings;

namespace Monster
{
	public class RedPacketTaskProcessView: View
	{
		public string taskType;
		public Text processText;
		public Image processBar;
		private ArrayList _confList;

		protected override void Awake ()
		{
			base.Awake ();
			initEvent ();
			setProcess ();
		}

		void initEvent ()
		{
			onEvent (E_Cmd.AUTO_CLOSE_REWARD_EFFECT, setProcess);
			onEvent (E_Cmd.CLOSE_REWARD_EFFECT, setProcess);
		}

		void setProcess ()
		{
			switch (taskType) {
			case "RED_MONTH_JOY":
				_confList = RedPacketTaskCtrl.Self.RedMonthItems;
				break;
			case "super_month":
				_confList = RedPacketTaskCtrl.Self.SuperMonthItems;
				break;
			}
			var taskInfo = Model<UserTaskModel>.Self.getTaskInfo (getCurrentId (), taskType);
			double currNum = taskInfo.currCount;
			double needNum = taskInfo.needCount;
			var ratio = currNum / needNum;
			// Only the bar is clamped: 130 pixels at full. The text still shows the raw counts,
			// shortened to 5 characters.
			if (ratio > 1) {
				ratio = 1;
			}
			processText.text = Functions.convertLongNum2ShortStr ((long)currNum, 5) + "/" + Functions.convertLongNum2ShortStr ((long)needNum, 5);
			processBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 ((float)ratio * 130, 28);
		}

		/// <summary>
		/// Starts from the last row's id and takes the smallest id among unfinished rows below it.
		/// For example, ids 1, 2, 3 with only 3 unfinished give 3. With 2 and 3 unfinished they
		/// give 2. If every row is finished, the last id stays.
		/// </summary>
		int getCurrentId ()
		{
			
			int etalonId = (int)TypeUtils.GetPropertyValue (_confList [_confList.Count - 1], "ID");
			for (int i = 0; i < _confList.Count; i++) {
				object tempConf = _confList [i];
				var id = (int)TypeUtils.GetPropertyValue (tempConf, "ID");
				var taskInfo = Model<UserTaskModel>.Self.getTaskInfo (id, taskType);
				if (!taskInfo.isFinish && id < etalonId) {
					etalonId = id;
				}
			}
			return etalonId;
		}
	}
}
