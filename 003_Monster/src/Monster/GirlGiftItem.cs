/*
 * Shows one gift pack card: setUI puts the pack name and money price on the buy button and fills
 * the reward slots from the config's reward string.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


namespace Monster{
	public class GirlGiftItem:MonoBehaviour,IComparable{
		public GameObject getBtn;
		public Text name;
		public List<GameObject> itemList;

		int _itemId;

		public void setUI( AppSettings.GameConfigShopRechargeSetting conf){
			_itemId = conf.ID;
			name.text = conf.name;
			// The button's string parameter carries the recharge config ID.
			getBtn.Get<ClickEvent>().strParam = _itemId+"";

		    getBtn.transform.Find("Image/Num").Get<Text>().text = conf.money+"";
			getBtn.transform.Find("Image/t2").Get<Text>().text = "元购买";

			// Each parsed entry is read as [item ID, count], and reward i fills slot i. itemList
			// therefore needs at least as many slots as there are rewards; extra slots keep their
			// prefab content.
			var itemConfs = Functions.itemStr2IntList(conf.reward);
			for (int i = 0; i < itemConfs.Count; i++)
			{
				var itemConf = AppSettings.GameConfigItemBaseSettings.Get((int)itemConfs[i][0]);
				Singleton<GameResManager>.Self.getItemFrameByIndex(itemList[i].GetComponent<Image>(),itemConf.phase);
				Singleton<GameResManager>.Self.getItemByName(itemList[i].transform.Find("icon").GetComponent<Image>(),itemConf.icon, null, true);
				itemList[i].transform.Find("icon").GetComponent<ClickItemInfo>().itemId = (int)itemConfs[i][0];
				itemList[i].transform.Find("num").GetComponent<Text>().text =Functions.convertLongNum2ShortStr(itemConfs[i][1],4);
			}
		}



		public void refreshUI(){
			
		}


		/// <summary>
		/// Orders cards by config ID, ascending.
		/// </summary>
		public int CompareTo(object obj)
		{
			var temp = obj as GirlGiftItem;
		    if (temp._itemId > _itemId)
		    {
		        return -1;
		    }
		    return 1;
		}

	}
}
