/*
 * One row in the turntable's purchase list, filled by setUI from a recharge config entry. setUI
 * keeps the entry ID, writes the name and price onto the buy button, and gives the ID to the
 * button's ClickEvent as a string. It then fills one reward slot for each parsed reward pair.
 * CompareTo orders rows by that ID so TurnTableView can sort them.
 */
using FrameWork;
using AppSettings;
using System;
using System.Collections.Generic;
using UISpace;
using UnityEngine;
using UnityEngine.UI;

namespace Monster {
    public class TurnTableItem : MonoBehaviour, IComparable {
        public GameObject getBtn;
        public Text name;
        public List<GameObject> itemList;

        private int _itemId;

        public void setUI(GameConfigShopRechargeSetting conf) {
            _itemId = conf.ID;
            name.text = conf.name;
            getBtn.Get<ClickEvent>().strParam = _itemId.ToString();
            getBtn.transform.Find("Image/Num").Get<Text>().text = conf.money.ToString();
            getBtn.transform.Find("Image/t2").Get<Text>().text = "元购买";
            // Each parsed reward is an [item ID, count] pair, and slot i of itemList shows pair i,
            // so the prefab needs at least as many slots as the reward string has entries.
            List<long[]> rwlist = Functions.itemStr2IntList(conf.reward);
            for (int i = 0; i < rwlist.Count; i++) {
                GameConfigItemBaseSetting gameConfig = GameConfigItemBaseSettings.Get((int)rwlist[i][0]);
                Singleton<GameResManager>.Self.getItemFrameByIndex(itemList[i].GetComponent<Image>(), gameConfig.phase);
                Singleton<GameResManager>.Self.getItemByName(itemList[i].transform.Find("icon").GetComponent<Image>(), gameConfig.icon, null, true, false);
                itemList[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int)rwlist[i][0];
                itemList[i].transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(rwlist[i][1], 4);
            }
        }
        public void refreshUI() {

        }

        /// <summary>
        /// Ascending by _itemId, so a row with a smaller config ID sorts first.
        /// </summary>
        public int CompareTo(object obj) {
            TurnTableItem item = obj as TurnTableItem;
            if (item._itemId > _itemId) {
                return -1;
            } else {
                return 1;
            }
        }
    }
}
