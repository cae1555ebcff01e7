/*
 * Loads one pet shop row prefab per configured pet, starting 0.15 seconds after Start, then binds
 * configs to the rows, sorts them and lays them out. loadItem requests one prefab per frame and
 * waits until createItem has added as many rows as it requested before it calls refreshView.
 * refreshAllItem, wired to E_Cmd.refreshPetShop, only updates prices and lock state on rows
 * already loaded.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using UnityEngine;

namespace Monster
{
	public class PetShopView : View
	{
		public Transform content;
		List<PetShopItem> itemList;
		int loadTimeIndex;

		protected override void Awake ()
		{
			base.Awake ();
			Controller<PetShopCtrl>.Self.addView (this);
		}

		void Start ()
		{
			Controller<VideoCtrl>.Self.createPetAdsRate ();
			onEvent (E_Cmd.refreshPetShop, refreshAllItem);
			itemList = new List<PetShopItem> ();
			loadTimeIndex = Timer.create (() => {
				StartCoroutine (loadItem ());
			}, 0.15f);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			Timer.cancle (loadTimeIndex);
			StopCoroutine (loadItem ());
		}

		void refreshView ()
		{
			for (int i = 0; i < Controller<PetShopCtrl>.Self.PetShopItems.Count; i++) {
				var id = Controller<PetShopCtrl>.Self.PetShopItems [i].Id;
				var conf = GameConfigPetSettings.Get (id);
				// Items are matched to configs by their position in itemList; loadItem waits
				// until every load has added its item.
				itemList [i].setUI (conf);
			}
			// Sorting comes after setUI because CompareTo reads the _id that setUI assigns.
			itemList.Sort ();
			for (int i = 0; i < itemList.Count; i++) {
				// Passing false keeps each row's local layout values rather than its world
				// position.
				itemList [i].transform.SetParent (content, false);
			}
			var item = content.Get<AnimMono> ();
			item.setItems (itemList);
			// Width is fixed at 960. Height is the row count times the absolute AnimMono deltaY,
			// plus 10; for example, 12 rows with deltaY -100 give 1210.
			content.Get<RectTransform> ().sizeDelta = new Vector2 (960, (itemList.Count) * (Mathf.Abs (item.deltaY)) + 10);
			content.Get<RectTransform> ().anchoredPosition = Vector2.zero;
		}

		IEnumerator loadItem ()
		{
			var index = 0;
			while (index < Controller<PetShopCtrl>.Self.PetShopItems.Count) {
				Singleton<ResManager>.Self.loadPrefab ("Prefab/Items/petShopItem", createItem);
				index++;
				// Yields between requests, so the loads are spread across frames.
				yield return 1;
			}
			while (itemList.Count < index) yield return null;
			refreshView ();
		}

		private void createItem (GameObject o)
		{
			var item = o.Get<PetShopItem> ();
			itemList.Add (item);
		}

		public void refreshAllItem ()
		{
			for (int i = 0; i < itemList.Count; i++) {
				itemList [i].refreshUI ();
			}
		}
	}
}
