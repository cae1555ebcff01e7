/*
 * Runs the reward exchange screen with its red, coin and history pages. Start subscribes page
 * switching and confirm opening, then selects page 1. A 0.15 s timer later starts two coroutines,
 * which request one card prefab per frame for GetRewardCtrl's RedItems or CoinItems and then bind,
 * sort and lay out the cards. reloadView, which the controller calls after refiltering, destroys
 * every card and loads them again.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Monster
{
	public class GetRewardView:View{
        public GameObject redPage, coinPage, infoPage;
	    public Text wxMpName;//微信公众号名称

		public Transform redContent,coinContent;

		private List<GetRewardItem> redItemList;
		private List<GetRewardItem> coinItemList;

		protected override void Awake()
		{
			base.Awake();
			Controller<GetRewardCtrl>.Self.addView(this);
		}

		private void Start(){
			redItemList = new List<GetRewardItem>();
			coinItemList = new List<GetRewardItem>();
		    wxMpName.text = Model<GameSysConfigModel>.Self.WeChatConf.value;

            initEvent();
            sendEvent((int)E_Cmd.rewardSelectPage,E_Cmd.rewardSelectPage,1);
		    showPage(1);

		    // The handle is kept so OnDestroy can cancel the load if the view closes before the
		    // timer fires.
		    loadTimeIndex = Timer.create(() =>
		    {
		        initItem();
		    }, 0.15f);
		}

	    protected override void OnDestroy()
	    {
	        base.OnDestroy();
			Timer.cancle(loadTimeIndex);

			StopCoroutine("loadCoinItem");
			StopCoroutine("loadRedItem");
		}



        /// <summary>
        /// 复制公众号名称
        /// </summary>
	    public void copyText()
	    {
	        Utils.copyText(Model<GameSysConfigModel>.Self.WeChatConf.value);
	        Singleton<UIManager>.Self.popTip("成功拷贝公众号名称到剪切板");
	    }

        void initEvent(){
			onEvent(E_Cmd.rewardSelectPage,showPage);
			onEvent(E_Cmd.getRewardConfirmOpen,openConfirmView);
		}

        /// <summary>
        /// The lists are cleared before reloading because the refresh methods index them by
        /// position in the controller's lists.
        /// </summary>
        public void reloadView()
	    {
	        redItemList.Clear();
	        coinItemList.Clear();
	        int childCount = redContent.childCount;
	        for (int i = childCount - 1; i >= 0; i--)
	        {
	            Destroy(redContent.GetChild(i).gameObject);
	        }

	        int childCount2 = coinContent.childCount;
	        for (int i = childCount2 - 1; i >= 0; i--)
	        {
	            Destroy(coinContent.GetChild(i).gameObject);
	        }

            initItem();
        }

		/// <summary>
		/// currentSelectId is set before the module opens because GetRewardConfirmView reads it on
		/// wake. An entry priced 100 with only 80 tickets stops at the first check with a tip.
		/// </summary>
		void openConfirmView(int id){
			Controller<GetRewardCtrl>.Self.currentSelectId = id;
			var conf = AppSettings.GameConfigShopStoreSettings.Get(Controller<GetRewardCtrl>.Self.currentSelectId);

			if (conf.num > Model<PlayerModel>.Self.Vo.redGold){
				Singleton<UIManager>.Self.popTip("奖券数量不足,无法兑换");
				return;
			}

			if (conf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
			{
				Singleton<UIManager>.Self.popTip("该红包需要VIP"+conf.vip_lvl+"才能兑换");
				return;
			}
			Singleton<UIManager>.Self.openModule("GetRewardConfirm");

		}

        int type = -1;
		/// <summary>
		/// Visibility is set on every call, but the scroll reset and animation run only when the
		/// page actually changes. type starts at -1, so the first call always counts as a change.
		/// </summary>
		void showPage(int type){
		    redPage.SetActive(type == 1);
		    coinPage.SetActive(type == 2);
		    infoPage.SetActive(type == 3);
			if (type == this.type)
			{
				return;
			}
		    this.type = type;
			if(type == 1){
				redContent.Get<AnimMono>().playAnim();
				redContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
			}
			if(type == 2){
				coinContent.Get<AnimMono>().playAnim();
				coinContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
			}
		}

		int loadTimeIndex;
		private void initItem()
		{
			StartCoroutine(loadRedItem());
			StartCoroutine(loadCoinItem());
		}


        /// <summary>
        /// Binds configs to cards by position, so every load callback must have added its card by
        /// the end of the coroutine loop. Cards are then sorted by price and parented in that
        /// order. Height allows rows of four: 9 cards with deltaY -300 give Ceil(2.25) = 3 rows, so
        /// 3 × 300 + 50 = 950.
        /// </summary>
        void refreshRedView()
        {
            for (int i = 0; i < Controller<GetRewardCtrl>.Self.RedItems.Count; i++)
            {
                var conf = AppSettings.GameConfigShopStoreSettings.Get(Controller<GetRewardCtrl>.Self.RedItems[i].ID);
                redItemList[i].setUI(conf);
            }
			redItemList.Sort();

			for (int i = 0; i < redItemList.Count; i++)
			{
                redItemList[i].transform.SetParent(redContent, false);
            }
			
			var anim = redContent.Get<AnimMono>();
			
			anim.setItems(redItemList);
			redContent.Get<RectTransform>().sizeDelta = new Vector2(900,Mathf.Ceil((float)redItemList.Count/4)* Mathf.Abs(anim.deltaY)+50);
			redContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
		}


		void refreshCoinView(){
			for (int i = 0; i < Controller<GetRewardCtrl>.Self.CoinItems.Count; i++)
            {
				var conf = AppSettings.GameConfigShopStoreSettings.Get(Controller<GetRewardCtrl>.Self.CoinItems[i].ID);
                coinItemList[i].setUI(conf);
			
			}
			coinItemList.Sort();

			for (int i = 0; i < coinItemList.Count; i++)
			{
                coinItemList[i].transform.SetParent(coinContent, false);
            }
			var anim = coinContent.Get<AnimMono>();
			anim.setItems(coinItemList);
			// Same layout as the red grid, but with 10 padding instead of 50.
			coinContent.Get<RectTransform>().sizeDelta = new Vector2(900,Mathf.Ceil((float)coinItemList.Count/4)* Mathf.Abs(anim.deltaY)+10);
			coinContent.Get<RectTransform>().anchoredPosition = Vector2.zero;
		}

		void createRedItem(GameObject o){
		    var item = o.Get<GetRewardItem>();
		    redItemList.Add(item);
		}

		void createCoinItem(GameObject o){
			var item = o.Get<GetRewardItem>();
			
			coinItemList.Add(item);
			
		}

		/// <summary>
		/// Issues one load request per frame and compares against RedItems.Count on each pass.
		/// </summary>
		IEnumerator loadRedItem()
		{
			int index = 0;
			while (index < Controller<GetRewardCtrl>.Self.RedItems.Count)
			{
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/GetRewardItem", createRedItem);
			    index++;
				yield return 1;
			}
			
			refreshRedView();
		}

		IEnumerator loadCoinItem()
		{
			int index = 0;
			while (index < Controller<GetRewardCtrl>.Self.CoinItems.Count)
			{
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/GetRewardItem", createCoinItem);
				index++;
				yield return 1;
			}
			
			refreshCoinView();
		}
    }
}
