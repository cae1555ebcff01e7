/*
 * Shows two fixed shop offers, config entries 1301 and 1302, each with a price button, a daily
 * limit, a title and a row of reward slots. initView fills all of this once from
 * GameConfigShopRechargeSettings and writes each entry id into its button's ClickEvent.strParam.
 * refreshBtn then asks ShopCountModel whether each offer can still be bought and shows either the
 * price or a sold-out label with the button disabled. refreshBtn runs at the end of initView and
 * again on every E_Cmd.updateItemBuyCount.
 */
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class OneYuanSaleView : View
	{
		public List<GameObject> page1Items; 
		public List<GameObject> page2Items;
		public GameObject buy1Btn;
		public GameObject buy2Btn;

		protected override void Awake ()
		{
			base.Awake ();
			onEvent (E_Cmd.updateItemBuyCount, refreshBtn);
			initView ();
		}

		private void initView ()
		{
			var setting1 = GameConfigShopRechargeSettings.Get (1301);
			var setting2 = GameConfigShopRechargeSettings.Get (1302);
			var btn1 = buy1Btn.GetComponent<ClickEvent> ();
			// The offer id is carried as a string in strParam, where the click handler reads it.
			btn1.strParam = 1301.ToString ();
			var btn2 = buy2Btn.GetComponent<ClickEvent> ();
			btn2.strParam = 1302.ToString ();
			// When an offer is sold out, refreshBtn overwrites this price text right after.
			buy1Btn.transform.Find ("Image/Num").Get<Text> ().text = setting1.money.ToString ();
			buy1Btn.transform.Find ("Image/t2").Get<Text> ().text = "元购买";
			buy2Btn.transform.Find ("Image/Num").Get<Text> ().text = setting2.money.ToString ();
			buy2Btn.transform.Find ("Image/t2").Get<Text> ().text = "元购买";

			var items1 = new List<long[]> ();
			var items2 = new List<long[]> ();
			// Each entry is a long[] that the loops read as item id at index 0 and count at index
			// 1.
			items1 = Functions.itemStr2IntList (setting1.reward);
			items2 = Functions.itemStr2IntList (setting2.reward);
			// Slots are filled by index, so page1Items needs at least as many entries as offer
			// 1301 has rewards. Any extra slots keep whatever the scene gave them.
			for (int i = 0; i < items1.Count; i++) {
				var conf = GameConfigItemBaseSettings.Get ((int)items1 [i] [0]);
				// The frame comes from the item's phase and the icon from its icon name, and
				// ClickItemInfo receives the item id.
				Singleton<GameResManager>.Self.getItemFrameByIndex (page1Items [i].GetComponent<Image> (), conf.phase);
				Singleton<GameResManager>.Self.getItemByName (page1Items [i].F<Image> ("icon"), conf.icon);
				page1Items [i].F<ClickItemInfo> ("icon").itemId = (int)items1 [i] [0];
				page1Items [i].F<Text> ("num").text = Functions.convertLongNum2ShortStr (items1 [i] [1]);
			}
			for (int i = 0; i < items2.Count; i++) {
				var conf = GameConfigItemBaseSettings.Get ((int)items2 [i] [0]);
				Singleton<GameResManager>.Self.getItemFrameByIndex (page2Items [i].GetComponent<Image> (), conf.phase);
				Singleton<GameResManager>.Self.getItemByName (page2Items [i].F<Image> ("icon"), conf.icon);
				page2Items [i].F<ClickItemInfo> ("icon").itemId = (int)items2 [i] [0];
				page2Items [i].F<Text> ("num").text = Functions.convertLongNum2ShortStr (items2 [i] [1]);
			}
			// day_buying_time is shown as the daily limit.
			buy1Btn.transform.parent.F<Text> ("tips").text = "每日限购" + setting1.day_buying_time + "次";
			buy2Btn.transform.parent.F<Text> ("tips").text = "每日限购" + setting2.day_buying_time + "次";
			buy1Btn.transform.parent.F<Text> ("title").text = setting1.name;
			buy2Btn.transform.parent.F<Text> ("title").text = setting2.name;
			refreshBtn ();
		}

		private void refreshBtn ()
		{
			var setting1 = GameConfigShopRechargeSettings.Get (1301);
			// The price and label are restored on the purchasable path too, because a previous
			// sold-out refresh blanked them.
			if (Model<ShopCountModel>.Self.checkCanBuy (1301)) {
				buy1Btn.Get<ClickEvent> ().Isdisable = false;
				buy1Btn.transform.Find ("Image/Num").Get<Text> ().text = setting1.money.ToString ();
				buy1Btn.transform.Find ("Image/t2").Get<Text> ().text = "元购买";
			} else {
				buy1Btn.Get<ClickEvent> ().Isdisable = true;
				// Sold out: the price is cleared, the label switches, and Isdisable turns the
				// button off.
				buy1Btn.transform.Find ("Image/Num").Get<Text> ().text = string.Empty;
				buy1Btn.transform.Find ("Image/t2").Get<Text> ().text = "售罄";
			}

			var setting2 = GameConfigShopRechargeSettings.Get (1302);
			if (Model<ShopCountModel>.Self.checkCanBuy (1302)) {
				buy2Btn.transform.Find ("Image/Num").Get<Text> ().text = setting2.money.ToString ();
				buy2Btn.transform.Find ("Image/t2").Get<Text> ().text = "元购买";
				buy2Btn.Get<ClickEvent> ().Isdisable = false;
			} else {
				buy2Btn.transform.Find ("Image/Num").Get<Text> ().text = string.Empty;
				buy2Btn.transform.Find ("Image/t2").Get<Text> ().text = "售罄";
				buy2Btn.Get<ClickEvent> ().Isdisable = true;
			}
		}
	}
}
