/*
 * Runs one summon round on a board of cards. play charges the line-level bet and asks the result
 * model, then showGameResult flips the cards and flies light from each winning card to its target
 * slot. Timers then lead to one of three endings: the pick-a-card special view, an automatic card
 * result, or the reward effect. The close-effect handlers either end the round or, in auto mode,
 * start the next one. Every timer id goes into timerList and every flying light into
 * lightDestroyList, so the next play can cancel and destroy them first.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Core = FrameWork.Core;
using System.Collections.Generic;
using Monster;

public class God1View : View {

	public NumberChangeer userGold;
	public Text lineLv;
	public GameObject skipMark;
	public GameObject startBtn;
	public GameObject autoBtn;
	public NumberChangeer betNum;
	public GameObject mask;
	public Transform itemFr;
	public GodRewardList rewardRecord;
	public Text rateNum;
	public List<GodItemView> itemList;
	public List<GodTargetItemView> TargetItemList;
    public Text todayWinNum;

	/// <summary>
	/// Non-skip flips start turnCardDelayTime apart. turnCardTime matches one card's own flip in
	/// GodItemView: a 0.1 s delay plus two 0.2 s halves makes 0.5 s. flyLightTime is both the
	/// flight length and the wait before a target slot lights up.
	/// </summary>
	private float turnCardDelayTime = 0.1f;
	private float turnCardTime = 0.5f;
	private float flyLightTime = 1f;

	
	private GodSpecialCallView specialCallView;
	private List<GameObject> lightDestroyList;
	private List<int> timerList;
	private int currentCost;
	private int _canvasLayer = 0;
	private int _itemSortLayer = 0;
	private int _specialSortLayer = 0;
	private int _effectSortLayer = 0;
		
	protected override void Awake(){
		base.Awake();
		Controller<God1Ctrl>.Self.addView(this);
	}

	/// <summary>
	/// Layers are reserved first so later effects get real sort orders. initView must run before
	/// any play because it creates the timer and light lists.
	/// </summary>
	void Start () {
		initViewLayer();
		initEvent();
		initView();
		initBetNum();
		updateUserGold();
		setWinRate();
	}

	/// <summary>
	/// Reserves one canvas order and stacks the other layers above it. If increaseOrder returns 10,
	/// cards and lights draw at 11, the special-call view at 12 and reward effects at 15.
	/// </summary>
	private void initViewLayer(){
		_canvasLayer = Singleton<UIManager>.Self.increaseOrder(false);
		_itemSortLayer = _canvasLayer+1;
		_specialSortLayer = _canvasLayer+2;
		_effectSortLayer = _canvasLayer+5;
	}

	private void initView(){
		lightDestroyList = new List<GameObject>();
		timerList = new List<int>();

		setViewDefault();
		Controller<God1Ctrl>.Self.isRuning = false;
		refreshBtn(Controller<God1Ctrl>.Self.isAuto);
		refreshLineLv(AppSettings.GameConfigCallBetSettings.Get(Controller<God1Ctrl>.Self.GodLineLv).gold_bet);
		skipMark.SetActive(Controller<God1Ctrl>.Self.IsSkipAnim > 0);
		Model<UserGodBetModel>.Self.getGodBetInfo(()=>{
			updateRewardRecord();
		});
		todayWinNum.text = "0";
		mask.SetActive(false);
	}

	/// <summary>
	/// The first four handlers come through the view's event system. The two string actions are on
	/// the global EventManager and are removed again in OnDestroy.
	/// </summary>
	private void initEvent(){
		onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, onEffectClose);
		onEvent(E_Cmd.CLOSE_REWARD_EFFECT, onEffectClose);
		onEvent(E_Cmd.CLOSE_SPECIAL_CALL_RESULT, onSpecialResultClose);
		onEvent(E_Cmd.CLOSE_SPECIAL_CALL, onSpecialViewClose);
		Core.EventManager.addAction("GAME_PAYFINISH", updateUserGold);
		Core.EventManager.addAction("UPDATE_GOLD_LIMIT_RANK_DATA", updateRewardRecord);
	}

	private void initBetNum(){
		
	}

    private void setWinRate()
    {
        rateNum.text = Model<UserGodModel>.Self.Vo.before_win_rate + "倍";
    }

	/// <summary>
	/// Step 0 ends a reward display: the shown gold is resynced from the player model, which
	/// replaces the local deduction made in play. Auto mode then starts another round, while manual
	/// mode clears the run flag and hides the mask. Step 1 only pops a tip, and other steps do
	/// nothing.
	/// </summary>
	private void onEffectClose(int step){
		if(step == 0){
			userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
			if(Controller<God1Ctrl>.Self.isAuto){
				play();
			}else{
				Controller<God1Ctrl>.Self.isRuning = false;
				mask.SetActive(false);
			}
		}else if(step == 1){
			Singleton<UIManager>.Self.popTip("召唤没有免费奖励，这里却出现了免费") ;
		}
	}
	
	private void onSpecialResultClose(){
		showRewardEffect(true);
	}

	private void onSpecialViewClose(){
		showRewardEffect(false);
	}

	/// <summary>
	/// When the player cannot cover the bet, auto is switched off and the idle state restored, so
	/// an auto chain stops here.
	/// </summary>
	public void play(){
		currentCost = AppSettings.GameConfigCallBetSettings.Get(Controller<God1Ctrl>.Self.GodLineLv).gold_bet;
		if(Model<PlayerModel>.Self.isCoinEnough(currentCost,0, true)){
			clearAllTimer();
			clearAllLight();
			Controller<God1Ctrl>.Self.isRuning = true;
			mask.SetActive(true);
			// The displayed gold drops at once; the real balance is written back in onEffectClose.
			userGold.Number -= currentCost;
			Model<UserGodFirstRewardResultModel>.Self.startGodReward(Controller<God1Ctrl>.Self.GodLineLv, ()=>{
				showGameResult();
			});
		}else{
			Controller<God1Ctrl>.Self.isAuto = false;
			Controller<God1Ctrl>.Self.isRuning = false;
			mask.SetActive(false);
			refreshBtn(Controller<God1Ctrl>.Self.isAuto);
		}
	}

	/// <summary>
	/// Card i gets id view[i] by position, so view must hold at least itemList.Count entries.
	/// Non-empty gods_index triggers flyLight, and a positive all_reward_view_gold adds a
	/// special-call step.
	/// </summary>
	private void showGameResult(){
		setViewDefault();
		float turnTime = 0;
		// Skip mode flips every card at once and waits one flip time. Otherwise card i starts at
		// i*0.1 s, so with 5 cards they start at 0 to 0.4 s and turnTime is 0.5 s.
		if(Controller<God1Ctrl>.Self.IsSkipAnim > 0){
			for(var i = 0;i < itemList.Count; i++){
				itemList[i].turnCard(Model<UserGodFirstRewardResultModel>.Self.Vo.view[i]);
			}
			turnTime = turnCardTime;
		}else{
			for(var i = 0;i < itemList.Count; i++){
				int index = i;
				float delayTime = turnCardDelayTime * index;
				int timer = Timer.create(()=>{
					itemList[index].turnCard(Model<UserGodFirstRewardResultModel>.Self.Vo.view[index]);
				}, delayTime, false, false);
				timerList.Add(timer);
			}
			turnTime = itemList.Count * turnCardDelayTime;
		}

		// Lights fly once turnTime is reached. The special step waits turnTime + flyLightTime +
		// 0.5, which is 2.0 s in the five-card example.
		if(Model<UserGodFirstRewardResultModel>.Self.Vo.gods_index.Count > 0){
			int timer = Timer.create(()=>{
                    flyLight();
            }, turnTime);
			timerList.Add(timer);

			if (Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold > 0){
				// Auto mode skips the pick view: it requests the next reward itself and shows that
				// card result after the same delay.
				if(Controller<God1Ctrl>.Self.isAuto){
					Model<UserGodNextRewardModel>.Self.sendToGetNextReward(()=>{
						int reward_item = Model<UserGodNextRewardModel>.Self.Vo.reward_item;
						int timer1 = Timer.create(()=>{
							Singleton<GameResManager>.Self.showGodCardResult(reward_item,_specialSortLayer, this.transform);
						}, (turnTime+flyLightTime + 0.5f));
						timerList.Add(timer1);
					});
				}else{
					// Manual mode reuses the pick view if it exists; otherwise it loads the prefab
					// and gives it the special sort layer.
					int timer2 = Timer.create(()=>{
						if(specialCallView){
							specialCallView.setGoldNum(Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold);
							specialCallView.gameObject.SetActive(true);
                            todayWinNum.text = Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold.ToString();
						}else{
							Singleton<ResManager>.Self.loadPrefab("Prefab/Items/godSpecialCall", (go)=>{
								go.setParent(this.transform, true);
								go.transform.localPosition = Vector3.zero;
								go.transform.localScale = Vector3.one;
								specialCallView = go.Get<GodSpecialCallView>();
								specialCallView.setLayer(_specialSortLayer);
								specialCallView.setGoldNum(Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold);
								specialCallView.gameObject.SetActive(true);
							});
						}
					}, (turnTime+flyLightTime + 0.5f));
					timerList.Add(timer2);
				}
			}else{
				int timer3 = Timer.create(()=>{
					showRewardEffect(false);
				}, (turnTime+flyLightTime));
				timerList.Add(timer3);
			}
		}else{
			int timer = Timer.create(()=>{
				showRewardEffect(false);
			}, turnTime);
			timerList.Add(timer);
		}
	}

	/// <summary>
	/// Target slot index is the card's id minus one, so id 1 lights TargetItemList[0]. Each slot
	/// lights up after flyLightTime, when its light lands.
	/// </summary>
	private void flyLight(){
		foreach(int i in Model<UserGodFirstRewardResultModel>.Self.Vo.gods_index){
			int targetIndex = itemList[i].Id - 1;
			itemList[i].showLight(_itemSortLayer);
			creatFlyEffect(itemList[i], TargetItemList[targetIndex]);
			int timer = Timer.create(()=>{
				TargetItemList[targetIndex].showLight(_itemSortLayer);
			}, flyLightTime);
			timerList.Add(timer);
		}
	}

	private void creatFlyEffect(GodItemView startItem, GodTargetItemView targetItem){
		Singleton<GameResManager>.Self.loadGodFlyLight((go)=>{
			// The light stays hidden until flyLight has built its path.
			go.SetActive(false);
			go.name = "light";
			go.transform.parent = itemFr;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = startItem.transform.localPosition;

			Renderer[] rs = go.GetChildren<Renderer>();
			if(rs.Length>0){
				foreach (var item in rs)
				{
					item.sortingOrder = _itemSortLayer;
				}
			}
			flyLight(go, startItem, targetItem);
			lightDestroyList.Add(go);
		});
	}

	/// <summary>
	/// The middle path point sits 40 left of the target. It is 70 above the target when the start
	/// card is higher, otherwise 50 below, so the light arcs in.
	/// </summary>
	private void flyLight(GameObject light, GodItemView startItem, GodTargetItemView targetItem){
		Vector3[] path = new Vector3[3];
		Vector3 startPos = startItem.transform.localPosition;
		Vector3 endPos = targetItem.transform.localPosition;
		float p1x = startItem.transform.localPosition.y > targetItem.transform.localPosition.y ? 70 : -50;
		Vector3 p1 = new Vector3(endPos.x - 40, endPos.y + p1x, 0);
		path[0] = startPos;
		path[1] = p1;
		path[2] = endPos;
		light.SetActive(true);
		// iTween calls effectFlyFinish by name on this object, so renaming that method breaks the
		// call. The win rate refreshes once per light.
		iTween.MoveTo(light.gameObject, iTween.Hash("path",path, "movetopath",false, "islocal",true, "easetype",iTween.EaseType.linear, "time",flyLightTime, "delay",0, "position",endPos, "oncompletetarget",this.gameObject,"oncomplete","effectFlyFinish"));
    }

	private void effectFlyFinish(){
		setWinRate();
	}

    //奖励获得窗口
	private void showRewardEffect(bool isSpecialCall){
		// With a special call, the gold and double flag come from the next-reward model. The rate
		// still divides by the first result's spend_gold.
		long gold = 0;
		long betGold = Model<UserGodFirstRewardResultModel>.Self.Vo.spend_gold;
		bool isDouble = false;
		if(isSpecialCall){
			gold = Model<UserGodNextRewardModel>.Self.Vo.all_reward_view_gold;
			isDouble = Model<UserGodNextRewardModel>.Self.Vo.bet_rate > 0;
		}else{
			gold = Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold;
		}
        
        todayWinNum.text = Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold.ToString();
        bool isWin = gold > 0;
        bool isFree = false;
		int bigWinType = 0;
		float _rate = gold / betGold;
        Singleton<GameResManager>.Self.showRewardEffect(base.transform, _effectSortLayer, isWin, isFree, isDouble, gold, bigWinType, _rate, Controller<God1Ctrl>.Self.isAuto);
	}

	public void hideSpecialCall(){
		if(specialCallView){
			specialCallView.gameObject.SetActive(false);
		}
	}

	public void refreshLineLv(int lv){
		lineLv.text = lv.ToString();
	}

	public void refreshBtn(bool isAuto){
		startBtn.SetActive(!isAuto);
		autoBtn.SetActive(isAuto);
		autoBtn.transform.localScale = Vector3.one;
		startBtn.transform.localScale = Vector3.one;
	}

	public void skipAnimFun(){
		if(skipMark.activeSelf){
			skipMark.SetActive(false);
			Controller<God1Ctrl>.Self.saveSkipMark2Local(0);
		}else{
			skipMark.SetActive(true);
			Controller<God1Ctrl>.Self.saveSkipMark2Local(1);
		}
	}

	private void updateUserGold(){
		userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
	}

	private void clearAllTimer(){
		for(var i = 0; i < timerList.Count; i++){
			Timer.cancle(timerList[i]);
		}
	}
	
	private void clearAllLight(){
		for(var i = 0; i < lightDestroyList.Count; i++){
			Destroy(lightDestroyList[i]);
		}
		lightDestroyList.Clear();
	}

	private void setViewDefault(){
		for(var i = 0; i < itemList.Count; i++){
			itemList[i].setDefaultImg();
		}
		for(var i = 0; i < TargetItemList.Count; i++){
			TargetItemList[i].setDefault();
		}
	}


	private void updateRewardRecord(){
		rewardRecord.updateRewardList();
	}

	protected override void OnDestroy(){
		base.OnDestroy();
		Core.EventManager.removeAction("GAME_PAYFINISH", updateUserGold);
		Core.EventManager.removeAction("UPDATE_GOLD_LIMIT_RANK_DATA", updateRewardRecord);
	}
}
