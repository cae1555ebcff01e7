/*
 * Runs shop purchases: currency buys triggered by events, the two-step real-money flow and the
 * piggy-bank entry. For real money, confId names the product. clickToPay sends Index/Shop/Pay and,
 * on success, starts the pay SDK with data read from PayAliModel or PayWechatModel. sendId then
 * sends Index/Shop/Payfinish with Vo.rechargeId and shows the rewards. buyHummer picks the type-5
 * setting for the player's VIP level, sets confId and opens DailySale or PayView.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Core;
using UnityEngine;

namespace Monster
{
	public class ShopModel: Model<ShopModel>
	{
		private static Action buyHummerSuc;
		private static Action buyBankSuc;

		/// <summary>
		/// Product id used by clickToPay and sendId. buyHummer sets it, and it is expected to be
		/// set before either of them runs.
		/// </summary>
		public int confId;
		private ShopModel():base()
		{
			// 1人民币购买 2钻石支付 3金币支付
			onEvent(E_Cmd.buyShopItemRmb, buyShopItemRmb);
			onEvent(E_Cmd.buyShopItemDiamond, buyShopItemDiamond);
			onEvent(E_Cmd.buyShopItemGold, buyShopItemGold);


			onEvent(E_Cmd.breakPig, buyHummer);

			onEvent(E_Cmd.sendRechargeId, clickToPay);


		}
		
		/// <summary>
		/// payType "1" selects aliPay and "2" selects wechatPay; any other value still sends the
		/// request but starts no payment. On error, the open module is closed.
		/// </summary>
		public void clickToPay(string payType)
		{
			// 1支付宝 2微信
			sendMsg("Index/Shop/Pay", (isErr) => {
				if (!isErr)
				{
					Debug.LogError("start to pay===" + payType);
					switch (payType)
					{
						case "1": // ali
							Debug.LogError("pay_start ali---" + PayAliModel.Self.Vo.pay_info);
    						GameConfig.qpaysdk.aliPay(PayAliModel.Self.Vo.pay_info); // 发起支付(支付宝)
						break;
						
						case "2": // wechat
							Debug.LogError("pay_start wechat---" + PayWechatModel.Self.Vo.appid);
							GameConfig.qpaysdk.wechatPay(
							                  PayWechatModel.Self.Vo.appid,
							                  PayWechatModel.Self.Vo.mch_id,
							                  PayWechatModel.Self.Vo.prepay_id,
							                  PayWechatModel.Self.Vo.nonce_str,
							                  PayWechatModel.Self.Vo.timestamp,
							                  PayWechatModel.Self.Vo.package,
							                  PayWechatModel.Self.Vo.sign,
							                  PayWechatModel.Self.Vo.sign2); // 发起支付(微信)
						break;
						
						default:
							
						break;
					}
				}
				else
				{
					UIManager.Self.closeModule();
					string payTypeString = "支付宝";
					if (payType == "2")
					{
						payTypeString = "微信";
					}
				}
			}, "product_id", confId, "pay_type", payType);
		}


		public void sendId(int isTest)
		{
			var setting = AppSettings.GameConfigShopRechargeSettings.Get(confId);
			BagModel.Self.clearRewards();
			if (setting.type == 5)
			{
				BagModel.Self.Type = E_RecordRes.allItem;
			}
			// setting is captured before the request, but confId is read again when the reply
			// arrives, for the effect event or the reward display.
			sendMsg("Index/Shop/Payfinish", (isErr) => {
				if (isErr)
				{
					BagModel.Self.clearRewards();
					UIManager.Self.closeModule();
					UIManager.Self.popWin("支付失败","网络繁忙，稍等片刻再重试");
				}
				else
				{
					UIManager.Self.closeModule();
					if (setting.type == 5)
					{
						sendEvent(E_Cmd.playPigEffect, confId);
					}
					else
					{
						BagModel.Self.showRewardItem(confId);
					}
					// The finish notice goes out both as an event and as a message, so listeners
					// on either channel see it.
					EventManager.dispatchEvent("GAME_PAYFINISH");
					EventManager.dispatchMsg("GAME_PAYFINISH");
				}
			}, "recharge_id", Vo.rechargeId, "is_test", isTest.ToString());

		}
		
		public void buyShopItemRmb(string id)
		{
			//限时商店没有rmb购买方式
			UIManager.Self.popWin("尽情期待","支付功能暂未开放");
		}
		
		
		/// <summary>
		/// id must be numeric, or int.Parse throws FormatException. If the balance is short,
		/// nothing is sent. A failed reply clears pending rewards, and a good reply shows them.
		/// </summary>
		public void buyShopItemDiamond(string id)
		{
			var setting = AppSettings.GameConfigShopRechargeSettings.Get(int.Parse(id));
			if (PlayerModel.Self.isDiamondEnough(setting.cost_diamond, true))
			{
				sendMsg("Index/Shop/Pay", (isErr) => {
					if (isErr)
					{
						BagModel.Self.clearRewards();
					}
					else
					{
						BagModel.Self.showRewardItem(int.Parse(id));
					}
				}, "product_id", id, "spend_type", "MONEY");
			}
		}
		
		public void buyShopItemGold(string id)
		{
			var setting = AppSettings.GameConfigShopRechargeSettings.Get(int.Parse(id));
			if (PlayerModel.Self.isCoinEnough(setting.cost_coin, 0, true))
			{
				sendMsg("Index/Shop/Pay", (isErr) => {
					if (isErr)
					{
						BagModel.Self.clearRewards();
					}
					else
					{
						BagModel.Self.showRewardItem(int.Parse(id));
					}
				}, "product_id", id, "spend_type", "MONEY");
			}
		}
		private  void buyHummer()
		{
			// confId is overwritten for each type-5 setting visited. If none matches the VIP
			// level, it is left as the last type-5 ID and nothing is shown.
			foreach (var setting in AppSettings.GameConfigShopRechargeSettings.GetAll())
			{
				if (setting.type != 5)
				{
					continue;
				}
				confId = setting.ID;
				if (setting.need_vip == PlayerModel.Self.Vo.VipLv)
				{
					if (PlayerModel.Self.Vo.piggyBuy >= setting.day_buying_time)
					{
						UIManager.Self.popConfirm("存钱罐", "已达当前VIP等级最大可购买次数，是否前往购买次数", () =>
						{
							UIManager.Self.openModule("DailySale");
						}, null, false);
					}
					else
					{
						var rewards = new List<long[]>();
						rewards = Functions.itemStr2IntList(setting.reward);
						// rewards[0][1] is the second number of the first parsed reward entry. For
						// example, with 5000 and a piggyBank of 3000, the player is asked before
						// PayView opens; at 5000 or more, it opens directly.
						if (PlayerModel.Self.Vo.piggyBank < rewards[0][1] )
						{
							UIManager.Self.popConfirm("存钱罐", "存钱罐未达到最大，是否打开存钱罐", () =>
							{
								UIManager.Self.openModule("PayView");
							}, null, false);
						}
						else
						{
							UIManager.Self.openModule("PayView");
						}
					}
					return;
				}
			}
	}
		public ShopVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new ShopVo();
				}
				return _firstVo as ShopVo;
			}
		}
	}
}
