/*
 * Fills the common bet panel once the bet info request finishes: Awake sends the request and
 * initView shows the bet value, unmasks collected drop items, shows the top-ranked reward entry
 * and builds one reward row per gold weapon config with a non-zero ratio. Each step reads its own
 * model singleton, so the panel shows whatever those models hold when the callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using DG.Tweening;

namespace Monster
{
	public class BattleBetView : View
	{

		public Text betValue;

		public Text maxVipText;
		public Text maxUserNameText;
		public Text maxRewardGoldText;

		public GameObject userItem1;

		public GameObject userItem2;

		public GameObject userItem3;

		public GameObject userItem4;

		public Text firstRewardDataRow;

		public GameObject firstRewardDescItem;

        protected override void Awake()
        {          
            base.Awake();

			Model<UserCommonBetModel>.Self.sendToGetCommonBetInfo (() => {
				initView();
			});
        }

		void initView(){
			betValue.text =  Model<UserCommonBetModel>.Self.Vo.bet_val+"";

			updateDropItemVIew ();
			updateRankView ();
			updateRewardDescView ();
		}

		/// <summary>
		/// Rows are numbered from 1 in config order; the first qualifying config reuses
		/// firstRewardDescItem and each later one clones it under the same parent at unit scale.
		/// Only non-zero ratios advance rateNum, so skipped configs leave no gap in the phase
		/// numbers.
		/// </summary>
		void updateRewardDescView(){
			int rateNum = 0;


			foreach (KeyValuePair<int,BaseVo> v in Model<GameConfigGoldWeaponModel>.Self.BaseVos) {

				GAME_CONFIG_GOLD_WEAPON_VO vo = v.Value as GAME_CONFIG_GOLD_WEAPON_VO;

				if (vo.ratio == 0) {
					continue;
				}

				if( rateNum == 0){
					updateRewardDescItem (firstRewardDescItem, vo.ID, vo.ratio, rateNum + 1);
				} else {
					GameObject gob = GameObject.Instantiate (firstRewardDescItem);

					gob.transform.SetParent (firstRewardDescItem.transform.parent);

					gob.transform.localScale = Vector3.one;

					updateRewardDescItem (gob, vo.ID, vo.ratio, rateNum + 1);
				}




				++rateNum;
			}
		}

		/// <summary>
		/// Expects children frame/desc and frame/reward/num; timer receives the config ID and is
		/// shown with a text suffix, rate is shown with a percent sign, and phase selects the frame
		/// image.
		/// </summary>
		void updateRewardDescItem( GameObject RewardDescItem, int timer, float rate, int phase){

			RewardDescItem.transform.Find ("frame").transform.Find ("desc").GetComponent<Text> ().text = timer + "倍率";

			Text rewardNum=RewardDescItem.transform.Find ("frame").transform.Find ("reward").transform.Find ("num").GetComponent<Text> ();
			rewardNum.text = GameColorText.getItemHightRate (rate+"%");

			GameResManager.Self.getItemFrameByIndex(RewardDescItem.transform.Find ("frame").GetComponent <Image> (),phase);
		}

		/// <summary>
		/// Only the first entry in enumeration order fills the top-user texts; later entries change
		/// nothing.
		/// </summary>
		void updateRankView(){
			int rankNum = 0;
			foreach (KeyValuePair<int, BaseVo> v in Model<UserCommonBetRewardDataModel>.Self.Vos) {
				UserCommonBetRewardDataVo vo = v.Value as UserCommonBetRewardDataVo;

				if( rankNum == 0){

					maxVipText.text = "v" + vo.vip;

					maxUserNameText.text = vo.user_name;

					maxRewardGoldText.text = vo.shortRewardGold;
				} else if(rankNum == 1) {

				}

				++rankNum;
			}
		}

		/// <summary>
		/// Masks all four slots, then unmasks the slot for each listed drop item: 501, 502 and 503
		/// map to slots one to three, and 504 through 509 all share slot four. An empty model
		/// leaves every slot masked.
		/// </summary>
		void updateDropItemVIew()
		{
			userItem1.transform.Find ("mask").gameObject.SetActive (true);
			userItem2.transform.Find ("mask").gameObject.SetActive (true);
			userItem3.transform.Find ("mask").gameObject.SetActive (true);
			userItem4.transform.Find ("mask").gameObject.SetActive (true);

			if (Model<UserBetCommonDropItemModel>.Self.BaseVos.Count <= 0) {
				return;
			}

			foreach (int v in Model<UserBetCommonDropItemModel>.Self.Vo.dropItems) {
				
				int itemid = v;

				switch( itemid ){
				case 501:
					userItem1.transform.Find ("mask").gameObject.SetActive (false);
					break;
				case 502:
					userItem2.transform.Find ("mask").gameObject.SetActive (false);
					break;
				case 503:
					userItem3.transform.Find ("mask").gameObject.SetActive (false);
					break;
				case 504:
				case 505:
				case 506:
				case 507:
				case 508:
				case 509:
					userItem4.transform.Find ("mask").gameObject.SetActive (false);
					break;
				}
			}
		}
	}
}
