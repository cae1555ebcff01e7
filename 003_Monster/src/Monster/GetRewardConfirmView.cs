/*
 * Runs the confirmation dialog for exchanging one shop store entry, the one whose ID GetRewardCtrl
 * holds in currentSelectId. On wake it asks UserRedPackSwapCountModel for the remaining count and
 * fills the fixed texts from the config. It also subscribes refreshUI to getRewardRefreshUI, so
 * the daily and lifetime counters are redrawn whenever that event fires. addCount and minusCount
 * change the chosen quantity only through GetCount. The confirm button carries the config ID as
 * its integer parameter and the quantity as its string parameter.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Monster
{
    public class GetRewardConfirmView: View
    {
        public Text title;
        public Text todayLast;
        public Text alreadyGet;
        public Text getCountText;
        public Text NeedCountText;
        public Text totalLastText;
        public Image itemIcon;
        public GameObject btnConfirm;

		AppSettings.GameConfigShopStoreSetting _conf;
        int _getCount;
		/// <summary>
		/// Values below 1 are raised to 1, so minusCount at 1 leaves the count at 1. Each set
		/// redraws the count and the cost, which is count times price (3 × 50 = 150 before
		/// conversion). It also stores the count on the confirm button, so the button always sends
		/// the count that is shown.
		/// </summary>
		public int GetCount{
			set{
				_getCount = value;
				if(_getCount<1){
					_getCount = 1;
				}
				getCountText.text = _getCount.ToString();
				NeedCountText.text = Functions.convertRedPacketNum2RmbNumStr(_getCount*price);
				btnConfirm.Get<ClickEvent>().strParam = _getCount.ToString();
			}
			get{
				return _getCount;
			}
		}
        protected override void Awake()
        {
            base.Awake();
            // refreshUI falls back to day_stock whenever getData returns null for this ID.
            Model<UserRedPackSwapCountModel>.Self.getSeverLastCount(Controller<GetRewardCtrl>.Self.currentSelectId);
            initView();
            initEvent();
        }

        private void initEvent()
        {
            onEvent(E_Cmd.getRewardRefreshUI, refreshUI);
        }

        long price;
        public void initView(){
            _conf = AppSettings.GameConfigShopStoreSettings.Get(Controller<GetRewardCtrl>.Self.currentSelectId);
			title.text = _conf.des;

            // Names containing this marker use the config icon as is; any other entry loads the
            // icon name with "red" appended.
            if (_conf.name.Contains("金币"))
            {
                Singleton<GameResManager>.Self.getItemByName(itemIcon, _conf.icon,()=>
				{
					itemIcon.SetNativeSize();
				});
            }
            else
            {
				Singleton<GameResManager>.Self.getItemByName(itemIcon, _conf.icon+"red", () =>
				{
					itemIcon.SetNativeSize();
				});
            }
			// price must be assigned before GetCount = 1, because the setter multiplies by it to
			// build the cost text.
			price = _conf.num;
			GetCount = 1;
			btnConfirm.Get<ClickEvent>().intParam = _conf.ID;

            // A life_buying_time of 0 means no lifetime cap, so the lifetime counter is hidden.
            totalLastText.gameObject.SetActive(_conf.life_buying_time != 0);
		}

        private void refreshUI()
        {
            // Shows today's swaps over the daily cap, e.g. 2/5.
            alreadyGet.text = Model<UserRedPackSwapRecordModel>.Self.Vo.getSwapCount(Controller<GetRewardCtrl>.Self.currentSelectId) + "/" + _conf.day_buying_time;
            if (Model<UserRedPackSwapCountModel>.Self.getData(Controller<GetRewardCtrl>.Self.currentSelectId) != null)
            {
                todayLast.text = Model<UserRedPackSwapCountModel>.Self.getData(Controller<GetRewardCtrl>.Self.currentSelectId).count + ""
                    ;
            }
            else
            {
                todayLast.text = _conf.day_stock + "";
            }

            if (_conf.life_buying_time != 0)
            {
                // Remaining lifetime swaps are the cap minus ShopCountModel's buyCount for this
                // ID, so a cap of 10 with 4 bought shows 6. With no record, the full cap is shown.
                var vo = Model<ShopCountModel>.Self.getDataByType(_conf.ID + "");
                if (vo == null)
                {
                    totalLastText.text = "剩余兑换次数：" + (_conf.life_buying_time);
                }
                else
                {
                    totalLastText.text = "剩余兑换次数：" + (_conf.life_buying_time - vo.buyCount);
                }
            }
            
        }

        /// <summary>
        /// Each check tests the next count; any failure shows a tip and leaves the count unchanged.
        /// </summary>
        public void addCount(){
			if((_getCount+1)*price > Model<PlayerModel>.Self.Vo.redGold){
				Singleton<UIManager>.Self.popTip("奖券数量不足");
				return;
			}
            // The stock check applies only when count data for this ID exists.
            if (Model<UserRedPackSwapCountModel>.Self.getData(Controller<GetRewardCtrl>.Self.currentSelectId) != null)
            {
                if (_getCount + 1 > Model<UserRedPackSwapCountModel>.Self.getData(Controller<GetRewardCtrl>.Self.currentSelectId).count)
                {
                    Singleton<UIManager>.Self.popTip("今日库存不足");
                    return;
                }
            }

            // Caps the quantity at the swaps left today. With day_buying_time 5 and 3 already
            // swapped, going from 2 to 3 is refused because 3 > 2.
            if(_getCount+1 >(_conf.day_buying_time - Model<UserRedPackSwapRecordModel>.Self.Vo.getSwapCount(Controller<GetRewardCtrl>.Self.currentSelectId))){
                Singleton<UIManager>.Self.popTip("今日兑换次数限制");
                return;
            }
            if (_getCount + 1 > (_conf.day_buying_time))
            {
                Singleton<UIManager>.Self.popTip("今日兑换次数限制");
                return;
            }
			GetCount = GetCount + 1;
		}

		public void minusCount(){
			GetCount = GetCount - 1;
		}

    }
}
