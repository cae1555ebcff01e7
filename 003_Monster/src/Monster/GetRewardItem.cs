/*
 * Shows one shop store entry as a card in GetRewardView's grids. setUI fills the name, icon,
 * description, VIP and lifetime-cap text and the converted price, and gives the card's ClickEvent
 * the config ID. It also stores the price as Index, so sorting orders cards from cheapest up.
 */
using System;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


namespace Monster
{
	public class GetRewardItem:MonoBehaviour,IComparable{
        public Text nameText;
        public Image itemIcon;
        public Text itemDesc;
        public Text needNum;
        public Text desc;

		int _id;
		int _index;
		public int Index{
			set{
				_index = value;
			}
			get{
				return _index;
			}
		}

		public void setUI(AppSettings.GameConfigShopStoreSetting conf){
			_id = conf.ID;
			_index = conf.num;

		    nameText.text = conf.name;
		    // Coin entries show no description text; all other entries use the icon name with
		    // "red" appended.
		    if (conf.name.Contains("金币")) {
		        Singleton<GameResManager>.Self.getItemByName(itemIcon, conf.icon,()=>
				{
					itemIcon.SetNativeSize();
				});
				itemDesc.text = string.Empty;
			}
		    else {
				Singleton<GameResManager>.Self.getItemByName(itemIcon, conf.icon + "red", () =>
				{
					itemIcon.SetNativeSize();
				});
		        var pro = conf.des;
		        itemDesc.text = pro;
			}

		    if (conf.life_buying_time != 0)
		    {
		        desc.text = "VIP"+conf.vip_lvl + " 总兑换" + conf.life_buying_time + "次";
		    }
		    else
		    {
                desc.text = "VIP" + conf.vip_lvl + " 总兑换不限";
            }

		    needNum.text = Functions.convertRedPacketNum2RmbNumStr(conf.num);
            
			this.Get<ClickEvent>().intParam = _id;
		}

		/// <summary>
		/// Orders by Index ascending, which setUI sets to the entry's price.
		/// </summary>
		public int CompareTo(object obj)
		{
			var temp = obj as GetRewardItem;
			if(Index > temp.Index){
				return 1;
			}
			return -1;
		}

	}
}
