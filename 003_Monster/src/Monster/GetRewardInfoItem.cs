/*
 * Shows one row of the exchange history. setUI looks up a history record and its shop config,
 * fills the texts and picks a fixed icon and frame from the record's desc. It also builds a
 * numeric time key, and CompareTo uses that key to put the newest rows first.
 */
using System;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


namespace Monster
{
    public class GetRewardInfoItem : MonoBehaviour, IComparable
    {
        public Image itemFrame;
        public Image itemIcon;
        public Text itemCount;
        public Text itemName;
        public Text getTime;
        public Text redNum;

        int _id;

        //玄学索引
        long _index;

        public void setUI(int id)
        {
            _id = id;
            var vo = Model<GetRewardHistoryModel>.Self.getData(id);
            var conf = AppSettings.GameConfigShopStoreSettings.Get(vo.confId);

            // The timestamp's six fields are weighted into approximate seconds, using 365-day
            // years and 30-day months, to serve only as an ordering key. Fields 1,2,3,4,5,6 give
            // 31536000+5184000+259200+14400+300+6 = 36993906. A non-numeric field makes
            // Int64.Parse throw. With fewer than six fields, the record ID becomes the key.
            var arr = vo.opTime.Split(new char[] {'-', ' ', ':'});
            if (arr.Length >= 6)
            {
                _index = Int64.Parse(arr[0])*365*24*3600 + Int64.Parse(arr[1])*30*24*3600 + Int64.Parse(arr[2])*24*3600 +
                         Int64.Parse(arr[3])*3600 + Int64.Parse(arr[4])*60 + Int64.Parse(arr[5]);
            }
            else
            {
                _index = _id;
            }

            getTime.text = vo.opTime;
            itemName.text = conf.name;
            itemCount.text = vo.onceCount + "";
		    // Only these two desc values set an icon and frame; any other value logs an error and
		    // leaves the prefab's images as they were.
		    if(vo.desc=="swap_red_gold")
		    {
                Singleton<GameResManager>.Self.getItemByName(itemIcon, "C101");
                Singleton<GameResManager>.Self.getItemFrameByIndex(itemFrame, 5);
		    }else if(vo.desc=="swap_red_wechat")
		    {
                Singleton<GameResManager>.Self.getItemByName(itemIcon, "red_1red");
                Singleton<GameResManager>.Self.getItemFrameByIndex(itemFrame, 5);
            }else
		    {
                Debug.LogError("未知兑换类型");
		    }
            itemIcon.SetNativeSize();
            redNum.text = Functions.convertRedPacketNum2RmbNumStr(vo.opRedpacket);
        }

        /// <summary>
        /// A larger key sorts earlier.
        /// </summary>
        public int CompareTo(object obj)
        {
            var temp = obj as GetRewardInfoItem;

            if (_index < temp._index)
            {
                return 1;
            }
            if (_index > temp._index)
            {
                return -1;
            }
            return 0;
        }

    }
}
