/*
 * Registers itself with ShareGiftCtrl and fills reward slots from share gift config entry 1. For
 * each parsed reward (item id, amount), slot i gets a frame chosen by the item's phase, its icon,
 * the id for ClickItemInfo and the amount shortened by convertLongNum2ShortStr with argument 4.
 */
using AppSettings;
using FrameWork;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace Monster
{
    public class ShareGiftView : View
    {
        public List<GameObject> itemList;
        public List<GameObject> friendList;

        protected override void Awake()
        {
            base.Awake();

            ShareGiftCtrl.Self.addView(this);

            initItem();
        }

        void initItem()
        {
            GameConfigShareNewgiftSetting setting = GameConfigShareNewgiftSettings.Get(1);
            List<long[]> items = Functions.itemStr2IntList(setting.reward);
            // itemList needs at least as many slots as there are rewards; extra slots are left
            // untouched.
            for (int i = 0; i < items.Count; i++)
            {
                GameConfigItemBaseSetting item = GameConfigItemBaseSettings.Get((int)items[i][0]);
                Singleton<GameResManager>.Self.getItemFrameByIndex(itemList[i].GetComponent<Image>(), item.phase);
                Singleton<GameResManager>.Self.getItemByName(itemList[i].transform.Find("icon").GetComponent<Image>(), item.icon);
                itemList[i].transform.Find("icon").GetComponent<ClickItemInfo>().itemId = (int)items[i][0];
                itemList[i].transform.Find("num").GetComponent<Text>().text = Functions.convertLongNum2ShortStr(items[i][1], 4);
            }
        }

    }
}
