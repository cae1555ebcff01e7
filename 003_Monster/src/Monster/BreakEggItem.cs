/*
 * Fills one egg-shop row from a recharge config (its name, reward slots and price button) and
 * orders the rows by price for List.Sort.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class BreakEggItem : MonoBehaviour,System.IComparable
	{
		public GameObject buyBtn;
		public List<GameObject> ItemList;
		public Text nameText;
		private int _id;
		/// <summary>
		/// Sort key; setUI sets it to the config's money.
		/// </summary>
		private int _index;

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		public void setUI(AppSettings.GameConfigShopRechargeSetting conf)
		{
			_id = conf.ID;
			_index = conf.money;
			nameText.text = conf.name;

			List<long[]> items =new List<long[]>();
			// The reward string is parsed into pairs: element 0 is the item id and element 1 is
			// the count.
			items = Functions.itemStr2IntList(conf.reward);
			// The loop runs over the slots, not the rewards, so the reward list needs at least as
			// many entries as there are slots.
			for (int i = 0; i < ItemList.Count; i++)
			{
				AppSettings.GameConfigItemBaseSetting configItemBaseSetting =
					AppSettings.GameConfigItemBaseSettings.Get((int) items[i][0]);
				
				var num = items[i][1];
			
				GameResManager.Self.getItemByName(ItemList[i].transform.Find("icon").GetComponent<Image>(),
					configItemBaseSetting.icon, null, true, false);
			
				GameResManager.Self.getItemFrameByIndex( ItemList[i].GetComponent<Image>(), configItemBaseSetting.phase );
			
				ItemList[i].transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(num, 4);
				ItemList[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int) items[i][0];
			}
			
			// The button's strParam carries the config ID, and its label is the price followed by
			// 元.
			buyBtn.GetComponent<ClickEvent>().strParam = _id.ToString();
			buyBtn.GetComponentInChildren<Text>().text = conf.money.ToString() + "元";
		}

		/// <summary>
		/// Sorts by price ascending; equal prices return 0.
		/// </summary>
		public int CompareTo(object obj)
		{
			BreakEggItem last = obj as BreakEggItem;
			if (Index > last.Index)
			{
				return 1;
			}
			else if (Index == last.Index)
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
