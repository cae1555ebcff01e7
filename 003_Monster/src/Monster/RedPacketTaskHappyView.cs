/*
 * Lists the day or month rows of the Redsuangfang tables as RedPacketTaskItem rows in a scroll
 * view. The matching title shows the summed red packet value of the rows shown. A page change
 * comes from the showRedTaskPage event or a refreshTaskUI repeat. It clears the old rows and loads
 * one prefab per config row. Once all prefabs arrive, it fills, sorts and parents them. A version
 * counter drops prefabs that arrive for an earlier page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FrameWork;
using System.Collections.Generic;
using System;
using AppSettings;

namespace Monster
{
	public class RedPacketTaskHappyView: View
	{
		public GameObject dayTitle;
		public GameObject monthTitle;
		public Transform content;
		public Text monthNum;
		public Text dayNum;

		private List<RedPacketTaskItem> _itemList;
		private E_RedTaskType _showType;
		private ArrayList _confList;
		private string _taskType;
		private int _curPage;
		private int _loadVersion;

		protected override void Awake ()
		{
			base.Awake ();
			_itemList = new List<RedPacketTaskItem> ();
			// The first page is shown from the callback passed to monsterReward. Start also sends
			// showRedTaskPage for the same day page.
			MonsterCommonModel.Self.monsterReward (MonsterCommonModel.Self.currCommonType, null, 0, () => {
				showPage (E_RedTaskType.RED_DAY_HAAPY.GetHashCode ());
			});
			onEvent (E_Cmd.showRedTaskPage, showPage);
			onEvent (E_Cmd.refreshTaskUI, () => {
				showPage (_curPage);
			});
		}

		void Start ()
		{
			sendEvent (E_Cmd.showRedTaskPage,E_RedTaskType.RED_DAY_HAAPY.GetHashCode());
		}

		void showTitle (E_RedTaskType type)
		{
			dayTitle.SetActive (type == E_RedTaskType.RED_DAY_HAAPY);
			monthTitle.SetActive (type == E_RedTaskType.RED_MONTH_HAAPY);
		}

		/// <summary>
		/// Page values other than the two happy types keep the previous list and task type, and
		/// both titles are hidden.
		/// </summary>
		void showPage (int index)
		{
			E_RedTaskType showType = (E_RedTaskType)index;
			_curPage = index;
			showTitle (showType);
			switch (showType) {
			case E_RedTaskType.RED_DAY_HAAPY:
				_confList = RedPacketTaskCtrl.Self.HappyDayItems;
				_taskType = "RED_DAY_SHUANGFANG";
				dayNum.text = getAllNum ();
				break;
			case E_RedTaskType.RED_MONTH_HAAPY:
				_confList = RedPacketTaskCtrl.Self.HappyMonthItems;
				_taskType = "RED_MONTH_SHUANGFANG";
				monthNum.text = getAllNum ();
				break;
			default:
				break;
			}
			content.Get<RectTransform> ().anchoredPosition = Vector2.zero;
			var scrollRect = content.parent.parent.Get<ScrollRect> ();
			// The scroll view stays disabled while prefabs load. sortItems turns it back on once
			// every row is in place.
			scrollRect.enabled = false;
			loadItem ();
			RedPacketTaskCtrl.Self.currentSelectPage = index;
		}

		/// <summary>
		/// Adds the second number of the first entry of each row's red_packet string, divides the
		/// total by 100 with integer division, and appends "y". For example, amounts 150 and 260
		/// give 410, shown as "4y".
		/// </summary>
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
				_itemList [i].gameObject.setParent (null, true);
				Destroy (_itemList [i].gameObject);
			}
			_itemList.Clear ();
			// The version is raised before prefabs are requested. Callbacks from an earlier
			// request then see an old number and destroy their object instead of adding it.
			_loadVersion++;
			int version = _loadVersion;
			for (int i = 0; i < _confList.Count; i++) {
				ResManager.Self.loadPrefab ("Prefab/Items/RedPacketTaskItem", o => {
					if (version == _loadVersion) {
						loadItemFinish (o);
					} else {
						Destroy (o);
					}
				});
			}
		}

		void loadItemFinish (GameObject o)
		{
			var item = o.Get<RedPacketTaskItem> ();
			_itemList.Add (item);
			// Sorting waits for the last prefab. With three rows, the third arrival calls
			// sortItems. An empty list never reaches it, so the scroll view stays disabled.
			if (_itemList.Count == _confList.Count) {
				sortItems ();
			}
		}

		void sortItems ()
		{
			var scrollRect = content.parent.parent.Get<ScrollRect> ();
			scrollRect.enabled = true;
			// Items are bound to config rows in the order the prefabs arrived. setUI sets the
			// fields CompareTo reads, so Sort must come after this loop.
			for (int i = 0; i < _confList.Count; i++) {
				_itemList [i].setUI (_confList [i], _taskType);
			}
			_itemList.Sort ();
			for (int i = 0; i < _itemList.Count; i++) {
				_itemList [i].transform.SetParent (content, false);
			}
			AnimMono anim = content.Get<AnimMono> ();
			anim.setItems<RedPacketTaskItem> (_itemList);
			// Height is one row step per item plus 10, and width is fixed at 640. For example, 5
			// items with deltaY -100 give a height of 510.
			content.Get<RectTransform> ().sizeDelta = new Vector2 (640, _itemList.Count * Mathf.Abs (anim.deltaY) + 10);
		}
	}
}
