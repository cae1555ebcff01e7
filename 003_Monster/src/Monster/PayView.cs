/*
 * Fills the payment panel for the shop entry whose id is held in ShopModel.confId. It shows the
 * price from money2, a QQ contact from the game system config and one slot per reward. All slots
 * are hidden first and only the first slots up to the reward count are shown again, so leftover
 * slots stay hidden. Each reward takes one of three display paths, chosen by its id and by the
 * entry's type.
 */
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class PayView : View
	{
		public Text priceNum;
		public Text qqNum;
		public List<GameObject> itemList;

		protected override void Awake ()
		{
			base.Awake ();
			qqNum.text = Model<GameSysConfigModel>.Self.QQConf.value;
			initView ();
		}

		private void initView ()
		{
			for (int i = 0; i < itemList.Count; i++) {
				itemList [i].SetActive (false);
			}
			var shopConf = GameConfigShopRechargeSettings.Get (Model<ShopModel>.Self.confId);
			// The displayed price is money2, framed by a currency sign and a unit.
			priceNum.text = "￥" + shopConf.money2 + "元";
			var items = new List<long[]> ();
			items = Functions.itemStr2IntList (shopConf.reward);
			for (int i = 0; i < items.Count; i++) {
				// Slots are used by index, so itemList must hold at least as many objects as the
				// entry has rewards.
				itemList [i].SetActive (true);
				// Reward id 20003 is looked up in the hero table instead of the item table. It
				// gets frame index 4, a native-sized icon, disabled click info and a blank count.
				if (items [i] [0] == 20003) {
					var conf = GameConfigHeroSettings.Get ((int)items [i] [0]);
					var phase = 4;
					Singleton<GameResManager>.Self.getItemFrameByIndex (itemList [i].Get<Image> (), phase);
					Singleton<GameResManager>.Self.getHeroIconByName (itemList [i].transform.Find ("icon").GetComponent<Image> (), conf.icon);
					itemList [i].transform.Find ("icon").GetComponent<Image> ().SetNativeSize ();
					itemList [i].transform.Find ("icon").GetComponent<ClickItemInfo> ().enabled = false;
					itemList [i].transform.Find ("num").GetComponent<Text> ().text = string.Empty;
				} else if (shopConf.type == 5) {
					var conf = GameConfigItemBaseSettings.Get ((int)items [i] [0]);
					Singleton<GameResManager>.Self.getItemFrameByIndex (itemList [i].Get<Image> (), conf.phase);
					Singleton<GameResManager>.Self.getItemByName (itemList [i].transform.Find ("icon").Get<Image> (), conf.icon);
					itemList [i].transform.Find ("icon").Get<ClickItemInfo> ().itemId = (int)items [i] [0];
					if (items [i] [0] == 101) {
						itemList [i].transform.Find ("num").Get<Text> ().text = Functions.convertLongNum2ShortStr (Model<PlayerModel>.Self.Vo.piggyBank);
					} else {
						itemList [i].transform.Find ("num").Get<Text> ().text = Functions.convertLongNum2ShortStr (items [i] [1]);
					}
				} else {
					var conf = GameConfigItemBaseSettings.Get ((int)items [i] [0]);
					Singleton<GameResManager>.Self.getItemFrameByIndex (itemList [i].Get<Image> (), conf.phase);
					Singleton<GameResManager>.Self.getItemByName (itemList [i].transform.Find ("icon").Get<Image> (), conf.icon);
					itemList [i].transform.Find ("icon").Get<ClickItemInfo> ().itemId = (int)items [i] [0];
					// All remaining rewards format their count with getUnit, which takes the item
					// id as well as the amount.
					itemList [i].transform.Find ("num").Get<Text> ().text = Functions.getUnit ((int)items [i] [0], items [i] [1]);
				}
			}
		}
	}
}
