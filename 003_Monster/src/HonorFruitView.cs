/*
 * Runs a five-column, three-row fruit slot screen: a long-press event starts a spin, which is
 * priced from the bet level times the line count and sent through UserHonorFruitRewardModel. The
 * fifteen returned cells are pushed into the FruitListCol columns. FixedUpdate spins the columns
 * and then stops them one at a time. Once all five report FRUIT_CARD_TURN_FINISH, the winning
 * lines are shown, trunCardFinish picks a reward panel and, in auto mode, schedules the next spin.
 * The flags isStartRun, isAllowStart and isAuto decide which inputs count at each stage, and
 * Core.EventManager handlers registered in initEvent bring the reward-animation callbacks back
 * into the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using System;
using DG.Tweening;
using Monster;
using FrameWork;
using Core = FrameWork.Core;
using LuaInterface;
using System.Collections;


public class HonorFruitView : View {
	public Text goldNum;
	public Image goldRankImg1;
	public Image goldRankImg2;
	public Image goldRankImg3;
	public Image processImg;
	public Text UserVipText;
	public Text UserNameText;
	public NumberChangeer UserCoinValueText;
	public Text userRewardGoldNum;
	public Image userIcon;
	public Image userIconFrame;
	public GameObject unLockTip;
	public Text autoBtnFreeCountText;
	public Text freeBtnFreeCountText;
	public Text goldLevel;
	public Text lineLevel;
	/// <summary>
	/// Index into GameConfigHonourFriutBetSettings; the bet per line is that entry's gold_bet.
	/// </summary>
	int currentGoldLevel;
	/// <summary>
	/// Number of paid lines, kept in 1..9 by the increment and decrement handlers; zero means not
	/// yet loaded.
	/// </summary>
	int currentLineLevel;
	bool isAuto = false;
	public GameObject freeBtn;
	public GameObject autoBtn;
	public GameObject normalBtn;
	public GameObject autoFreeBtn;
	public FruitListCol FruitCol1;
	public FruitListCol FruitCol2;
	public FruitListCol FruitCol3;
	public FruitListCol FruitCol4;
	public FruitListCol FruitCol5;
	public GameObject flyGoldGob;

	protected bool isFinishEFFECT_ANI_VIEW;

	//显示结果的特效面板
	public GameObject ResultItemEffect;
	public GameEffectComponent rv1;
	public GameEffectComponent rv2;
	public GameEffectComponent rv3;
	public GameEffectComponent rv4;
	public GameEffectComponent rv5;
	/// <summary>
	/// Reward panel chosen by showLineRewardViewText or showFreeRewardView; trunCardFinish reads
	/// its flyGoldTime to time the next auto spin.
	/// </summary>
	GameEffectComponent currentRewardView;
	GameObject FruitItems;
	List<FruitListCol> fruitColList = new List<FruitListCol>();
	/// <summary>
	/// Seconds the columns spin freely before checkStop begins stopping them; resetToStart restores
	/// it to 0.8.
	/// </summary>
	float runSecond = 0.8f;
	bool isStartRun = false;
	bool isRuning = false;
	bool isFInish = false;
	/// <summary>
	/// Counts FRUIT_CARD_TURN_FINISH events; the fifth one ends the spin.
	/// </summary>
	int finishRowCount = 0;
	//开始运行后的帧数
	long setpIndex = 0;
	/// <summary>
	/// Fixed steps counted since runSecond ran out; column i starts stopping once this reaches 25 ×
	/// i.
	/// </summary>
	long stopSetpIndex = 0;
	public GameObject LinePrefab;
	public GameObject maskPrefab;
	//调节线条Canvas的layer
	public Canvas LineCanvas;
	/// <summary>
	/// Sorting order handed out by UIManager; result cards use it and the line canvas sits two
	/// above it.
	/// </summary>
	int canvasLayer;
	//图标显示
	List<int> itemIdList;
	//结果显示用的奖励对象
	List<GameObject> rewardResultCardList;
	//线条消失时间
	float lineShowEffectTime = 0;
	/// <summary>
	/// Set together with lineShowEffectTime when all columns have stopped, so FixedUpdate runs
	/// trunCardFinish exactly once per spin.
	/// </summary>
	bool isSHowLineEffectOnce = false;
	/// <summary>
	/// Starting position of the flying-gold object, captured in initEvent.
	/// </summary>
	Vector3 orgFlyGoldPos;
	//开始运行后相应的以前的金额
	long beforeRewardGoldNum = 0;

	/// <summary>
	/// False from the moment a spin is requested until setFinish, delayAutoStart or a no-reward
	/// result in trunCardFinish allows the next one.
	/// </summary>
	bool isAllowStart = true;

	/// <summary>
	/// When true and no spin is running, FixedUpdate cycles through the winning lines one at a
	/// time.
	/// </summary>
	bool isForeachShowLightItem = false;

	/// <summary>
	/// Countdown until the next winning line is highlighted; starting at zero makes the first one
	/// show at once.
	/// </summary>
	float onceLightLastEffectTime=0;

	/// <summary>
	/// Counts highlight cycles; taken modulo the reward count, so it wraps through the rewards in
	/// order.
	/// </summary>
	int lightIndex = 0;

	//显示线条的时间
	float showLineProptTime = 0;

	public int a = 123;

	public HonorFruitView()
	{
	}

	/// <summary>
	/// The line canvas order is set before base.Awake so it is in place before anything is drawn;
	/// the view is registered with NewFruitCtrl before data and events are set up, and initView
	/// runs last because it needs the columns built by initComponent.
	/// </summary>
	protected override void Awake() {
		canvasLayer=Monster.UIManager.Self.increaseOrder(false);

		LineCanvas.sortingOrder = canvasLayer + 2;

		itemIdList = new List<int>();
		//线条显示时间
		showLineProptTime = 0;
		lineShowEffectTime = 0;
		isSHowLineEffectOnce = false;
		isForeachShowLightItem = false;
		onceLightLastEffectTime=0;
		lightIndex = 0;
		beforeRewardGoldNum = 0;
		isFinishEFFECT_ANI_VIEW = true;
		maskPrefab.SetActive (false);
		base.Awake();
		Controller<NewFruitCtrl>.Self.addView(this);
		initData();
		initComponent();
		initEvent();
		initView();
	}

	void initData()
	{
		// Shows the previous win amount right away, before any spin result arrives.
		udpateUserRewardGoldNumText(Model<UserHonorFruitModel>.Self.Vo.before_win_gold);
	}

	/// <summary>
	/// Rebuilds the spend-progress bar and the three tier icons from spent gold compared with the
	/// costs of three reward config entries; each tier that has been reached gets its click handler
	/// and its "effect" child turned on.
	/// </summary>
	void updataGoldRank()
	{
		float redGold = Model<UserHonorFruitDataRedModel>.Self.Vo.spend_gold;
		var gold1 = Model<ConfigHonorFruitRewardModel>.Self.getDataById(100801);
		var gold2 = Model<ConfigHonorFruitRewardModel>.Self.getDataById(100802);
		var gold3 = Model<ConfigHonorFruitRewardModel>.Self.getDataById(100803);
		var processWidth = 0.0F;//当前活动的进度条width
		// The width is piecewise: 0–40 below tier 1, 40–130 up to tier 2, 130–230 up to tier 3,
		// 230 and more beyond it.
		if(redGold >= gold3.gold_cost)
		{
			goldRankImg1.Get<ClickEvent>().enabled = true;
			goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
			goldRankImg2.Get<ClickEvent>().enabled = true;
			goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
			goldRankImg3.Get<ClickEvent>().enabled = true;
			goldRankImg3.transform.Find("effect").gameObject.SetActive(true);
			// Past the last tier the bar keeps growing slowly, by 40 per 10,000,000,000 spent.
			processWidth = 230 + redGold / 10000000000 * 40;
		}
		else if(redGold < gold3.gold_cost && redGold >= gold2.gold_cost)
		{
			goldRankImg1.Get<ClickEvent>().enabled = true;
			goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
			goldRankImg2.Get<ClickEvent>().enabled = true;
			goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
			goldRankImg3.Get<ClickEvent>().enabled = false;
			goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
			// For example, with redGold 500 and a tier-3 cost of 1000, the width is 130 + 0.5 ×
			// 100 = 180.
			processWidth = 130 + redGold / gold3.gold_cost * 100;
		}
		else if(redGold < gold2.gold_cost && redGold >= gold1.gold_cost)
		{
			goldRankImg1.Get<ClickEvent>().enabled = true;
			goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
			goldRankImg2.Get<ClickEvent>().enabled = false;
			goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
			goldRankImg3.Get<ClickEvent>().enabled = false;
			goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
			// For example, with redGold 500 and a tier-2 cost of 1000, the width is 40 + 0.5 × 90
			// = 85.
			processWidth = 40 + redGold / gold2.gold_cost * 90;
		}
		else
		{
			goldRankImg1.Get<ClickEvent>().enabled = false;
			goldRankImg1.transform.Find("effect").gameObject.SetActive(false);
			goldRankImg2.Get<ClickEvent>().enabled = false;
			goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
			goldRankImg3.Get<ClickEvent>().enabled = false;
			goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
			// Below tier 1 the bar fills from 0 to 40 in proportion to the tier-1 cost.
			processWidth = redGold / gold1.gold_cost * 40;
		}
		// Only the width changes; the height stays fixed at 14.
		processImg.Get<RectTransform>().sizeDelta = new Vector2(processWidth, 14);
		goldNum.text = Functions.convertLongNum2ShortStr((long)redGold, 6);
	}

	void udpateUserRewardGoldNumText(long rewardGold)
	{
		userRewardGoldNum.gameObject.SetActive(true);
		userRewardGoldNum.text=rewardGold + string.Empty;
	}


	void startToAuto()
	{
		// isAuto must be set before doStart so that line preview is skipped and a shortage of
		// coins can cancel auto mode.
		isAuto = true;
		updateBtnStatus ();
		doStart ();
	}

	void cancleAuto()
	{
		isAuto = false;
		updateBtnStatus ();
	}

	void initComponent()
	{
		// FruitItems holds the template cards that createFruitItem copies by name.
		FruitItems=transform.Find("Bg/bg/FruitItems").gameObject;
		fruitColList.Add(FruitCol1);
		fruitColList.Add(FruitCol2);
		fruitColList.Add(FruitCol3);
		fruitColList.Add(FruitCol4);
		fruitColList.Add(FruitCol5);
		// Each column learns its own index, 0 to 4, matching its position in fruitColList.
		FruitCol1.indexCol=0;
		FruitCol2.indexCol=1;
		FruitCol3.indexCol=2;
		FruitCol4.indexCol=3;
		FruitCol5.indexCol=4;
	}

	/// <summary>
	/// Marks the current result cards with HideDelete; no column deletion is called here.
	/// </summary>
	void preRemoveRewardViewToCardList()
	{
		foreach (GameObject fruitItem in rewardResultCardList) {
			FruitItem comFruitItem = fruitItem.GetComponent<FruitItem> ();
			comFruitItem.HideDelete = true;
		}
	}

	/// <summary>
	/// Turns the fifteen-cell result into cards: the view is row-major, so cell r × 5 + c belongs
	/// to row r and column c, and each card gets ViewOrderId = index + 1, the id that line rules
	/// and getFruit use.
	/// </summary>
	void rewardViewToCardList(List<int> resultView)
	{
		List<int> rewardResultView = resultView;
		// Existing cards in every column are flagged for deletion before the new ones are pushed
		// in.
		fruitColList [0].setDeleteFlag ();
		fruitColList [1].setDeleteFlag ();
		fruitColList [2].setDeleteFlag ();
		fruitColList [3].setDeleteFlag ();
		fruitColList [4].setDeleteFlag ();
		rewardResultCardList = new List<GameObject>();
		// This indexing needs exactly fifteen entries in resultView; any fewer and the fixed
		// pushes below go out of range.
		for (int i = 0; i <= rewardResultView.Count - 1; i++) {
			GameObject itemCard=createFruitItem (rewardResultView[i]);
			var comFruitItem = itemCard.GetComponent<FruitItem> ();
			comFruitItem.IsResultItem = true;
			comFruitItem.ViewOrderId = i + 1;
			comFruitItem.setLayer (canvasLayer);
			rewardResultCardList.Add (itemCard);
		}
		//修正后的循序是多维护组合成一个显示
		fruitColList [0].pushItem (rewardResultCardList [10].GetComponent<FruitItem>(), true);
		// Column c receives cells 10+c, 5+c and c in that order, so column 2 gets view[12],
		// view[7], view[2]; even columns pass true and odd columns false to pushItem.
		fruitColList [0].pushItem (rewardResultCardList [5].GetComponent<FruitItem>(), true);
		fruitColList [0].pushItem (rewardResultCardList [0].GetComponent<FruitItem>(), true);
		fruitColList [1].pushItem (rewardResultCardList [11].GetComponent<FruitItem>(), false);
		fruitColList [1].pushItem (rewardResultCardList [6].GetComponent<FruitItem>(), false);
		fruitColList [1].pushItem (rewardResultCardList [1].GetComponent<FruitItem>(), false);
		fruitColList [2].pushItem (rewardResultCardList [12].GetComponent<FruitItem>(), true);
		fruitColList [2].pushItem (rewardResultCardList [7].GetComponent<FruitItem>(), true);
		fruitColList [2].pushItem (rewardResultCardList [2].GetComponent<FruitItem>(), true);
		fruitColList [3].pushItem (rewardResultCardList [13].GetComponent<FruitItem>(), false);
		fruitColList [3].pushItem (rewardResultCardList [8].GetComponent<FruitItem>(), false);
		fruitColList [3].pushItem (rewardResultCardList [3].GetComponent<FruitItem>(), false);
		fruitColList [4].pushItem (rewardResultCardList [14].GetComponent<FruitItem>(), true);
		fruitColList [4].pushItem (rewardResultCardList [9].GetComponent<FruitItem>(), true);
		fruitColList [4].pushItem (rewardResultCardList [4].GetComponent<FruitItem>(), true);
	}

	/// <summary>
	/// Lights every winning line's cards at once, whereas foreachShowLightItem lights one line at a
	/// time.
	/// </summary>
	void showRuleItemLight()
	{
		foreach(var reward in  Model<UserHonorFruitRewardModel>.Self.Vo.rewardList){
			int itemCount = reward.line_count;
			AppSettings.GameConfigHonourFriutLineSetting gameConfig = AppSettings.GameConfigHonourFriutLineSettings.Get(reward.line_rule_id);
			var showOrders = gameConfig.line_rule.Split(',');
			foreach(var orderId in showOrders){
				// Only the first line_count ids of a rule are lit; a rule with five ids and
				// line_count 3 lights just the first three cards.
				if (itemCount-- > 0) {
					var fruitItem = getFruit (int.Parse(orderId));
					fruitItem.showItemLightEffect ();
				} else {
					break;
				}
			}
		}
	}

	/// <summary>
	/// Linear search of the current result cards by ViewOrderId (1..15); returns null when none
	/// matches, including an id outside that range.
	/// </summary>
	FruitItem getFruit(int orderId)
	{
		foreach (GameObject item in rewardResultCardList) {
			var compontItem = item.GetComponent<FruitItem> ();
			if (compontItem.ViewOrderId == orderId) {
				return compontItem;
			}
		}
		return null;
	}


	/// <summary>
	/// Clears the run flags and counters, then removes the old cards and refills every column with
	/// fresh ones, so the next spin starts from a full set of columns.
	/// </summary>
	void resetToStart()
	{
		isSHowLineEffectOnce = false;
		isRuning = false;
		isStartRun = false;
		// In auto mode the mask stays up between spins.
		if (!isAuto) {
			maskPrefab.SetActive (false);
		}
		isFInish = false;
		finishRowCount = 0;
		setpIndex = 0L;
		stopSetpIndex = 0L;
		runSecond = 0.8f;
		flushFruitColList();
		reflushFruitItem();
		foreach (FruitListCol fruitCol in fruitColList) {
			fruitCol.resetData();
		}
	}

	void flushFruitColList()
	{
		foreach (FruitListCol fruitCol in fruitColList) {
			fruitCol.deleteOldCard ();
		}
	}

	void USER_COIN_C2S_AskSave()
	{
		updateFruitUserInfo();
	}

	/// <summary>
	/// Each column sends this once it stops; on the fifth, the winning lines are drawn and
	/// FixedUpdate is given 1.5 s before trunCardFinish.
	/// </summary>
	void FRUIT_CARD_TURN_FINISH(object obj)
	{
		finishRowCount++;
		if (finishRowCount >= 5) {
			showRewardResultLine ();
			isSHowLineEffectOnce = true;
			lineShowEffectTime = 1.5f;
		}
	}
		
	void FRUIT_CANCLE_AUTO(object obj)
	{
		cancleAuto ();
	}

	/// <summary>
	/// Returns isStartRun, which is set in the sendStartReward callback and cleared by
	/// resetToStart.
	/// </summary>
	bool checkRuning()
	{
		return isStartRun;
	}

	/// <summary>
	/// Ignored while reels spin; otherwise stops the light cycle, clears lines and steps the line
	/// count upward, wrapping from 9 back to 1.
	/// </summary>
	void FRUIT_INCRET_LINE_LEVEL(object obj)
	{
		if (checkRuning ()) {
			return;
		}
		isForeachShowLightItem = false;
		clearRewardView ();
		if (currentLineLevel + 1 <= 9) {
			currentLineLevel++;
			updateLineTextView (true);
		} else {
			currentLineLevel = 1;
			updateLineTextView (true);
		}
		GameAudio.playJoyConditionAudio (currentLineLevel);
	}

	/// <summary>
	/// Same as the increment, but downward, wrapping from 1 to 9.
	/// </summary>
	void FRUIT_DISCRET_LINE_LEVEL(object obj)
	{
		if (checkRuning ()) {
			return;
		}
		isForeachShowLightItem = false;
		clearRewardView ();
		if (currentLineLevel - 1 >= 1) {
			currentLineLevel--;
			updateLineTextView (true);
		} else {
			currentLineLevel = 9;
			updateLineTextView (true);
		}
		GameAudio.playJoyConditionAudio (currentLineLevel);
	}

	/// <summary>
	/// Moves to the next bet level only if it exists and is unlocked, either by curr_level or by
	/// all_spend_gold reaching its total_gold; otherwise it wraps to level 1, so at level 3 with
	/// level 4 locked the next press goes to 1.
	/// </summary>
	void FRUIT_INCRET_GOLD_LEVEL(object obj)
	{
		if (checkRuning ()) {
			return;
		}
		// When free spins remain, updateLineTextView replaces this choice with the free-spin level
		// and line count.
		AppSettings.GameConfigHonourFriutBetSetting gameConfig = AppSettings.GameConfigHonourFriutBetSettings.Get (currentGoldLevel+1);
		if (gameConfig != null) {
			if (Model<UserHonorFruitDataRedModel>.Self.Vo.curr_level >= (currentGoldLevel + 1) || Model<UserHonorFruitDataRedModel>.Self.Vo.all_spend_gold >= gameConfig.total_gold) {
				currentGoldLevel = currentGoldLevel + 1;
				updateLineTextView (true);
				GameAudio.playJoyConditionAudio (currentGoldLevel);
				return;
			}
		}
		currentGoldLevel = 1;
		updateLineTextView (true);
		GameAudio.playJoyConditionAudio (currentGoldLevel);
	}

	/// <summary>
	/// Steps the bet level down; when no level exists below, it jumps to the highest unlocked
	/// level, curr_level.
	/// </summary>
	void FRUIT_DISCRET_GOLD_LEVEL(object obj)
	{
		if (checkRuning ()) {
			return;
		}
		AppSettings.GameConfigHonourFriutBetSetting gameConfig = AppSettings.GameConfigHonourFriutBetSettings.Get (currentGoldLevel-1);
		if (gameConfig != null) {
			currentGoldLevel = currentGoldLevel - 1;
			updateLineTextView (true);
		} else {
			int maxDefautlGoldLevel = Model<UserHonorFruitDataRedModel>.Self.Vo.curr_level;
			currentGoldLevel = maxDefautlGoldLevel;
			updateLineTextView (true);
		}
		GameAudio.playJoyConditionAudio (currentGoldLevel);
	}

	void FRUIT_CLOSE_REWARD_VIEW_MODAL(object obj)
	{
		showFreeRewardView ();
	}

	void FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL(object obj)
	{
	}

	void GAME_PAYFINISH(){
		updateFruitUserInfo();
	}

	/// <summary>
	/// The removals mirror the Core.EventManager registrations in initEvent one for one, so no
	/// handler outlives the view.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();

		Core.EventManager.removeAction ("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);

		Core.EventManager.removeAction ("GAME_PAYFINISH", GAME_PAYFINISH);
		Core.EventManager.removeAction (E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);
		Core.EventManager.removeAction ("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);
		Core.EventManager.removeAction (E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);
		Core.EventManager.removeAction (E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);
		Core.EventManager.removeAction (E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);
		Core.EventManager.removeAction (E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);
		Core.EventManager.removeAction (E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);
		Core.EventManager.removeAction (E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);
		Core.EventManager.removeAction (E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);
		Core.EventManager.removeAction (E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);
		Core.EventManager.removeAction ("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
		Core.EventManager.removeAction ("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);
		Core.EventManager.removeAction ("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
		Core.EventManager.removeAction ("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);
	}

	void HIDDEN_REWARD_EFFECT(){
	}

	/// <summary>
	/// startGame and updataGoldRank go through the view's onEvent; every other handler goes through
	/// Core.EventManager and is removed in OnDestroy.
	/// </summary>
	void initEvent()
	{
		onEvent (GameEvent.TOUCH_LONG_PRESS, startGame);
		onEvent (E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS, updataGoldRank);

		Core.EventManager.addAction ("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
		Core.EventManager.addAction (E_Cmd.FRUIT_CLOSE, FRUIT_CLOSE);
		Core.EventManager.addAction ("USER_COIN_C2S_AskSave", USER_COIN_C2S_AskSave);
		Core.EventManager.addAction (E_Cmd.FRUIT_CARD_TURN_FINISH, FRUIT_CARD_TURN_FINISH);
		Core.EventManager.addAction (E_Cmd.FRUIT_CANCLE_AUTO, FRUIT_CANCLE_AUTO);
		Core.EventManager.addAction (E_Cmd.FRUIT_INCRET_LINE_LEVEL, FRUIT_INCRET_LINE_LEVEL);
		Core.EventManager.addAction (E_Cmd.FRUIT_DISCRET_LINE_LEVEL, FRUIT_DISCRET_LINE_LEVEL);
		Core.EventManager.addAction (E_Cmd.FRUIT_INCRET_GOLD_LEVEL, FRUIT_INCRET_GOLD_LEVEL);
		Core.EventManager.addAction (E_Cmd.FRUIT_DISCRET_GOLD_LEVEL, FRUIT_DISCRET_GOLD_LEVEL);
		Core.EventManager.addAction (E_Cmd.FRUIT_CLOSE_REWARD_VIEW_MODAL, FRUIT_CLOSE_REWARD_VIEW_MODAL);
		Core.EventManager.addAction (E_Cmd.FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL, FRUIT_CLOSE_REWARD_FREE_VIEW_MODAL);
		Core.EventManager.addAction ("FRUIT_SHOW_GOLD_FLY_ANI", FRUIT_SHOW_GOLD_FLY_ANI);
		Core.EventManager.addAction ("OPEN_FRUIT_BET_VIEW", OPEN_FRUIT_BET_VIEW);
		Core.EventManager.addAction ("FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh", FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh);
		Core.EventManager.addAction ("FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh", FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh);
		Core.EventManager.addAction("GAME_PAYFINISH",GAME_PAYFINISH);

		orgFlyGoldPos = flyGoldGob.transform.position;
	}

	void FRUIT_SHOW_FREE_REWARD_EFFECT_VIEW_FINISh()
	{
		// Runs after the free-spin reward panel ends: with no gold reward it unlocks the next spin
		// right away, otherwise it starts the line highlight and the gold fly step.
		if (!Model<UserHonorFruitRewardModel> .Self.isExistsReward ()) {
			//没有奖励显示完成相应处理
			setFinish();
		}else{
			//先闪烁相应的奖励线条
			isForeachShowLightItem = true;
			FrameWork.Core.EventManager.dispatchEvent ("FRUIT_SHOW_GOLD_FLY_ANI");
		}
	}

	/// <summary>
	/// Runs after the gold reward panel ends; it clears isFinishEFFECT_ANI_VIEW's block on doStart,
	/// then shows the free-spin panel, starts the gold fly step, or finishes directly.
	/// </summary>
	void FRUIT_SHOW_REWARD_EFFECT_ANI_VIEW_FINISh()
	{
		isFinishEFFECT_ANI_VIEW = true;
		//只有一条奖励金币并且是free时，会显示奖励free的界面

		if (Model<UserHonorFruitRewardModel> .Self.Vo.isRewardFree ()) {
			// This branch does not call setFinish here, so isAllowStart stays as it is.
			showFreeRewardView ();
		}  else if (Model<UserHonorFruitRewardModel> .Self.isExistsReward ()) {
			//闪烁显示奖励线条
			isForeachShowLightItem = true;
			//让飞金币的gob飞出
			FrameWork.Core.EventManager.dispatchEvent ("FRUIT_SHOW_GOLD_FLY_ANI");
		} else {
			//没有奖励显示完成相应处理
			setFinish();
		}
	}

	void OPEN_FRUIT_BET_VIEW()
	{
		UIManager.Self.openModule ("FruitRewardInfo");
	}
	/// <summary>
	/// Turns on line cycling, clears the lines drawn at stop time, then finishes straight away
	/// through goldFlyFinish.
	/// </summary>
	void FRUIT_SHOW_GOLD_FLY_ANI()
	{
		isForeachShowLightItem = true;
		clearRewardView ();
		goldFlyFinish ();
	}


	/// <summary>
	/// Refreshes the coin display from the player model and allows the next spin; this is the
	/// normal end of a spin that paid gold.
	/// </summary>
	void setFinish()
	{
		updateFruitUserInfo();
		isAllowStart = true;
	}

	void goldFlyFinish()
	{
		flyGoldGob.SetActive(false);
		setFinish();

	}
	void hideAllLightItemEffect()
	{
		foreach (GameObject fruitItem in rewardResultCardList) {
			FruitItem comFruitItem = fruitItem.GetComponent<FruitItem> ();
			comFruitItem.hideLight ();
		}
	}
		
	/// <summary>
	/// Runs from FixedUpdate; every 1.5 s it hides all lines and lights, then shows one reward line
	/// and lights its first line_count cards, moving to the next reward each time.
	/// </summary>
	void foreachShowLightItem()
	{
		if (Model<UserHonorFruitRewardModel>.Self.Vo.rewardList.Count <= 0) {
			return;
		}
		onceLightLastEffectTime = onceLightLastEffectTime - Time.deltaTime;
		if (onceLightLastEffectTime <= 0) {
			onceLightLastEffectTime = 1.5f;
			hideAllFruitProptLine();
			hideAllLightItemEffect ();
			// With two rewards, lightIndex 0, 1, 2, 3 shows rewards 0, 1, 0, 1.
			var reward = Model<UserHonorFruitRewardModel> .Self.Vo. rewardList [lightIndex % Model<UserHonorFruitRewardModel> .Self.Vo. rewardList.Count];
			int showItem = reward.line_count;
			AppSettings.GameConfigHonourFriutLineSetting gameConfig = AppSettings.GameConfigHonourFriutLineSettings.Get (reward.line_rule_id);
			var showOrders = gameConfig.line_rule.Split (',');
			showOnlyFruitProptLine(reward.line_rule_id,true);
			foreach (var orderId in showOrders) {
				if (showItem-- > 0) {
					var fruitItem = getFruit (int.Parse (orderId));
					fruitItem.showItemLightEffect ();
				} else {
					break;
				}
			}
			lightIndex++;
		}
	}

	void showCurrentChooseLineItems(bool isDoStart)
	{
		showFruitProptLine (currentLineLevel,isDoStart);
	}

	/// <summary>
	/// Starts one spin: checks the flags and coins, clears the last result, locks input, shows the
	/// expected coins and sends the request; the reels move only after the callback sets
	/// isStartRun.
	/// </summary>
	void doStart()
	{
		// Returns only when both isAllowStart and isFinishEFFECT_ANI_VIEW are false; the later
		// isAllowStart check returns only after the lines and card animations have been cleared.
		if (!isAllowStart && !isFinishEFFECT_ANI_VIEW) {
			return;
		}
		if (isRuning) {
			return;
		}
		//注意，如果有免费旋转次数，是下注的含义不存在的
		var spendGold = AppSettings.GameConfigHonourFriutBetSettings.Get (currentGoldLevel).gold_bet * currentLineLevel;
		// A spin goes ahead if a free spin remains or coins are enough; otherwise auto mode is
		// dropped and the mask removed.
		if (Model<UserHonorFruitModel>.Self.Vo.free_count <= 0 && !Model<PlayerModel>.Self.isCoinEnough (spendGold, 0, true)) {
			if (isAuto) {
				isAuto = false;
				showNormalBtn ();//如果是自动最无法无法进行，需要取消自动
			}
			//钻不够不相应处理
			maskPrefab.SetActive(false);
			return;
	}

		clearRewardView ();
		clearItemSpine ();
		if (!isAllowStart) {
			return;
		}
		// From here until a finish handler runs, both gates are closed, so repeated presses do
		// nothing.
		isFinishEFFECT_ANI_VIEW = false;
		isRuning = true;
		unLockTip.SetActive (false);
		lightIndex = 0;
		isForeachShowLightItem = false;
		// The preview of the chosen lines stays visible for 0.5 s of spinning before FixedUpdate
		// clears it.
		showLineProptTime = 0.5f;
		if (!isAuto) {
			showCurrentChooseLineItems (true);
		}
		isAllowStart = false;

		//消耗一下显示刷新，防止服务器判断不同而显示不一样
		autoSubFreeViewCount ();
		// When paying with coins, the display shows the balance minus the cost before the reply
		// arrives; free spins leave the coin display alone.
		if (Model<UserHonorFruitModel>.Self.Vo.free_count <= 0) {
			updateFruitUserInfo (spendGold);
		}

		Model<UserHonorFruitRewardModel>.Self.sendStartReward (currentGoldLevel, currentLineLevel, () => {
			FrameWork.Singleton<AudioManager>.Self.playSound (E_SoundId.fruit_run);
			if (spendGold > 0 && Model<UserHonorFruitModel>.Self.Vo.free_count > 0) {
				//说明用的是免费卡使用，清理不扣钱操作
				spendGold = 0;
			}
			// The result cards are built before isStartRun is set, so the first FixedUpdate step
			// of the run already has them.
			rewardViewToCardList (Model<UserHonorFruitRewardModel> .Self.Vo.view);
			isStartRun = true;
			maskPrefab.SetActive (true);
		});
	}

	/// <summary>
	/// Closing is refused while the reels are spinning.
	/// </summary>
	void FRUIT_CLOSE(object obj)
	{
		if (isStartRun) {
			return;
		}
		sendEvent (E_Cmd.closeModule, new object[] {
			UIManager.Self.CurWin
		});
	}

	/// <summary>
	/// obj1 is the auto flag and obj2 the command; events carrying anything other than
	/// FRUIT_START_RUN are ignored.
	/// </summary>
	void startGame(object obj1, object obj2)
	{
		if (!(obj2 is E_Cmd)) {
			return;
		}
		var isAuto=(bool)obj1;
		var cmd=(E_Cmd)obj2;
		if(cmd!=E_Cmd.FRUIT_START_RUN){
			return;
		}
		if(isAuto){
			startToAuto();
			return;
		}
		doStart ();
	}

	/// <summary>
	/// Hides every line and effect, empties lineBody and turns off the lights on the current result
	/// cards; it is safe before the first spin, when rewardResultCardList is still null.
	/// </summary>
	void clearRewardView()
	{
		hideAllFruitProptLine();
		while (lineBody.Count > 0) {
			lineBody [0].SetActive (false);
			lineBody.RemoveAt (0);
		}
		lineBody.Clear ();
		if (rewardResultCardList != null) {
			foreach (GameObject fruitItem in rewardResultCardList) {
				FruitItem comFruitItem = fruitItem.GetComponent<FruitItem> ();
				comFruitItem.hideLight ();
			}
		}
	}

	/// <summary>
	/// Clears the animations on the current result cards, if there are any.
	/// </summary>
	void clearItemSpine()
	{
		if (rewardResultCardList != null) {
			foreach (GameObject fruitItem in rewardResultCardList) {
				FruitItem comFruitItem = fruitItem.GetComponent<FruitItem> ();
				comFruitItem.clearItemSpine ();
			}
		}
	}

	/// <summary>
	/// Copies the template child named "fruit_" + id; an id with no template throws because Find
	/// returns null.
	/// </summary>
	GameObject createFruitItem(int fruitId)
	{
		GameObject fruitItemPfb = FruitItems.transform.Find ("fruit_" + fruitId).gameObject;
		return GameObject.Instantiate(fruitItemPfb) as GameObject;
	}

	/// <summary>
	/// Refills the five columns up to one card per configured fruit id; when a previous result
	/// exists, the first three cards of each column repeat it, so the visible cells match the last
	/// spin.
	/// </summary>
	void reflushFruitItem()
	{
		itemIdList.Clear ();
		foreach (AppSettings.GameConfigHonourFriutPowerSetting setting in AppSettings.GameConfigHonourFriutPowerSettings.GetAll ()) {
			itemIdList.Add (setting.ID);
		}
		//随机重置顺序
		for (int i = 0; i < 5; i++) {
			itemIdList.Shuffle ();
			for (int j = 0; j < itemIdList.Count; j++) {
				// A column that already holds as many cards as there are ids gets nothing more.
				if (fruitColList [i].ItemList.Count >= itemIdList.Count) {
					break;
				}
				// The first three slots come from before_result_view, using the same row-major
				// layout as the result.
				if (fruitColList [i].ItemList.Count < 3 && Model<UserHonorFruitModel>.Self.Vo.before_result_view.Count > 0) {
					int orderId = 0;
					if (i % 2 == 0) {
						// Even columns read bottom row first: column 2 takes cells 12, 7, 2 for j
						// = 0, 1, 2.
						orderId = (2 - j) * 5 + i;
					} else {
						// Odd columns read top row first: column 1 takes cells 1, 6, 11.
						orderId = j * 5 + i;
					}
					//如果是前3个元素的话，使用前一次的结果填充，不然会回导致界面离奔溃
					var itemCard = createFruitItem (Model<UserHonorFruitModel>.Self.Vo.before_result_view [orderId]);
					Debug.LogError ("@@   " + orderId + "    : " + Model<UserHonorFruitModel>.Self.Vo.before_result_view [orderId]);
					fruitColList [i].pushItem (itemCard.GetComponent<FruitItem>(), i % 2 == 0);
				} else {
					// Remaining slots take the shuffled id at the same position j, so the ids a
					// column uses depend on its own shuffle.
					var itemCard = createFruitItem (itemIdList [j]);
					fruitColList [i].pushItem (itemCard.GetComponent<FruitItem>(), i % 2 == 0);
				}
			}
		}
	}

	void initView()
	{
		reflushFruitItem ();
		updateBtnStatus ();
		updateLineTextView(false);
		updateFruitUserInfo ();
		// The rank bar is drawn only after getInfo's callback, once UserHonorFruitDataRedModel
		// holds fresh data.
		FrameWork.Model<UserHonorFruitDataRedModel>.Self.getInfo (updataGoldRank);
		// The info module opens once after a 0.5 s timer when the model flag equals 1.
		if (FrameWork.Model<UserHonorFruitDataRedModel> .Self.showHonorFruitInfo == 1) {
			FrameWork.Timer.create (()=>{
				UIManager.Self.openModule ("HonorFruitInfo");
			}, 0.5f, false, false, 1, null);
		}
	}

	/// <summary>
	/// A positive virsualSpendGold is taken off the shown balance only; the result is clamped at
	/// zero.
	/// </summary>
	void updateFruitUserInfo(int virsualSpendGold=0)
	{
		UserNameText.text=Model<PlayerModel>.Self.Vo.userName;
		UserVipText.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv +string.Empty;
		if (virsualSpendGold > 0) {
			UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold - virsualSpendGold;
		} else {
			UserCoinValueText.Number = Model<PlayerModel>.Self.Vo.Gold;
		}
		if (UserCoinValueText.Number <= 0) {
			UserCoinValueText.Number = 0;
		}

		Model<PlayerModel>.Self.getUserIcon(userIcon,Model<PlayerModel>.Self.Vo.avatar,Model<PlayerModel>.Self.Vo.head_url);
		Model<PlayerModel>.Self.getUserIconBorder(userIconFrame,Model<PlayerModel>.Self.Vo.avatarBorder);
	}

	/// <summary>
	/// Works out the bet level and line count, shows them, and saves both to HonorFruitModel so
	/// they can be restored next time; free spins force the levels carried by the free award.
	/// </summary>
	public void updateLineTextView(bool isShowLine = true)
	{
		if (Model<UserHonorFruitModel>.Self.Vo.free_count > 0) {
			goldLevel.text = AppSettings.GameConfigHonourFriutBetSettings.Get (Model<UserHonorFruitModel>.Self.Vo.free_gold_level).gold_bet + string.Empty;
			lineLevel.text = Model<UserHonorFruitModel>.Self.Vo.free_line_count + string.Empty;
			currentGoldLevel = Model<UserHonorFruitModel>.Self.Vo.free_gold_level;
			currentLineLevel = Model<UserHonorFruitModel>.Self.Vo.free_line_count;
		} else {
			//只有第一次进来的时候需要判断，后面的内容中会存储以前游戏中的阈值

			if (currentLineLevel == 0) {
				// Restores the saved levels the first time; if either is zero, the first bet
				// setting from GetAll is used with all 9 lines.
				currentLineLevel = Model<HonorFruitModel>.Self.getCurrentLineLevel ();
				currentGoldLevel = Model<HonorFruitModel>.Self.getCurrentGoldLevel ();
				if (currentLineLevel == 0 || currentGoldLevel == 0) {
					//初始值
					foreach (AppSettings.GameConfigHonourFriutBetSetting gameConfig in AppSettings.GameConfigHonourFriutBetSettings.GetAll ()) {
						goldLevel.text = gameConfig.gold_bet + string.Empty;
						currentGoldLevel = gameConfig.ID;
						lineLevel.text = (9) + string.Empty;
						currentLineLevel = 9;
						break;
					}
				} else {
					goldLevel.text = AppSettings.GameConfigHonourFriutBetSettings.Get (currentGoldLevel).gold_bet + string.Empty;
					lineLevel.text = currentLineLevel + string.Empty;
				}
			} else {
				goldLevel.text = AppSettings.GameConfigHonourFriutBetSettings.Get (currentGoldLevel).gold_bet + string.Empty;
				lineLevel.text = currentLineLevel + string.Empty;
			}
		}
		// Saved on every call, including the free-spin values forced above.
		Model<HonorFruitModel>.Self.saveCurrentGoldLevel (currentGoldLevel);
		Model<HonorFruitModel>.Self.saveCurrentLineLevel (currentLineLevel);
		if (isShowLine) {
			// Passing false shows the lines without adding them to lineBody, so clearRewardView
			// only removes lines added for a spin.
			showCurrentChooseLineItems (false);
		}
	}

	/// <summary>
	/// Exactly one of the four buttons is active, chosen by auto mode and whether free spins
	/// remain.
	/// </summary>
	public void updateBtnStatus()
	{
		if (isAuto) {
			if (Model<UserHonorFruitModel>.Self.Vo.free_count > 0) {
				showAutoFreeBtn ();
			} else {
				showAutoBtn ();
			}
		} else {
			if (Model<UserHonorFruitModel>.Self.Vo.free_count > 0) {
				showFreeBtn ();
			} else {
				showNormalBtn ();
			}
		}
	}

	/// <summary>
	/// Lowers only the displayed free count by one, leaving the model's free_count unchanged; a
	/// blank label means the free button was never filled in, so nothing changes.
	/// </summary>
	void autoSubFreeViewCount()
	{
		if (freeBtnFreeCountText.text == string.Empty) {
			return;
		}
		if (Model<UserHonorFruitModel>.Self.Vo.free_count > 0) {
			long newCcount = Model<UserHonorFruitModel>.Self.Vo.free_count - 1;
			freeBtnFreeCountText.text = newCcount + string.Empty;
		}
	}

	void showAutoFreeBtn()
	{
		autoBtn.SetActive (false);
		freeBtn.SetActive (false);
		normalBtn.SetActive (false);
		autoFreeBtn.SetActive (true);
		autoBtnFreeCountText.text = Model<UserHonorFruitModel>.Self.Vo.free_count + string.Empty;
	}

	void showFreeBtn()
	{
		autoBtn.SetActive (false);
		freeBtn.SetActive (true);
		normalBtn.SetActive (false);
		autoFreeBtn.SetActive (false);
		freeBtnFreeCountText.text = Model<UserHonorFruitModel>.Self.Vo.free_count + string.Empty;
	}

	void showAutoBtn()
	{
		autoBtn.SetActive (true);
		freeBtn.SetActive (false);
		normalBtn.SetActive (false);
		autoFreeBtn.SetActive (false);
	}

	void showNormalBtn()
	{
		autoBtn.SetActive (false);
		freeBtn.SetActive (false);
		autoFreeBtn.SetActive (false);
		normalBtn.SetActive (true);
	}
		
	/// <summary>
	/// Runs once per spin after the stop delay: shows the reward panel, resets the columns and
	/// buttons, shows the total win and decides when the next spin may begin.
	/// </summary>
	void trunCardFinish()
	{
		if (!Model<UserHonorFruitRewardModel>.Self.isExistsReward()) {
			udpateUserRewardGoldNumText (0);
		}
		showLineRewardViewText ();
		resetToStart ();
		updateBtnStatus ();
		// The total is stored and shown after resetToStart has rebuilt the columns.
		beforeRewardGoldNum = Model<UserHonorFruitRewardModel>.Self.Vo.all_view_reward_gold;
		udpateUserRewardGoldNumText(beforeRewardGoldNum);
		if (isAuto) {
			// Auto mode chains spins through delayAutoStart: 1 s after a free award with no gold,
			// at once with no reward, otherwise after the gold animation.
			if (Model<UserHonorFruitRewardModel>.Self.Vo.isRewardFree () && !Model<UserHonorFruitRewardModel>.Self.isExistsReward ()) {
				showFreeRewardView ();
				base.StartCoroutine (delayAutoStart (1f));
			}  else if (!Model<UserHonorFruitRewardModel>.Self.isExistsReward ()) {
				base.StartCoroutine (delayAutoStart (0f));
			} else {
				GameSysConfigVo gameSysConfigVo = Model<GameSysConfigModel>.Self.CtrlEffect;
				// When the CtrlEffect setting is below 1, the wait is the panel's flyGoldTime plus
				// 1 s; otherwise a fixed 1.5 s.
				if (gameSysConfigVo != null && gameSysConfigVo.NumVal < 1) {
					GameEffectComponent comRewardView=currentRewardView.Get<GameEffectComponent>();
					float delayTimeVal = comRewardView.flyGoldTime+1.0f;
					base.StartCoroutine (delayAutoStart (delayTimeVal));
				} else {
					base.StartCoroutine (delayAutoStart (1.5f));
				}
			}

		} else {
			// Manual mode unlocks at once when there is no gold reward; a gold reward waits for
			// the reward-animation finish event.
			if (Model<UserHonorFruitRewardModel>.Self.Vo.isRewardFree () && !Model<UserHonorFruitRewardModel>.Self.isExistsReward ()) {
				showFreeRewardView ();
				isAllowStart = true;
			}  else if (!Model<UserHonorFruitRewardModel>.Self.isExistsReward ()) {
				isAllowStart = true;
			}
		}
	}

	/// <summary>
	/// Waits, allows starting again, then spins only if auto mode is still on, so cancelling auto
	/// during the wait ends the chain.
	/// </summary>
	IEnumerator delayAutoStart(float delayTime = 1f)
	{
		if(delayTime>0){
			yield return new WaitForSeconds(delayTime);
		}
		isAllowStart = true;
		if (!isAuto) {
			yield break;
		}
		doStart ();
	}

	/// <summary>
	/// Picks the reward panel by the ratio of total win to total spend: below 1 uses rv1, 1 up to 6
	/// uses rv2, 6 or more uses rv3, each with its own sound and effect type.
	/// </summary>
	void showLineRewardViewText()
	{
		if (Model<UserHonorFruitRewardModel>.Self.Vo.rewardList.Count <= 0) {
			return;
		}
		// With a spend of zero the ratio stays 0, which selects rv1.
		double showMpl = 0;
		if (Model<UserHonorFruitRewardModel>.Self.Vo.all_spend_gold > 0) {
			showMpl = Model<UserHonorFruitRewardModel> .Self.Vo.all_view_reward_gold / Model<UserHonorFruitRewardModel>.Self.Vo.all_spend_gold;
		}
		var rewardEffect=Monster.E_RewardEffectType.zhongjiangle;
		if (showMpl < 1) {
			currentRewardView = rv1;
			rewardEffect = Monster.E_RewardEffectType.zhongjiangle;
			FrameWork.Singleton<AudioManager>.Self.playSound (E_SoundId.zhongjiangle);
		} else if (showMpl >= 1 && showMpl < 6) {
			currentRewardView = rv2;
			rewardEffect = Monster.E_RewardEffectType.zhuanfanle;
			FrameWork.Singleton<AudioManager>.Self.playSound (E_SoundId.zuanfanle);
		} else if (showMpl >= 6){
			currentRewardView = rv3;
			rewardEffect = Monster.E_RewardEffectType.dazhuantezhuan;
			FrameWork.Singleton<AudioManager>.Self.playSound (E_SoundId.dazhuantezhuan);
		}
		currentRewardView.gameObject.SetActive(true);
		currentRewardView.flyGold (Model<UserHonorFruitRewardModel> .Self.Vo.all_view_reward_gold, rewardEffect);
		// The panel closes by itself only in auto mode.
		currentRewardView.IsAutoClose = isAuto;
	}

	/// <summary>
	/// Shows rv5 with the number of free spins won and returns true, or returns false when none
	/// were won.
	/// </summary>
	bool showFreeRewardView()
	{
		if (Model<UserHonorFruitRewardModel>.Self.Vo.free_count > 0) {
			currentRewardView = rv5;
			currentRewardView.numText.text = Model<UserHonorFruitRewardModel> .Self.Vo.free_count + string.Empty;
			currentRewardView.gameObject.SetActive(true);
			return true;
		}
		return false;
	}


	/// <summary>
	/// Shows every winning line with its effect at once, once the columns have all stopped.
	/// </summary>
	void showRewardResultLine()
	{
		foreach(var reward in  Model<UserHonorFruitRewardModel>.Self.Vo.rewardList){
			showOnlyFruitProptLine(reward.line_rule_id);
		}
	}

	/// <summary>
	/// Lines are children of LinePrefab named "Line" plus the rule id.
	/// </summary>
	void showOnlyFruitProptLine(int line_rule_id,bool isShowFruitLineEffect=true)
	{
		var lineSetting = AppSettings.GameConfigHonourFriutLineSettings.Get (line_rule_id);
		LinePrefab.transform.Find ("Line" + line_rule_id).gameObject.SetActive (true);
		if (isShowFruitLineEffect) {
			LinePrefab.transform.Find ("Line" + line_rule_id).GetComponent<FruitLine> ().showLineEffect (line_rule_id);
		}
	}

	void hideAllFruitProptLine()
	{
		foreach (var lineSetting in AppSettings.GameConfigHonourFriutLineSettings.GetAll()) {
			LinePrefab.transform.Find ("Line" + lineSetting.ID).gameObject.SetActive (false);
			LinePrefab.transform.Find("Line" + lineSetting.ID).GetComponent<FruitLine> ().hideLineEffect();
		}
	}


	//参数line_level ：多少级
	List<GameObject> lineBody=new List<GameObject>();
	void showFruitProptLine(int line_level,bool isDostart)
	{
		foreach (var lineSetting in AppSettings.GameConfigHonourFriutLineSettings.GetAll()) {
			LinePrefab.transform.Find("Line" + lineSetting.ID).GetComponent<FruitLine>().hideLineEffect();
			if (lineSetting.ID <= line_level) {
				LinePrefab.transform.Find ("Line" + lineSetting.ID).gameObject.SetActive (true);
				if (isDostart) {
					lineBody.Add (LinePrefab.transform.Find ("Line" + lineSetting.ID).gameObject);
				}
			}else{
				LinePrefab.transform.Find ("Line" + lineSetting.ID).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Counts down runSecond; once it reaches zero, each step updates column i with true when
	/// stopSetpIndex / 25 ≥ i, so column 0 stops first and columns 1–4 follow at steps 25, 50, 75
	/// and 100.
	/// </summary>
	bool checkStop()
	{
		runSecond -= Time.deltaTime;
		if (runSecond <= 0) {
			stopSetpIndex++;
			for (int i = 0; i < 5; i++) {
				//取整数，然后设置为tru，这样结束之后会依次显示结果
				if (stopSetpIndex / 25.0 >= i) {
					fruitColList [i].update (true);
				} else {
					fruitColList [i].update (false);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fixed-step loop: ends the post-stop line display, cycles reward highlights when idle, and
	/// otherwise clears the preview lines and either stops or spins the columns.
	/// </summary>
	void FixedUpdate()
	{
		//线条消失时间
		if (lineShowEffectTime > 0 && isSHowLineEffectOnce) {
			// With no reward the 1.5 s line delay is skipped and the spin ends on the next step.
			if (!Model<UserHonorFruitRewardModel>.Self.isExistsReward ()) {
				isSHowLineEffectOnce = false;
				trunCardFinish ();
			} else {
				lineShowEffectTime = lineShowEffectTime - Time.deltaTime;
				if (lineShowEffectTime <= 0) {
					isSHowLineEffectOnce = false;
					trunCardFinish ();
				}
			}
		}

		if (!isStartRun && isForeachShowLightItem) {
			foreachShowLightItem ();
		}
		// Everything below runs only while reels are spinning.
		if (!isStartRun) {
			return;
		}
		if (showLineProptTime > 0)
		{
			showLineProptTime -=Time.deltaTime;
			if (showLineProptTime <= 0) {
				clearRewardView ();
				showLineProptTime = 0;
			}
		}

		// While stopping, checkStop has already updated all columns, so the free-spin update below
		// is skipped.
		if (checkStop ()) {
			return;
		}
		// The step counter is capped and stops just past 10000.
		if (setpIndex <= 10000) {
			setpIndex++;
		}
		// Before the stop phase, every column moves freely with update(false).
		for (int i = 0; i < 5; i++) {
			fruitColList [i].update (false);
		}
	}
}
