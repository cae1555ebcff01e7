/*
 * Shows the daily sale panel: a VIP progress header and a horizontal list of sale items. Start
 * fills the header from PlayerModel and VipCtrl. After a 0.15 s timer, a coroutine requests one
 * item prefab per DailySaleCtrl.Items entry and collects them through createItem. refresh then
 * binds each item to its config, sorts the items and hands them to the content's AnimMono. Events
 * later re-run initVip or each item's refreshUI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using FrameWork;
using System;
using AppSettings;
namespace Monster
{
	public class DailySaleView : View {

		public Text vip1;
		public Text vip2;
		public Text processNum;
		public Image processBar;
		public Text chargeNum;
		public Text descText;
		public Text nextVipNum;

		public GameObject chargeBg;
		public Transform content;

		/// <summary>
		/// Filled by createItem in load order; refresh indexes it in step with DailySaleCtrl.Items.
		/// </summary>
		private List<DailySaleItem> itemList;
		private int loadTimeIndex;
		

		protected override void Awake ()
		{
			base.Awake ();
			Controller<DailySaleCtrl>.Self.addView (this);
		}

		private void Start(){

			onEvent(E_Cmd.initVip, initVip);
			onEvent(E_Cmd.updateItemBuyCount, refreshAllItems);
			itemList = new List<DailySaleItem>();
			initVip();
			// The handle is kept so OnDestroy can cancel the delayed load if the view closes
			// before it fires.
			loadTimeIndex = Timer.create(()=>{
				StartCoroutine(loadItem());
			},0.15f);

		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			Timer.cancle(loadTimeIndex);
			StopCoroutine("loadItem");
		}


		private void refresh(){
			for (int i = 0; i < Controller<DailySaleCtrl>.Self.Items.Count; i++) {
				GameConfigShopRechargeSetting conf=GameConfigShopRechargeSettings.Get(Controller<DailySaleCtrl>.Self.Items[i].ID);
				itemList[i].setUI(conf);
			}
			// Reparenting in sorted order afterwards makes the sibling order under content follow
			// the sort.
			itemList.Sort();
			for(int i=0;i<itemList.Count;i++){
				itemList[i].transform.SetParent(content,false);
			}
			AnimMono animMono=content.Get<AnimMono>();
			if(animMono!=null){
				animMono.setItems(itemList);
				// Width is one slot per item plus 20 padding; e.g. 5 items with deltaX -200 give
				// 5*200+20 = 1020.
				content.Get<RectTransform>().sizeDelta=new Vector2(itemList.Count*Mathf.Abs(animMono.deltaX)+20,0);
				content.Get<RectTransform>().anchoredPosition=Vector2.zero;
			}
		
		}
			
		private void initVip()
		{
			int vipLv = Model<PlayerModel>.Self.Vo.VipLv;
			long exp = Model<PlayerModel>.Self.Vo.vip_exp;
			
			vip1.text = "v" + vipLv;
			vip2.text = "v" + Controller<VipCtrl>.Self.nextVipLv (vipLv);
			nextVipNum.text = "VIP" + Controller<VipCtrl>.Self.nextVipLv(vipLv);
			// At the top level there is no next threshold, so the previous level's need_gold is
			// shown as a full bar (486 wide) and the charge prompt is hidden.
			if (vipLv == Controller<VipCtrl>.Self.maxVipLv) {
				GameConfigVipLvlSetting vipSetting1=GameConfigVipLvlSettings.Get(vipLv-1);
				processNum.text = vipSetting1.need_gold+"/"+vipSetting1.need_gold;
				processBar.GetComponent<RectTransform>().sizeDelta=new Vector2(486f,24f);
				chargeBg.SetActive(false);
			} else{
				GameConfigVipLvlSetting vipSetting = GameConfigVipLvlSettings.Get(vipLv);
				int totalNextExp = vipSetting.need_gold;
				// Progress is exp beyond the amount reached at vipLv-1; e.g. exp 1500, reached
				// 1000 and need_gold 2000 show 500/2000, a 121.5-wide bar and 1500 left to charge.
				processNum.text = (exp -  Controller<VipCtrl>.Self.currentLvNeedExp(vipLv-1)) + "/" + totalNextExp;
				processBar.GetComponent<RectTransform>().sizeDelta=new Vector2((exp -  Controller<VipCtrl>.Self.currentLvNeedExp(vipLv-1))/(float)totalNextExp*486f,24f);
				chargeNum.text = (totalNextExp-(exp - Controller<VipCtrl>.Self.currentLvNeedExp(vipLv-1)))+"元";
				chargeBg.SetActive(true);

			}

			// Chains the labels left to right: each starts 3 units past the previous text's
			// preferred width, so they stay packed whatever the length of the numbers.
			descText.transform.localPosition=new Vector3(chargeNum.transform.localPosition.x+chargeNum.preferredWidth+3,chargeNum.transform.localPosition.y,chargeNum.transform.localPosition.z);
			nextVipNum.transform.localPosition=new Vector3(descText.transform.localPosition.x+descText.preferredWidth+3,descText.transform.localPosition.y,descText.transform.localPosition.z);



		}

		private void refreshAllItems(){
			for (int i = 0; i < itemList.Count; i++) {
				itemList[i].refreshUI();
			}
		}

		private void createItem(GameObject o){
			DailySaleItem dailySaleItem=o.Get<DailySaleItem>();
			itemList.Add(dailySaleItem);
		}

		IEnumerator loadItem(){
			int index = 0;
			while (index < Controller<DailySaleCtrl>.Self.Items.Count) {
				Singleton<ResManager>.Self.loadPrefab("Prefab/Items/DailySaleItem",createItem);
				index++;
				yield return 1;
			}
			refresh();
		}


	}
}
