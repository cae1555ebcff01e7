/*
 * Builds the gift pack list. 0.15 s after Start, a coroutine requests one GirlGiftItem prefab per
 * frame for each controller entry. refresh then binds each card to the entry at the same index,
 * sorts the cards by ID, parents them under content in that order and sizes content for the
 * AnimMono grid.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Monster
{
	public class GirlGiftView:View{
		public Transform content;

		private List<GirlGiftItem> itemList;

		protected override void Awake()
		{
			base.Awake();
			Controller<GirlGiftCtrl>.Self.addView(this);
		}

		private void Start()
		{
			itemList = new List<GirlGiftItem>();
			// The timer handle lets OnDestroy cancel the load if the view closes first.
			loadTimeIndex = Timer.create(() =>
			{
				StartCoroutine(loadItem());
			}, 0.15f);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Timer.cancle(loadTimeIndex);
			StopCoroutine(loadItem());
		}

		int loadTimeIndex;

		IEnumerator loadItem(){
			var i = 0;
			while (i < Controller<GirlGiftCtrl>.Self.Items.Count)
			{
				Singleton<ResManager>.Self.loadPrefab("Prefab/Items/GirlGiftItem", createItem);
				i++;
				yield return 1;
			}
			refresh();
		}

		private void refresh(){
			// Indexing itemList by entry position requires every createItem callback to have run
			// by now.
			for (int i = 0; i < Controller<GirlGiftCtrl>.Self.Items.Count; i++)
			{
				itemList[i].setUI(Controller<GirlGiftCtrl>.Self.Items[i]);
			}
			itemList.Sort();

			for (int i = 0; i < itemList.Count; i++)
			{
				itemList[i].transform.SetParent(content,false);
			}
			var gridGroup = content.Get<AnimMono>();
			gridGroup.setItems(itemList);
			// Rounding up counts a partial last row in the height. Example: 5 packs with
			// repeatX 2 counts 3 rows.
			content.Get<RectTransform>().sizeDelta = new Vector2(950,Mathf.CeilToInt((float)itemList.Count/gridGroup.repeatX)*Mathf.Abs(gridGroup.deltaY)+10);
			content.Get<RectTransform>().anchoredPosition = Vector2.zero;
		}

		private void createItem(GameObject o){
			var item = o.Get<GirlGiftItem>();
			itemList.Add(item);
		}
	}
}
