/*
 * Main red packet task panel. It registers with RedPacketTaskCtrl and picks an opening tab from
 * which other screens are open and whether the player is local. It redraws the list on
 * showRedTaskPage or refreshTaskUI. Each redraw chooses a config list and task type string for the
 * page, destroys the old rows, and requests one RedPacketTaskItem prefab per row. Once all prefabs
 * arrive, it binds, sorts and lays them out. A load counter discards prefabs from requests that a
 * newer one replaced.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FrameWork;
using System.Collections.Generic;
using DG.Tweening;
using System;
using AppSettings;

namespace Monster
{
	public class RedPacketTaskView: View
	{
		public GameObject dayTit;
		public GameObject monthTit;
		public GameObject chargeTitle;
		public Transform content;
		public GameObject chargeTab;

		private List<RedPacketTaskItem> _itemList;
		private E_RedTaskType _showType;
		private ArrayList _confList;
		private string _taskType;
		private int _curPage;

		protected override void Awake ()
		{
			base.Awake ();
			// After this, RedPacketTaskCtrl.MyView returns this view.
			RedPacketTaskCtrl.Self.addView (this);
			onEvent (E_Cmd.showRedTaskPage, showPage);
			onEvent (E_Cmd.refreshTaskUI, () => {
				showPage (_curPage);
			});
			_itemList = new List<RedPacketTaskItem> ();
			// The first matching group of open screens wins, tested in this order. With no match,
			// the page falls back to RED_DAY.
			if (UIManager.Self.isUIOpen ("Fruit3Green")) {
				RedPacketTaskCtrl.Self.currentSelectPage = E_RedTaskType.RED_YAOQING.GetHashCode ();
			} else if (UIManager.Self.isUIOpen ("HonorFruit") || UIManager.Self.isUIOpen ("HonorGod")) {
				RedPacketTaskCtrl.Self.currentSelectPage = E_RedTaskType.RED_DAY_HONOR.GetHashCode ();
			} else if (UIManager.Self.isUIOpen ("Fruit1Green") || UIManager.Self.isUIOpen ("God1Green") || UIManager.Self.isUIOpen ("YaochiShengyan")) {
				RedPacketTaskCtrl.Self.currentSelectPage = E_RedTaskType.RED_DAY_JOY.GetHashCode ();
			} else if (UIManager.Self.isUIOpen ("Fruit4Green")
				|| UIManager.Self.isUIOpen ("Fruit5Green") || UIManager.Self.isUIOpen ("LuckyMagicTree")) {
				RedPacketTaskCtrl.Self.currentSelectPage = E_RedTaskType.RED_DAY_LUCKY.GetHashCode ();
			} else {
				RedPacketTaskCtrl.Self.currentSelectPage = E_RedTaskType.RED_DAY.GetHashCode ();
			}
			// When IsLocal is false, chargeTab is hidden, and only the RED_DAY fallback is
			// replaced by RED_CHARGE. Pages chosen from an open screen are kept.
			if (Model<PlayerModel>.Self.IsLocal) {
				chargeTab.SetActive (true);
			} else {
				if (RedPacketTaskCtrl.Self.currentSelectPage == E_RedTaskType.RED_DAY.GetHashCode ()) {
					RedPacketTaskCtrl.Self.currentSelectPage = E_RedTaskType.RED_CHARGE.GetHashCode ();
				}
				chargeTab.SetActive (false);
			}
		}

		int loadTimeIndex;
		int loadCount;

		/// <summary>
		/// The page is shown twice: once through the event here, and again from a timer created
		/// with 0.15f. Each call reloads all rows, and the load counter discards first-pass prefabs
		/// that arrive after the second pass starts.
		/// </summary>
		void Start ()
		{
			sendEvent (E_Cmd.showRedTaskPage, RedPacketTaskCtrl.Self.currentSelectPage);
			loadTimeIndex = Timer.create (() => {
				showPage (RedPacketTaskCtrl.Self.currentSelectPage);
			}, 0.15f, false, false);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			// Cancels the timer so that showPage is not run after this view is destroyed.
			Timer.cancle (loadTimeIndex);
		}

		/// <summary>
		/// RED_CHARGE shows only the charge title. The listed day and month types show one of the
		/// two titles, and other types show none.
		/// </summary>
		void showTitle (E_RedTaskType type)
		{
			chargeTitle.SetActive (type == E_RedTaskType.RED_CHARGE);

			dayTit.SetActive (type == E_RedTaskType.RED_DAY_JOY || type == E_RedTaskType.RED_DAY_HONOR
			                  || type == E_RedTaskType.RED_DAY_LUCKY || type == E_RedTaskType.SuperDay
			                  || type == E_RedTaskType.RED_DAY_HAAPY);
			monthTit.SetActive (type == E_RedTaskType.RED_MONTH_JOY || type == E_RedTaskType.RED_MONTH_HONOR
			                   || type == E_RedTaskType.RED_MONTH_LUCKY || type == E_RedTaskType.SuperMonth
			                   || type == E_RedTaskType.RED_MONTH_HAAPY);
		}

		/// <summary>
		/// Page values with no case keep the previous list and task type, so the previous rows are
		/// loaded again under the new index.
		/// </summary>
		void showPage (int index)
		{
			E_RedTaskType showType = (E_RedTaskType)index;
			_curPage = index;
			showTitle (showType);
			// The task type string is the key for UserTaskModel.getTaskInfo and the strParam of
			// each row's claim button. RED_CHEER also makes RedPacketTaskItem show payment
			// progress instead of task counts.
			switch (showType) {
			case E_RedTaskType.RED_CHARGE:
				_confList = RedPacketTaskCtrl.Self.ChargeItems;
				_taskType = "RED_CHEER";
				break;
			case E_RedTaskType.RED_DAY_JOY:
				_confList = RedPacketTaskCtrl.Self.RedDayItems;
				_taskType = "RED_DAY_JOY";
				break;
			case E_RedTaskType.RED_DAY_LUCKY:
				_confList = RedPacketTaskCtrl.Self.LuckDayItems;
				_taskType = "RED_DAY_LUCKY";
				break;
			case E_RedTaskType.RED_MONTH_JOY:
				_confList = RedPacketTaskCtrl.Self.RedMonthItems;
				_taskType = "RED_MONTH_JOY";
				break;
			case E_RedTaskType.RED_DAY_HONOR:
				_confList = RedPacketTaskCtrl.Self.HonorDayItems;
				_taskType = "honor_day";
				break;
			case E_RedTaskType.RED_MONTH_HONOR:
				_confList = RedPacketTaskCtrl.Self.HonorMonthItems;
				_taskType = "honor_month";
				break;
			case E_RedTaskType.RED_MONTH_LUCKY:
				_confList = RedPacketTaskCtrl.Self.LuckMonthItems;
				_taskType = "RED_MONTH_LUCKY";
				break;
			case E_RedTaskType.SuperDay:
				_confList = RedPacketTaskCtrl.Self.SuperDayItems;
				_taskType = "super_day";
				break;
			case E_RedTaskType.SuperMonth:
				_confList = RedPacketTaskCtrl.Self.SuperMonthItems;
				_taskType = "super_month";
				break;
			default:
				break;
			}
			content.Get<RectTransform> ().anchoredPosition = Vector2.zero;
			var scrollRect = content.parent.parent.Get<ScrollRect> ();
			scrollRect.enabled = false;
			loadItem ();
			RedPacketTaskCtrl.Self.currentSelectPage = index;
		}

		private string getAllNum ()
		{
			long num = 0;
			for (int i = 0; i < _confList.Count; i++) {
				object obj = _confList [i];
				var list = Functions.itemStr2IntList ((string)TypeUtils.GetPropertyValue (obj, "red_packet"));
				num += list [0] [1];
			}
			return num / 100 + "y";
		}

		void loadItem ()
		{
			for (int i = 0; i < _itemList.Count; i++) {
				_itemList[i].gameObject.setParent (null, true);
				Destroy (_itemList [i].gameObject);
			}
			_itemList.Clear ();
			// loadCount is raised before loadALlItem captures it, so only callbacks of the newest
			// request match.
			loadCount++;
			loadALlItem ();
		}

		void loadALlItem ()
		{
			// Each callback compares its captured batch with loadCount. A mismatch means a newer
			// page was asked for, so the prefab is destroyed without being added.
			int batch = loadCount;
			for (int i = 0; i < _confList.Count; i++) {
				ResManager.Self.loadPrefab ("Prefab/Items/RedPacketTaskItem", (o) => {
					if (batch != loadCount) {
						Destroy (o);
						return;
					}
					loadItemFinish (o);
				});
			}
		}

		/// <summary>
		/// If the page switches while loads are pending, late arrivals from the earlier request are
		/// discarded.
		/// </summary>
		void loadItemFinish (GameObject o)
		{
			var item = o.Get<RedPacketTaskItem> ();
			_itemList.Add (item);
			// With N rows, the Nth accepted prefab calls sortItems. An empty list never calls it,
			// so the scroll view stays disabled.
			if (_itemList.Count == _confList.Count) {
				sortItems ();
			}
		}

		void sortItems ()
		{
			var scrollRect = content.parent.parent.Get<ScrollRect> ();
			scrollRect.enabled = true;
			// setUI must run before Sort, because it sets the claim, finish and id values that
			// CompareTo reads.
			for (int i = 0; i < _confList.Count; i++) {
				_itemList [i].setUI (_confList [i], _taskType);
			}
			_itemList.Sort ();
			for (int i = 0; i < _itemList.Count; i++) {
				_itemList [i].transform.SetParent (content, false);
			}
			AnimMono anim = content.Get<AnimMono> ();
			anim.setItems<RedPacketTaskItem> (_itemList);
			// For example, 6 rows with deltaY -110 give a height of 6 × 110 + 10 = 670. The
			// position is then reset so the list opens at its top.
			content.Get<RectTransform> ().sizeDelta = new Vector2 (640, _itemList.Count * Mathf.Abs (anim.deltaY) + 10);
			content.Get<RectTransform> ().anchoredPosition = Vector2.zero;
		}

	}
}
