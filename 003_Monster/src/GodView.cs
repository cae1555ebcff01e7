/*
 * Runs a card-flip betting screen: a long press or auto mode calls doStart, which charges the
 * selected bet level and asks UserGodFirstRewardResultModel for a result, then startGameAnimator
 * flips twenty cards. showMidGoldCardLight then flies effects from the winning cards to the god
 * seats, and the reward path continues through showRewardView, GAME_GOD_SHOW_NEXT_REWARD_RESULT
 * and showLastResultView. The round ends through the IsFinish setter, which settles the displayed
 * gold and, in auto mode, starts the next round. Shared state ties these steps together: isFinish
 * blocks new rounds and level changes while a round runs, virtualGold offsets the shown balance,
 * and isJustFirstReward picks which model's payout is read. Handlers are registered in initEvent
 * and removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppSettings;
using AppSettings.Code.Monster.Module.JoyGod.Component;
using FrameWork;
using FrameWork.Core;
using Monster;
using SixLib.Content;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its public fields are scene objects that the methods below read and toggle; the code here never
/// assigns them, so each must already be set when Start runs.
/// </summary>
public class GodView : View
{
    public GameObject flyGoldObj;

    public Text userNameText;
    public Text vipLevel;

    public GameObject scrollView;
    public Image userImage;
    public Image userFrame;
    public GameEffectLayer gameEffectLayer;

    public GameObject superBetUser;

    public GodRewardView rewardView;

    public Text beforeRewardRateTextDesc;

    /// <summary>
    /// initComponent adds these six to godResultViewList in this order, so a reward_item of 1 to 6
    /// selects index 0 to 5.
    /// </summary>
    public EffectViewComponent nextGodRewardResultAniView1;
    public EffectViewComponent nextGodRewardResultAniView2;
    public EffectViewComponent nextGodRewardResultAniView3;
    public EffectViewComponent nextGodRewardResultAniView4;
    public EffectViewComponent nextGodRewardResultAniView5;
    public EffectViewComponent nextGodRewardResultAniView6;

    public NumberChangeer betValText;
    /// <summary>
    /// Seats for god ids 1 to 5, looked up through getSuperGodItem by the GodItemId of a card.
    /// </summary>
    public SuperGodItem god1;
    public SuperGodItem god2;
    public SuperGodItem god3;
    public SuperGodItem god4;
    public SuperGodItem god5;

    public NumberChangeer userGoldText;
    public Text currentGoldLevel;

    List<EffectViewComponent> godResultViewList = new List<EffectViewComponent>();
    /// <summary>
    /// Stays false while a round is in progress, and doStart and both level buttons return early
    /// until it is true again. doStart and checkBeforeResult set it false; only the IsFinish setter
    /// sets it back to true.
    /// </summary>
    private bool isFinish = true;
    /// <summary>
    /// ID of the chosen row in GameConfigCallBetSettings; that row's gold_bet is the stake and its
    /// vip_lvl gates selection.
    /// </summary>
    private int curr_gold_level = 1;

    public GodCardItem godCard;

    /// <summary>
    /// Filled once with twenty cards by updateCardItems; an index here matches an index into the
    /// result's view list and a value in gods_index.
    /// </summary>
    List<GodCardItem> godCardList = new List<GodCardItem>();
    public Text scrollViewMsgText;
    public Text winNum;
    public GameObject startBtn;
    public GameObject autoBtn;

    public GameObject skipCardAniGob;

    /// <summary>
    /// The reward template chosen by showLastResultView; the template is cloned, and the clone is
    /// what gets shown.
    /// </summary>
    private GameEffectComponent currentRewardView;

    /// <summary>
    /// Templates for the result banner: v1 pays under 1x the spend, v2 from 1x to under 6x, v3 6x
    /// or more, and v4 any next reward with all_bet_gold above zero.
    /// </summary>
    public GameEffectComponent rewardv1;
    public GameEffectComponent rewardv2;
    public GameEffectComponent rewardv3;
    public GameEffectComponent rewardv4;

    private int autoStepIndex;

    public GameObject normatlStartBtn;
    public GameObject autoStartBtn;
    
    List<GameEffectComponent> rewardViewList = new List<GameEffectComponent>();

    public GameObject noItem;

    public GameObject maskObj;
    
    /// <summary>
    /// initView builds the cards and initComponent fills godResultViewList before checkBeforeResult
    /// can schedule a replay that needs both.
    /// </summary>
    private void Start()
    {
        Model<PlayerModel>.Self.getUserIcon(userImage, Model<PlayerModel>.Self.Vo.avatar,
            Model<PlayerModel>.Self.Vo.head_url);
        
        Model<PlayerModel>.Self.getUserIconBorder(userFrame, Model<PlayerModel>.Self.Vo.avatarBorder);

        userNameText.text = Model<PlayerModel>.Self.Vo.userName;
        vipLevel.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv;
        
        curr_gold_level = Model<UserGodModel>.Self.Vo.current_level;
        
        flyGoldObj.SetActive(false);
        // Saved so flyGoldToUser can put flyGoldObj back at its starting point on every payout.
        orgFlyGoldPos = flyGoldObj.transform.position - Vector3.zero;
        
        initEvent();
        initView();
        initComponent();
        checkBeforeResult();
        maskObj.SetActive(false);
    }

    /// <summary>
    /// Together with checkBeforeResultUpFixTime, this delays the replay of an unpaid earlier result
    /// until FixedUpdate has counted down.
    /// </summary>
    private bool isNeedCheckBefore;
    /// <summary>
    /// The field holds auto mode. The local of the same name in startGame only chooses a path;
    /// startToAuto is what sets this field.
    /// </summary>
    private bool isAuto;

    /// <summary>
    /// Added to the real balance for display. It holds minus the stake while a round runs and is
    /// reset to 0 when the round finishes.
    /// </summary>
    private int virtualGold;

    private Vector3 orgFlyGoldPos;

    /// <summary>
    /// Held so goldFlyFinish can run the completion that IsFinish passed to flyGoldToUser.
    /// </summary>
    private System.Action flyCb;

    private int checkBeforeResultUpFixTime;

    /// <summary>
    /// The post-decrement compares the old value, so a countdown of 20 fires on the 21st fixed
    /// step: 20, 19, down to 0. Then it turns itself off and replays the cards.
    /// </summary>
    void FixedUpdate()
    {
        if (isNeedCheckBefore)
        {
            if (checkBeforeResultUpFixTime-- == 0)
            {
                isNeedCheckBefore = false;
                startGameAnimator();
            }
        }
    }

    /// <summary>
    /// Shows the first entry of the limit rank in the superBetUser slot, or the noItem placeholder
    /// when the rank is empty.
    /// </summary>
    private void updateSuperBetUser()
    {
        if (Model<UserGodLimitRankModel>.Self.BaseVos.Count <= 0)
        {
            superBetUser.SetActive(false);
            noItem.SetActive(true);
            return;
        }
        noItem.SetActive(false);
        superBetUser.SetActive(true);

        // Breaks after one pass, so only the first entry the enumeration yields is shown here;
        // updateScrollRewardMsg skips that same entry.
        foreach (var baseVo in Model<UserGodLimitRankModel>.Self.BaseVos)
        {
            UserGodLimitRankVo vo = baseVo.Value as UserGodLimitRankVo;

            superBetUser.transform.Find("name").GetComponent<Text>().text = vo.user_name + "";
            superBetUser.transform.Find("numBg/num").GetComponent<Text>().text = vo.ShortRewardGold;

            Image icon = superBetUser.transform.Find("iconPrefab/mask/icon").GetComponent<Image>();
            
            Model<PlayerModel>.Self.getUserIcon(icon, vo.avatar, vo.head_url);
            
            break;
        }
    }

    private void UPDATE_GOLD_LIMIT_RANK_DATA()
    {
        updateSuperBetUser();
        updateScrollRewardMsg();
    }

    /// <summary>
    /// Rebuilds the scrolling winner messages from the rank, one cloned text per entry after the
    /// first, and keeps the hidden template for later rebuilds.
    /// </summary>
    private void updateScrollRewardMsg()
    {
        int index = 0;
        scrollViewMsgText.gameObject.SetActive(false);

        ScrollRect scrollRect = scrollView.GetComponent<ScrollRect>();
        // DestroyImmediate lowers childCount at once. Unity's deferred Destroy would leave the
        // count unchanged inside this loop, and the loop would never end.
        while (scrollRect.content.childCount > 1)
        {
            DestroyImmediate(scrollRect.content.transform.GetChild(1).gameObject);
        }

        foreach (var node in Model<UserGodLimitRankModel>.Self.BaseVos)
        {
            UserGodLimitRankVo vo = node.Value as UserGodLimitRankVo;

            // The first entry is already shown by updateSuperBetUser, so it is left out of the
            // scroll list.
            if (index++ == 0)
            {
                continue;
            }

            Text msgText = GameObject.Instantiate(scrollViewMsgText);
            msgText.gameObject.SetActive(true);

            msgText.text = "恭喜<color=#04b400>" + vo.user_name + "</color>获得了<color=#ff6000>" + vo.ShortRewardGold + "金币</color>";

            msgText.transform.SetParent(scrollViewMsgText.transform.parent);
            msgText.transform.localScale = Vector3.one;
            msgText.transform.localPosition = Vector3.zero;
        }
    }

    private void initComponent()
    {
        godResultViewList.Add(nextGodRewardResultAniView1);
        godResultViewList.Add(nextGodRewardResultAniView2);
        godResultViewList.Add(nextGodRewardResultAniView3);
        godResultViewList.Add(nextGodRewardResultAniView4);
        godResultViewList.Add(nextGodRewardResultAniView5);
        godResultViewList.Add(nextGodRewardResultAniView6);
    }

    /// <summary>
    /// Long-press handler: obj1 carries the auto flag and obj2 the command, and only GAME_GOD_START
    /// starts anything.
    /// </summary>
    private void startGame(object obj1, object obj2)
    {
        if (!(obj2 is E_Cmd))
        {
            return;
        }

        // Both casts come after the E_Cmd type check. obj1 must be a bool, or the unboxing cast
        // throws.
        bool isAuto = (bool) obj1;
        E_Cmd cmd = (E_Cmd) obj2;
        switch (cmd)
        {
            case E_Cmd.GAME_GOD_START:
            {
                if (isAuto)
                {
                    startToAuto();
                }
                else
                {
                    doStart();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Switches the buttons to the auto state before the first round, so a failed coin check in
    /// doStart can switch them back through cancleAuto.
    /// </summary>
    private void startToAuto()
    {
        isAuto = true;
        normatlStartBtn.gameObject.SetActive(false);
        autoBtn.gameObject.SetActive(true);
        doStart();
    }

    private void cancleAuto()
    {
        isAuto = false;
        autoBtn.gameObject.SetActive(false);
        normatlStartBtn.gameObject.SetActive(true);
    }

    private void clearAllEffect()
    {
        gameEffectLayer.clearAll();
    }

    /// <summary>
    /// Stake for the current level, read from the bet settings row whose ID is curr_gold_level.
    /// </summary>
    private int needMoney()
    {
        GameConfigCallBetSetting setting = GameConfigCallBetSettings.Get(curr_gold_level);
        return setting.gold_bet;
    }

    /// <summary>
    /// Starts one round, but only between rounds. A failed coin check also drops auto mode and
    /// hides the mask, so an auto chain stops at the first unaffordable round.
    /// </summary>
    private void doStart()
    {
        if (!isFinish)
        {
            return;
        }

        // A new round starts on the first reward, so flyGoldToUser reads the first-result payout
        // unless a next-reward message changes this later.
        isJustFirstReward = true;
        int needMoney = this.needMoney();
        if (!Model<PlayerModel>.Self.isCoinEnough(needMoney, 0, true))
        {
            if (isAuto)
            {
                cancleAuto();
            }

            maskObj.SetActive(false);
            return;
        }

        // The balance drops on screen before the server answers. With 10000 gold and a 500 stake,
        // updateUserData shows 9500 until IsFinish resets virtualGold.
        virtualGold = -needMoney;
        updateUserData();

        clearAllEffect();
        clearRewardView();
        clearGodResultView();

        // Cleared before the request, so repeated presses during the round are ignored by the
        // guard above.
        isFinish = false;
        maskObj.SetActive(true);
        Model<UserGodFirstRewardResultModel>.Self.startGodReward(curr_gold_level, () =>
        {
            startGameAnimator();
        });
    }

    private void GAME_GOD_CANCLE_AUTO()
    {
        cancleAuto();
    }

    /// <summary>
    /// Moves to the next bet level. Past the last configured row it wraps to level 1; a VIP-gated
    /// row shows a tip and changes nothing, with no sound.
    /// </summary>
    private void GAME_GOD_ADD_GOLD_LEVEL_BTN()
    {
        if (!isFinish)
        {
            return;
        }

        GameConfigCallBetSetting setting = GameConfigCallBetSettings.Get(curr_gold_level + 1);
        if (setting != null)
        {
            if (setting.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
            {
                FrameWork.Singleton<UIManager>.Self.popTip("需要VIP" + setting.vip_lvl + "才能切换到下个档位");
                return;
            }

            curr_gold_level = curr_gold_level + 1;
            updateGoldView();
        }
        else
        {
            curr_gold_level = 1;
            updateGoldView();
        }

        GameAudio.playJoyConditionAudio(curr_gold_level);
    }

    /// <summary>
    /// Moves to the previous bet level. Below the first row it jumps to the highest level the
    /// player's VIP allows.
    /// </summary>
    private void GAME_GOD_SUB_GOLD_LEVEL_BTN()
    {
        if (!isFinish)
        {
            return;
        }

        GameConfigCallBetSetting setting = GameConfigCallBetSettings.Get(curr_gold_level - 1);
        if (setting != null)
        {
            curr_gold_level = curr_gold_level - 1;
            updateGoldView();
        }
        else
        {
            // Starts from 1 and keeps the largest allowed ID. With rows 1 to 5 needing VIP 0, 0,
            // 2, 4, 6 and the player at VIP 3, it picks 3.
            int maxCallId = 1;
            foreach (var baseSetting in GameConfigCallBetSettings.GetAll())
            {
                if (baseSetting.vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv && (maxCallId < baseSetting.ID))
                {
                    maxCallId = baseSetting.ID;
                }
            }

            curr_gold_level = maxCallId;
            updateGoldView();
        }

        GameAudio.playJoyConditionAudio(curr_gold_level);
    }

    private void GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL()
    {
        destroyDicEffAni();
    }

    private void GAME_GOD_PLAY_GUIDE_PAGE()
    {
        FrameWork.Singleton<UIManager>.Self.openModule("GodInfo");
    }

    private void GAME_GOD_PLAY_RANK_PAGE()
    {
        FrameWork.Singleton<UIManager>.Self.openModule("GodBetInfo");
    }

    /// <summary>
    /// Reached through onMsg, including the dispatch in showRewardView. In auto mode it always
    /// plays the super-god animation; otherwise type 0 means only the first reward is shown, and
    /// any other type plays the animation for reward_item.
    /// </summary>
    private void GAME_GOD_SHOW_NEXT_REWARD_RESULT(int type)
    {
        if (isAuto)
        {
            showSuperGodResultView(Model<UserGodNextRewardModel>.Self.Vo.reward_item, true);
        }
        else
        {
            bool isJustFirst = type == 0;
            // Also steers flyGoldToUser to the payout of the reward path that was chosen.
            isJustFirstReward = isJustFirst;

            if (isJustFirst)
            {
                showLastResultView(isJustFirst);
            }
            else
            {
                showSuperGodResultView(Model<UserGodNextRewardModel>.Self.Vo.reward_item);
            }
        }
    }
    
    private void GAME_GOD_CLEAR_SUPER_GOD_VIEW()
    {
        clearGodResultView();
        showLastResultView(false);
    }

    private bool isSkipCardAni = true;
    
    /// <summary>
    /// Flips the mark's visibility and copies the new state into isSkipCardAni, which
    /// startGameAnimator reads to decide whether to stagger the flips.
    /// </summary>
    private void GAME_GOD_SKIP_CARD_ANI_BTN()
    {
        isSkipCardAni = !skipCardAniGob.transform.Find("mark").gameObject.activeSelf;
        skipCardAniGob.transform.Find("mark").gameObject.SetActive(isSkipCardAni);

        Debug.Log("跳过翻牌" + isSkipCardAni);
    }

    /// <summary>
    /// Removes each EventManager action that initEvent added, so the shared manager stops calling a
    /// destroyed view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        EventManager.removeAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
        EventManager.removeAction("GAME_GOD_CANCLE_AUTO", GAME_GOD_CANCLE_AUTO); 
        EventManager.removeAction("GAME_GOD_ADD_GOLD_LEVEL_BTN", GAME_GOD_ADD_GOLD_LEVEL_BTN); 
        EventManager.removeAction("GAME_GOD_SUB_GOLD_LEVEL_BTN", GAME_GOD_SUB_GOLD_LEVEL_BTN); 
        EventManager.removeAction("GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL", GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL);
        EventManager.removeAction("GAME_GOD_PLAY_GUIDE_PAGE", GAME_GOD_PLAY_GUIDE_PAGE);
        EventManager.removeAction("GAME_GOD_PLAY_RANK_PAGE", GAME_GOD_PLAY_RANK_PAGE);
        EventManager.removeAction("GAME_GOD_CLEAR_SUPER_GOD_VIEW", GAME_GOD_CLEAR_SUPER_GOD_VIEW);
        EventManager.removeAction("GOD_FINISH_ALL_ANI", GOD_FINISH_ALL_ANI);
        EventManager.removeAction("GAME_GOD_SKIP_CARD_ANI_BTN", GAME_GOD_SKIP_CARD_ANI_BTN);
        EventManager.removeAction("GOD_OPEN_LAST_RESULT", GOD_OPEN_LAST_RESULT);
        EventManager.removeAction("UPDATE_GOLD_LIMIT_RANK_DATA", UPDATE_GOLD_LIMIT_RANK_DATA);
        EventManager.removeAction("GAME_PAYFINISH", GAME_PAYFINISH);
    }

    /// <summary>
    /// Wires screen buttons and server updates to the handlers below; the names must match those in
    /// OnDestroy.
    /// </summary>
    private void initEvent()
    {
        EventManager.addAction("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
        EventManager.addAction("UPDATE_GOLD_LIMIT_RANK_DATA", UPDATE_GOLD_LIMIT_RANK_DATA);

        onMsg("GAME_GOD_SHOW_NEXT_REWARD_RESULT",
            new Action<int>(GAME_GOD_SHOW_NEXT_REWARD_RESULT));

        onEvent(GameEvent.TOUCH_LONG_PRESS, startGame);

        EventManager.addAction("GAME_GOD_CANCLE_AUTO", GAME_GOD_CANCLE_AUTO);
        EventManager.addAction("GOD_FINISH_ALL_ANI", GOD_FINISH_ALL_ANI);
        EventManager.addAction("GAME_GOD_ADD_GOLD_LEVEL_BTN", GAME_GOD_ADD_GOLD_LEVEL_BTN);
        EventManager.addAction("GAME_GOD_SUB_GOLD_LEVEL_BTN", GAME_GOD_SUB_GOLD_LEVEL_BTN);
        EventManager.addAction("GOD_OPEN_LAST_RESULT", GOD_OPEN_LAST_RESULT);
        EventManager.addAction("GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL", GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL);
        EventManager.addAction("GAME_GOD_PLAY_GUIDE_PAGE", GAME_GOD_PLAY_GUIDE_PAGE);
        EventManager.addAction("GAME_GOD_PLAY_RANK_PAGE", GAME_GOD_PLAY_RANK_PAGE);
        EventManager.addAction("GAME_PAYFINISH", GAME_PAYFINISH);
        EventManager.addAction("GAME_GOD_CLEAR_SUPER_GOD_VIEW", GAME_GOD_CLEAR_SUPER_GOD_VIEW);
        EventManager.addAction("GAME_GOD_SKIP_CARD_ANI_BTN", GAME_GOD_SKIP_CARD_ANI_BTN);
    }

    private void HIDDEN_REWARD_EFFECT()
    {
    }

    private void GAME_PAYFINISH()
    {
        updateUserData();
    }

    /// <summary>
    /// Expects at least twenty cards in godCardList, which updateCardItems provides.
    /// </summary>
    private void resetCardToStart()
    {
        for (int index = 0; index < 20; index++)
        {
            godCardList[index].resetCard();
        }
    }

    /// <summary>
    /// Closing the round goes through the IsFinish setter, so the gold settlement and the auto
    /// restart run.
    /// </summary>
    private void GOD_FINISH_ALL_ANI()
    {
        IsFinish = true;
    }
    
    /// <summary>
    /// A zero argument means the current level. initView passes the saved level from UserGodModel
    /// instead.
    /// </summary>
    private void updateGoldView(int curr_level = 0)
    {
        if (curr_level != 0)
        {
            currentGoldLevel.text = GameConfigCallBetSettings.Get(curr_level).gold_bet + "";
        }
        else
        {
            currentGoldLevel.text = GameConfigCallBetSettings.Get(curr_gold_level).gold_bet + "";
        }
    }

    
    private void showFirstResult()
    {
        showMidGoldCardLight();
        upadteBeforeRate();
    }

    /// <summary>
    /// Setting true does not take effect at once. It runs through flyGoldToUser, and the completion
    /// hides the mask, stores the flag, clears virtualGold, refreshes the gold, and starts another
    /// round when auto is on. Setting false applies directly.
    /// </summary>
    public bool IsFinish
    {
        get { return isFinish; }
        
        set
        {
            if (value == true)
            {
                flyGoldToUser(() =>
                {
                    maskObj.SetActive(false);
                    isFinish = value;

                    if (isFinish)
                    {
                        virtualGold = 0;
                        updateUserData();
                    }

                    // The auto chain: each finished round calls doStart, which stops the chain
                    // itself when coins run out.
                    if (isFinish && isAuto)
                    {
                        doStart();
                    }
                });
            }
            else
            {
                isFinish = value;
            }
        }
    }
    
    /// <summary>
    /// Chooses the payout of the active reward path. A positive amount goes through goldFlyFinish,
    /// which also refreshes the gold; otherwise the callback runs directly. Either way the callback
    /// runs before this returns.
    /// </summary>
    private void flyGoldToUser(System.Action cb)
    {
        flyCb = cb;

        flyGoldObj.transform.position = orgFlyGoldPos;
        long gold = 0;
        if (isJustFirstReward)
        {
            gold = Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold;
        }
        else
        {
            gold = Model<UserGodNextRewardModel>.Self.Vo.all_reward_view_gold;
        }
        
        if (gold > 0)
        {
            goldFlyFinish();
        }
        else
        {
            cb();
        }
    }

    /// <summary>
    /// Runs the stored completion and then refreshes the displayed gold once more.
    /// </summary>
    private void goldFlyFinish()
    {
        flyGoldObj.SetActive(false);
        flyCb();
        updateUserData();
    } 
    
    /// <summary>
    /// For each winning card index, lights the card and sends an effect to its god seat. When the
    /// last effect lands, flyFinishCallback follows 0.3 seconds later.
    /// </summary>
    private void showMidGoldCardLight()
    {
        int lastCount = Model<UserGodFirstRewardResultModel>.Self.Vo.gods_index.Count;
        int currIndex = 0;

        // With no winning cards the loop adds nothing, so the round is closed here instead of by
        // the landing callbacks.
        if (Model<UserGodFirstRewardResultModel>.Self.Vo.gods_index.Count <= 0)
        {
            IsFinish = true;
        }

        // Records which god ids have already received the lasting seat effect in this call.
        Dictionary<int, bool> exists = new Dictionary<int, bool>();

        foreach (var index in Model<UserGodFirstRewardResultModel>.Self.Vo.gods_index)
        {
            godCardList[index].showLightEffect();

            Vector3 posAfterCalc = getGodSeatPos(godCardList[index].GodItemId);
            float speed = 100;
            
            Singleton<AudioManager>.Self.playSound(E_SoundId.summon_gold_card);
            gameEffectLayer.showFlyEffectSpeed(godCardList[index].transform.position, posAfterCalc,
                "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhzidan", speed, (obj) =>
                {
                    currIndex++;
                    SuperGodItem item = getSuperGodItem(godCardList[index].GodItemId);

                    item.showLightItem();
                    gameEffectLayer.showEffectOnce(item.transform.position,
                        "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhongjiangbao");

                    // Compares the landed count with the list size taken before the loop, so the
                    // callback is scheduled on the final landing whatever the order of arrival.
                    if (currIndex == lastCount)
                    {
                        this.Invoke("flyFinishCallback", 0.3f);
                    }

                    // A god hit by several cards gets the seat flash each time, but the lasting
                    // effect and vibration only once.
                    if (exists.ContainsKey(godCardList[index].GodItemId))
                    {
                        return;
                    }

                    exists.Add(godCardList[index].GodItemId, true);
                    gameEffectLayer.showEffectForever(item.transform.position,
                        "Art/Effect/fx_wb/Fx_mrfz_ui_anniu2");

                    // Either the shake setting or the battery setting suppresses the vibration.
                    if (Controller<SettingCtrl>.Self.offShake)
                    {
                        return;
                    }

                    if (Controller<SettingCtrl>.Self.offBattery)
                    {
                        return;
                    }

                    Vibration.VibratePattern();
                });
        }
    }

    /// <summary>
    /// A positive first payout moves on to the reward screen; no payout ends the round.
    /// </summary>
    private void flyFinishCallback()
    {
        if (Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold > 0)
        {
            showRewardView(Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold);
        }
        else
        {
            IsFinish = true;
        }
    }
    
    /// <summary>
    /// Maps god ids 1 to 5 to the seat fields. Any other id gives null.
    /// </summary>
    private SuperGodItem getSuperGodItem(int type)
    {
        switch (type)
        {
            case 1:
            {
                return god1;
            }
            case 2:
            {
                return god2;
            }
            case 3:
            {
                return god3;
            }
            case 4:
            {
                return god4;
            }
            case 5:
            {
                return god5;
            }
        }

        return null;
    }

    /// <summary>
    /// A seat position for a known id, or the world origin otherwise.
    /// </summary>
    private Vector3 getGodSeatPos(int type)
    {
        Vector3 vec;

        SuperGodItem item = getSuperGodItem(type);
        if (item != null)
        {
            vec = item.transform.position - Vector3.zero;
            return vec;
        }

        return Vector3.zero;
    }
    
    /// <summary>
    /// An unpaid earlier result makes Start lock the screen and schedule a replay of the stored
    /// first result through FixedUpdate.
    /// </summary>
    private void checkBeforeResult()
    {
        if (Model<UserGodModel>.Self.Vo.unreward_gold > 0)
        {
            isFinish = false;
            isNeedCheckBefore = true;

            checkBeforeResultUpFixTime = 20;
        }
        else
        {
            isNeedCheckBefore = false;
        }
    }

    /// <summary>
    /// Flips every card to its value in the first result, then schedules showFirstResult once the
    /// last flip is done.
    /// </summary>
    void startGameAnimator()
    {
        clearRewardView();
        resetCardToStart();

        float fixTime = 0.18f;
        
        for (int index = 0; index < godCardList.Count(); index++)
        {
            if (!isSkipCardAni)
            {
                // When skipping is off, each card starts 0.1 seconds after the previous one.
                fixTime += 0.1f;
            }
            
            var animIndex = Model<UserGodFirstRewardResultModel>.Self.Vo.view[index];
            godCardList[index].startTurnAnimator(0.18f, Model<UserGodFirstRewardResultModel>.Self.Vo.view[index], false, fixTime);
            
            // Values 1 to 5 are god cards and get the god turn animation.
            if (animIndex >= 1 && animIndex <= 5)
            {
                godCardList[index].startTurnAnimatorGod(0.18f, Model<UserGodFirstRewardResultModel>.Self.Vo.view[index], false, fixTime);
            }
            else
            {
                godCardList[index].startTurnAnimator(0.18f, Model<UserGodFirstRewardResultModel>.Self.Vo.view[index], false, fixTime);
            }
        }
        
        // With the stagger on, twenty cards give 0.18 plus 20 times 0.1, or 2.18 seconds, so
        // showFirstResult runs at 2.54 seconds. With skipping on it runs at 0.54 seconds.
        this.Invoke("showFirstResult", fixTime + 0.36f);
    }

    /// <summary>
    /// Hides the six super-god animations and shows the next-reward result only if it pays
    /// something.
    /// </summary>
    private void GOD_OPEN_LAST_RESULT()
    {
        foreach (var view in godResultViewList)
        {
            view.hide();
        }

        if (Model<UserGodNextRewardModel>.Self.Vo.all_reward_view_gold > 0)
        {
            showLastResultView(false);
        }
    }

    /// <summary>
    /// The live clone of the reward template; destroyDicEffAni removes it.
    /// </summary>
    GameEffectComponent needRemoveEffAni;

    /// <summary>
    /// True for the first-reward stage and false once a next reward is shown; flyGoldToUser and
    /// showLastResultView read the matching model.
    /// </summary>
    private bool isJustFirstReward;

    /// <summary>
    /// Picks a banner and sound from the payout against the spend, then shows a clone of the
    /// template flying the gold. With no payout it closes the round at once. With a payout it does
    /// not set IsFinish; in this view GOD_FINISH_ALL_ANI is what does.
    /// </summary>
    private void showLastResultView(bool isJustFirst)
    {
        long rewardGold = 0;
        long spendGold = Model<UserGodFirstRewardResultModel>.Self.Vo.spend_gold;

        if (isJustFirst)
        {
            rewardGold = Model<UserGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold;
        }
        else
        {
            rewardGold = Model<UserGodNextRewardModel>.Self.Vo.all_reward_view_gold;
        }

        // Both operands are long, so the quotient is a whole number before the conversion to
        // float: 550 over 100 gives 5, which selects rewardv2.
        float rate = rewardGold / spendGold;

        var type = E_RewardEffectType.zhongjiangle;

        // For a next reward this check comes before the rate checks, so any positive all_bet_gold
        // picks rewardv4 whatever the rate.
        if (!isJustFirst && Model<UserGodNextRewardModel>.Self.Vo.all_bet_gold > 0)
        {
            currentRewardView = rewardv4;
            Singleton<AudioManager>.Self.playSound(E_SoundId.dazhuantezhuan);

            type = E_RewardEffectType.dazhuantezhuan;
        }
        else if (rate < 1)
        {
            currentRewardView = rewardv1;

            if (rewardGold > 0)
            {
                Singleton<AudioManager>.Self.playSound(E_SoundId.zhongjiangle);
            }

            type = E_RewardEffectType.zhongjiangle;
        }
        else if (rate >= 1 && rate < 6)
        {
            currentRewardView = rewardv2;

            Singleton<AudioManager>.Self.playSound(E_SoundId.zuanfanle);

            type = E_RewardEffectType.zhuanfanle;
        }
        else if (rate >= 6)
        {
            currentRewardView = rewardv3;

            Singleton<AudioManager>.Self.playSound(E_SoundId.dazhuantezhuan);
            type = E_RewardEffectType.dazhuantezhuan;
        }

        // The template is cloned under the same parent with copied transform values, so the
        // template itself stays unchanged for later rounds.
        if (rewardGold > 0)
        {
            needRemoveEffAni = Instantiate(currentRewardView);
            needRemoveEffAni.transform.parent = currentRewardView.transform.parent;
            needRemoveEffAni.transform.localPosition = currentRewardView.transform.localPosition;
            needRemoveEffAni.transform.position = currentRewardView.transform.position;
            needRemoveEffAni.transform.localScale = currentRewardView.transform.localScale;

            needRemoveEffAni.gameObject.SetActive(true);
            needRemoveEffAni.flyGold(rewardGold, type);

            // In auto mode the clone is told to close by itself.
            needRemoveEffAni.IsAutoClose = isAuto;
        }
        else
        {
            IsFinish = true;
        }
    }
    
    /// <summary>
    /// In auto mode a positive payout requests the next reward, and its result returns through the
    /// GAME_GOD_SHOW_NEXT_REWARD_RESULT message. In manual mode it opens the reward panel with the
    /// amount.
    /// </summary>
    private void showRewardView(long reward_gold)
    {
        if (isAuto)
        {
            if (reward_gold <= 0)
            {
                IsFinish = true;
                
                doStart();
            }
            else
            {
                Model<UserGodNextRewardModel>.Self.sendToGetNextReward(() =>
                {
                    int rewardItem = Model<UserGodNextRewardModel>.Self.Vo.reward_item;
                    EventManager.dispatchMsg("GAME_GOD_SHOW_NEXT_REWARD_RESULT", rewardItem);
                });
            }
        }
        else
        {
            if (reward_gold > 0)
            {
                rewardView.gameObject.SetActive(true);
                rewardView.showRewardInfoView(reward_gold);
            }
            else
            {
                IsFinish = true;
            }
        }
    }

    /// <summary>
    /// Lights the seat for each god id from 1 to 5 that appears in the first reward's cards.
    /// </summary>
    private void hightLightGodCard()
    {
        List<int> cards = Model<UserGodFirstRewardResultModel>.Self.getFirstRewardCard();

        if (cards.Count <= 0)
        {
            return;
        }

        if (cards.Contains(1))
        {
            god1.showLightItem();
        }

        if (cards.Contains(2))
        {
            god2.showLightItem();
        }

        if (cards.Contains(3))
        {
            god3.showLightItem();
        }

        if (cards.Contains(4))
        {
            god4.showLightItem();
        }

        if (cards.Contains(5))
        {
            god5.showLightItem();
        }
    }

    /// <summary>
    /// Clears the highlight on all five seats; clearRewardView calls it at the start of each round.
    /// </summary>
    private void closeGodHightLightView()
    {
        god1.clearLightItem();
        god2.clearLightItem();
        god3.clearLightItem();
        god4.clearLightItem();
        god5.clearLightItem();
    }

    /// <summary>
    /// reward_item is expected to be 1 to 6, one for each entry in godResultViewList. When the
    /// animation ends, the next-reward result banner follows.
    /// </summary>
    private void showSuperGodResultView(int superGodLevel, bool isAuto = false)
    {
        clearGodResultView();

        int viewIndex = superGodLevel - 1;

        godResultViewList[viewIndex].show((obj) =>
        {
            showLastResultView(false);
        });
    }

    /// <summary>
    /// A timed sequence: clear the god views after 2 seconds, show the result, then after 2 more
    /// seconds remove the banner clone and start another round.
    /// </summary>
    IEnumerator waitToCloseGoldView()
    {
        yield return new WaitForSeconds(2f);

        clearGodResultView();
        showLastResultView(false);

        this.StartCoroutine(waitToCloseLastResultView());
    }

    IEnumerator waitToCloseLastResultView()
    {
        yield return new WaitForSeconds(2f);

        destroyDicEffAni();

        doStart();
    }

    private void destroyDicEffAni()
    {
        // needRemoveEffAni is a copy of currentRewardView, so destroying it keeps the shared
        // reward view for later rounds.
        if (needRemoveEffAni != null)
        {
            needRemoveEffAni.gameObject.SetActive(false);
            Destroy(needRemoveEffAni.gameObject);
        }
    }

    /// <summary>
    /// Hides all six super-god animations and both light effects on every card.
    /// </summary>
    private void clearGodResultView()
    {
        foreach (var view in godResultViewList)
        {
            view.hide();
        }

        // FindAll is used only to visit each card; the lambda returns true and the returned list
        // is discarded.
        godCardList.FindAll((item) =>
        {
            item.hideLishtEffect();
            item.hideLishtEffect2();
            return true;
        });
    }

    /// <summary>
    /// Hides the four reward templates and clears the seat highlights.
    /// </summary>
    private void clearRewardView()
    {
        rewardViewList.FindAll((item) =>
        {
            item.gameObject.SetActive(false);
            return true;
        });
        
        closeGodHightLightView();
    }


    /// <summary>
    /// Shows the earlier win rate from UserGodModel followed by a multiplier suffix.
    /// </summary>
    private void upadteBeforeRate()
    {
        beforeRewardRateTextDesc.text = Model<UserGodModel>.Self.Vo.before_win_rate + "倍";
    }

    private void updateBetRecord()
    {
        updateBetValText();
        updateSuperBetUser();
        updateScrollRewardMsg();
    }

    /// <summary>
    /// Builds the cards, fetches the bet info asynchronously for the bet record, and shows the
    /// saved level and balance. It then fills rewardViewList for clearRewardView.
    /// </summary>
    private void initView()
    {
        upadteBeforeRate();
        updateCardItems();

        Model<UserGodBetModel>.Self.getGodBetInfo(() =>
        {
            updateBetRecord();
        });

        updateGoldView(Model<UserGodModel>.Self.Vo.current_level);
        updateUserData();

        rewardViewList.Add(rewardv1);
        rewardViewList.Add(rewardv2);
        rewardViewList.Add(rewardv3);
        rewardViewList.Add(rewardv4);

        winNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();
    }

    /// <summary>
    /// Shows the real balance plus virtualGold, along with the bet value and today's winnings.
    /// </summary>
    private void updateUserData()
    {
        long finalGold = Model<PlayerModel>.Self.Vo.Gold + virtualGold;
        userGoldText.Number = finalGold;

        updateBetValText();

        winNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();
    }

    /// <summary>
    /// When no bet info is loaded yet, shows 0 and fills in the value once the fetch returns.
    /// </summary>
    private void updateBetValText()
    {
        if (Model<UserGodBetModel>.Self.Vo == null)
        {
            betValText.Number = 0;
            Model<UserGodBetModel>.Self.getGodBetInfo(() =>
            {
                betValText.Number = Model<UserGodBetModel>.Self.Vo.bet_val;
            });
        }
        else
        {
            betValText.Number = Model<UserGodBetModel>.Self.Vo.bet_val;
        }
    }

    /// <summary>
    /// Runs only while the list is empty: the template becomes card 0, and nineteen clones under
    /// the same parent make twenty in all.
    /// </summary>
    private void updateCardItems()
    {
        if (godCardList.Count == 0)
        {
            godCardList.Add(godCard);
            for (int index = 1; index < 20; index++)
            {
                GodCardItem card = GameObject.Instantiate(godCard);
                card.transform.SetParent(godCard.transform.parent);
                card.transform.localScale = Vector3.one;
                card.transform.localPosition = Vector3.zero;
                godCardList.Add(card);
            }
        }
    }
}
