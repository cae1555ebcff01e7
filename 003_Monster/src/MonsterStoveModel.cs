/*
 * Runs the gold-making stove. Its caps and production period come from durable-date config row 1,
 * and its state lives in a lazily created MonsterStoveVo. Four event commands route to the
 * activate, level-upgrade, durability-upgrade and collect actions. Each action checks the Vo and
 * bag item counts locally before sending a Forge request, then refreshes the stove view or plays
 * an effect from the callback.
 */
using UnityEngine;
using FrameWork;
using AppSettings;
using LitJson;
using DG.Tweening;
namespace Monster {
public class MonsterStoveModel:Model<MonsterStoveModel>
{
	public int maxDurable = 100;
	public int maxLv = 9991;
	public int getTime = 86400;
	private int upLvItemId = 401;//金币造钱器升级道具
	private int upDurableItemId = 402;//金币造钱器耐久度道具
	//每次升级 扣道具
	private int upLvCostCount = 10;
	private int upDurableCostCount = 1;
	/// <summary>
	/// Config values replace the field defaults before any handler is registered, so maxLv,
	/// maxDurable and getTime hold config values once the singleton exists.
	/// </summary>
	private MonsterStoveModel()
	{
		setOrgNum ();
		onEvent (E_Cmd.activeStove, activeStove);
		onEvent (E_Cmd.addProduct, addProduct);
		onEvent (E_Cmd.addDurable, addDurable);
		onEvent (E_Cmd.getProduct, getProduct);
	}

	public int UpLvItemId{
		get{ return upLvItemId; }
	}
	public int UpDurableItemId{
		get{ return upDurableItemId; }
	}

	protected override void recvDataSuccess ()
	{
		base.recvDataSuccess ();
		sendEvent(E_Cmd.checkNewFlag,E_NewFlag.monsterStove,false);//升级/耐久
	}


	private void setOrgNum(){
		GameConfigRefDurableDateSetting forgeData = GameConfigRefDurableDateSettings.Get (1);
		maxLv = forgeData.mine_maxlvl;
		maxDurable = forgeData.value;
		getTime = forgeData.time;
	}

	/// <summary>
	/// Level is clamped to maxLv, then each level above 1 adds 200 to a base of 2000. Level 5 gives
	/// 2800, while level 0 or below gives 0.
	/// </summary>
	public long allCanGetGold(int lv){
		long productGold = 0;
        if (lv > maxLv)
            lv = maxLv;

        if (lv >0) {
			productGold = (lv - 1) * 200 + 2000;
		}
		return productGold;
	}

	public long productGold(int lv)
	{
		//产量 
		long productGold = 0;
		productGold = allCanGetGold (lv);
		return productGold;
	}

	public long content(int lv)
	{
		long cotentGold = 0;
		// This is integer division of the production amount: level 5 gives 2800 / 3 = 933.
		cotentGold = (long)(allCanGetGold (lv) / 3);
		return cotentGold;
	}



	//根据耐久 获取产量比率
	public float durableGetRate(int durable){
		// Rates step down by durability band. For example, 45 falls in the 40 to 49 band and
		// yields 0.65, and 0 or a negative value yields 0.
		float getRate = 0;
		if (durable >= 70) {
			getRate = 1;
		} else if (durable >= 50) {
			getRate = 0.8f;
		} else if (durable >= 40) {
			getRate = 0.65f;
		} else if (durable >= 30) {
			getRate = 0.5f;
		} else if (durable >= 15) {
			getRate = 0.3f;
		} else if (durable >= 1) {
			getRate = 0.1f;
		} else {
			getRate = 0;
		}
		return getRate;
	}

	//激活造钱机
	public void activeStove()
	{
		// Activation goes ahead only while the level is 0 or below and the bag holds upLvCostCount
		// of the level item.
		if (Vo.lv > 0) {
			return;
		}

		if (Model<BagModel>.Self.isItemEnough (upLvCostCount, upLvItemId)) {
			// The view refreshes whether or not the request reported an error.
			sendMsg ("Index/Forge/open", (bool isErr) => {
				Controller<MonsterStoveCtrl>.Self.MyView.refreshView();
			});
		}
	}

	//用于打开造钱机界面时获取造钱机信息
	public void getStoveData(){
		sendMsg ("Index/Forge/index", (bool isErr) => {
			Controller<MonsterStoveCtrl>.Self.MyView.refreshView();
		});
	}


	//造钱机产量升级
	public void addProduct()
	{
		if (Vo.lv >= this.maxLv) {
			UIManager.Self.popWin ("提升产量", "已升级到最高", 0);
			return;
		}
		if (Model<BagModel>.Self.isItemEnough (upLvCostCount, upLvItemId)) {
            // The effect animation plays only when the level request succeeds.
            sendMsg("Index/Forge/up", (bool isErr) =>
            {
                if (!isErr){
                    Controller<MonsterStoveCtrl>.Self.MyView.playUpEffectAnim();
                }
            }, "type", "level");
        }
	}

	//造钱机耐久度升级
	public void addDurable()
	{
		if (Vo.durable >= maxDurable) {
			UIManager.Self.popWin ("提升耐久度", "已升级到最高", 0);
			return;
		}
		//检查需要扣除的道具数量
		if (Model<BagModel>.Self.isItemEnough (upDurableCostCount, upDurableItemId)) {
			// Unlike the level upgrade, the refresh event is sent even when the request fails.
			sendMsg ("Index/Forge/up", (bool isErr) => {
				sendEvent (E_Cmd.refreshStoveUI);
			}, "type", "durable");
		}
	}

	/// <summary>
	/// 获取金币
	/// </summary>
	public void getProduct()
	{
		// Collection waits a full 86400 seconds after getCoinTime. With getCoinTime 1000 and
		// server time 50000, 37400 seconds remain and only the tip is shown.
		long leftTime = Vo.getCoinTime + 86400 - GameContext.getServerTime();//倒计时秒数
		if (leftTime > 0) {
			UIManager.Self.popTip ("金币生产时间未结束，请在时间结束后领取金币");
			return;
		}

		Model<BagModel>.Self.Type = E_RecordRes.allItem;

		sendMsg ("Index/Forge/getreward", (bool isErr) => {
			if (!isErr){
				Controller<MonsterStoveCtrl>.Self.MyView.playGetCoinEffectAnim();
			}
		});
	}

	public MonsterStoveVo Vo{
		get{
			if (_firstVo == null) {
				_firstVo = new MonsterStoveVo();
			}
			return _firstVo as MonsterStoveVo;
		}
	}
}
}
