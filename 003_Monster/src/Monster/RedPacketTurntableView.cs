using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FrameWork;
using DG.Tweening;

namespace Monster
{
	public class RedPacketTurntableView: View
	{
		public Transform point;
		public List<GameObject> rewardList;
		public List<GameObject> tapList;
		public GameObject actionBtn;
		public Image processBar;
		public Text processText;
		public Text currentCost;

		private int angle;
		private int lastAngle;
		public int rotate = 6;
		public float speed = 600;
		public float  delay = 0.5f;
		public iTween.EaseType runType = iTween.EaseType.easeInOutCubic;

		protected override void Awake ()
		{
			base.Awake ();
			RedPacketTurntableCtrl.Self.addView (this);
			onEvent (E_Cmd.WAR_RED_RUN_TABLE, runTable);
			initView ();
			RedPacketTurntableCtrl.Self.CanRun = true;
		}

		void OnDisable ()
		{
			// This stops any running rotation so moveCallback does not fire on a hidden view.
			iTween.Stop (gameObject);
		}

		void initView ()
		{
			initTable ();
			initTap ();
			initProcess ();
		}

		public void initTap ()
		{
			for (int i = 0; i < tapList.Count; i++) {
				// Tabs 1 to 3 label the buttons as levels 1 and up. Higher tabs shift the labels
				// by 3, for example i = 0 shows level 4.
				var num = RedPacketTurntableCtrl.Self.CurrentTap <= 3 ? i + 1 : i + 3 + 1;
				tapList [i].transform.Find ("Text").Get<Text> ().text = "档位" + num;
				tapList [i].Get<ClickEvent> ().intParam = num;
			}
		}

		/// <summary>
		/// Each slot shows one red packet count of the current tier (GoldRedpack redpack_num).
		/// </summary>
		public void initTable ()
		{
			var nums = AppSettings.GameConfigGoldRedpackSettings.Get (RedPacketTurntableCtrl.Self.CurrentTap).redpack_num.Split (',');
			for (int i = 0; i < rewardList.Count && i < nums.Length; i++) {
				rewardList [i].transform.Find ("num").Get<Text> ().text = Functions.convertRedPacketNum2RmbNumStr (long.Parse (nums [i]));
			}
		}

		/// <summary>
		/// The gold spent in battles against the tier's cost (the first claim's cost until one is made).
		/// </summary>
		public void initProcess ()
		{
			var conf = AppSettings.GameConfigGoldRedpackSettings.Get (RedPacketTurntableCtrl.Self.CurrentTap);
			long cost = Model<UserCommonRedSwapCountModel>.Self.Vo.isExists ? conf.gold_cost : conf.gold_cost_frist;
			long spent = Model<UserCommonKillInfoModel>.Self.Vo.AllOfSpendGold;
			processBar.fillAmount = Mathf.Min (1f, spent / (float)cost);
			processText.text = spent + "/" + cost;
			currentCost.text = cost.ToString ();
		}

		public void runTable ()
		{
			if (RedPacketTurntableCtrl.Self.CanRun) {
				RedPacketTurntableModel.Self.runTabel ();
			}
          
		}

		/// <summary>
		/// Spins the pointer to the slot of the count the server drew.
		/// </summary>
		public void showResult ()
		{
			var nums = new List<string> (AppSettings.GameConfigGoldRedpackSettings.Get (RedPacketTurntableCtrl.Self.CurrentTap).redpack_num.Split (','));
			angle = Mathf.Max (0, nums.IndexOf (RedPacketTurntableModel.Self.Vo.itemCount.ToString ())) * 360 / rewardList.Count;
			initProcess ();
			runPlane ();
		}

		void runPlane ()
		{
			BagModel.Self.Type = E_RecordRes.allItem;
			// The z value is in full turns for RotateBy. For example, with rotate 6 and angles of
			// 0, it turns -6. lastAngle is the rest of the turn from the last stop back to 0.
			float a = -rotate -angle / 360f - lastAngle / 360f;
			lastAngle = 360 - angle;

			iTween.RotateBy (point.gameObject, iTween.Hash (
				"z", a,
				"speed", speed,
				"delay", delay,
				"easeType", runType,
				"oncomplete", "moveCallback", "onCompleteTarget", gameObject));
		}

		/// <summary>
		/// The reward pops only when the rotation ends, and spinning is re-enabled afterwards.
		/// </summary>
		void moveCallback ()
		{
			BagModel.Self.popReward ();
			RedPacketTurntableCtrl.Self.CanRun = true;
		}
	}
}
