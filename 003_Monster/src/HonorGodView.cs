/*
 * Runs a screen where the player stakes gold at a chosen bet tier, twenty cards flip to reveal a
 * result, the matching god seats light up and a tiered reward effect shows the winnings. doStart
 * checks the balance, clears the board and asks UserHonorGodFirstRewardResultModel for a result;
 * its callback runs startGameAnimator, which flips the cards and then calls showMidGoldCardLight
 * through showFirstResult. Winnings go either to the manual reward panel or, in auto mode, to a
 * follow-up request whose message ends in showSuperGodResultView and showLastResultView. A round
 * ends by setting IsFinish to true, which restores the shown balance, lifts the input mask and, in
 * auto mode, starts the next round. isFinish gates new rounds and tier changes, and virtualGold
 * shows the stake as already spent until the round ends.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Core;
using AppSettings;
using Monster;
using UnityEngine;
using UnityEngine.UI;
using AppSettings.Code.Monster.Module.JoyGod.Component;

public class HonorGodView : View {

    public Text goldNum;

    public Image goldRankImg1;
    public Image goldRankImg2;
    public Image goldRankImg3;
    public Image processImg;

    public GameObject flyGoldObj;

    public Text userNameText;
    public Text vipLevel;
    public GameObject scrollView;
    public Image userImage;
    public Image userFrame;

    public GameEffectLayer gameEffectLayer;

    public GameObject superBetUser;
    public HonorGodRewardView rewardView;
    public Text beforeRewardRateTextDesc;
    private List<EffectViewComponent> godResultViewList = new List<EffectViewComponent>();
    public EffectViewComponent nextGodRewardResultAniView1;
    public EffectViewComponent nextGodRewardResultAniView2;
    public EffectViewComponent nextGodRewardResultAniView3;
    public EffectViewComponent nextGodRewardResultAniView4;
    public EffectViewComponent nextGodRewardResultAniView5;
    public EffectViewComponent nextGodRewardResultAniView6;
    public NumberChangeer betValText;
    public SuperGodItem god1;
    public SuperGodItem god2;
    public SuperGodItem god3;
    public SuperGodItem god4;
    public SuperGodItem god5;
    public NumberChangeer userGoldText;
    public Text currentGoldLevel;
    public HonorGodCardItem godCard;
    public Text scrollViewMsgText;
    public GameObject startBtn;
    public GameObject autoBtn;

    public GameObject skipCardAniGob;
    /// <summary>
    /// False from doStart until the round's end steps complete; doStart and both tier buttons do
    /// nothing while it is false, and checkBeforeResult also clears it when an unpaid reward is
    /// waiting.
    /// </summary>
    private bool isFinish = true;
    /// <summary>
    /// Bet tier, used as the ID passed to GameConfigHonourCallBetSettings.Get; doStart stakes that
    /// entry's gold_bet, and the tier buttons move it within the configured IDs.
    /// </summary>
    private int curr_gold_level = 1;
    /// <summary>
    /// Filled once by updateCardItems with exactly twenty cards; resetCardToStart and the view
    /// array in startGameAnimator index it by position.
    /// </summary>
    private List<HonorGodCardItem> godCardList = new List<HonorGodCardItem>();
    /// <summary>
    /// Starts true, so all cards flip together until GAME_GOD_SKIP_CARD_ANI_BTN turns staggering
    /// on; it follows the visibility of the skip button's mark child.
    /// </summary>
    private bool isSkipCardAni = true;

    /// <summary>
    /// Tier view chosen by showLastResultView; it is the template that gets copied, not the object
    /// that is shown.
    /// </summary>
    private GameEffectComponent currentRewardView;
    public GameEffectComponent rewardv1;        //大奖(奖励倍数<1)
    public GameEffectComponent rewardv2;        //一般大奖(奖励倍数>=1，<6)
    public GameEffectComponent rewardv3;        //超级大奖(奖励倍数>=6)
    public GameEffectComponent rewardv4;        //大转弹转
    private List<GameEffectComponent> rewardViewList = new List<GameEffectComponent>();

    private int autoStepIndex;



    public GameObject normatlStartBtn;
    public GameObject autoStartBtn;
    public GameObject noItem;

    public GameObject maskObj;

    public Text winGold;

    /// <summary>
    /// True when the latest result came from the first-reward model; flyGoldToUser reads it to pick
    /// which model's all_reward_view_gold decides whether gold flies.
    /// </summary>
    private bool isJustFirstReward;

    /// <summary>
    /// Order matters: the fly-gold start position is cached before any round moves the object,
    /// events are registered before initView's requests can answer, and initComponent fills the six
    /// result views before any result can index them. checkBeforeResult runs after these so it can
    /// hold isFinish false if a reward was left unpaid, and the mask is still lifted afterwards.
    /// </summary>
    private void Start () {


        Model<PlayerModel>.Self.getUserIcon (userImage, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
        Model<PlayerModel>.Self.getUserIconBorder (userFrame, Model<PlayerModel>.Self.Vo.avatarBorder);
        userNameText.text = Model<PlayerModel>.Self.Vo.userName;
        vipLevel.text     = "vip" + Model<PlayerModel>.Self.Vo.VipLv;
        curr_gold_level   = Model<UserHonorGodModel>.Self.Vo.current_level;
        flyGoldObj.SetActive(false);
        orgFlyGoldPos = flyGoldObj.transform.position - Vector3.zero;
        initEvent();
        initView();
        initComponent();
        checkBeforeResult();
        maskObj.SetActive(false);
    }

    private bool isNeedCheckBefore;
    /// <summary>
    /// Counts down the delay set by checkBeforeResult; with the post-decrement, a start value of 20
    /// reaches the zero test on the twenty-first fixed step, after which the unpaid result is
    /// replayed through startGameAnimator once.
    /// </summary>
    private void FixedUpdate () {
        if (isNeedCheckBefore) {//修复获取不到的问题
            if(checkBeforeResultUpFixTime-- == 0) {
                isNeedCheckBefore = false;
                startGameAnimator();
            }
        }
    }

    /// <summary>
    /// Fills the single featured entry from the first item of the rank model's BaseVos and stops
    /// after it; an empty model hides the entry and shows the empty-state object instead.
    /// </summary>
    private void updateSuperBetUser () {
        if (Model<UserHonorGodLimitRankModel>.Self.BaseVos.Count <= 0) {
            superBetUser.SetActive(false);
            noItem.SetActive (true);//    暂无存在
            return;
        }
        noItem.SetActive(false);
        superBetUser.SetActive(true);
        foreach (KeyValuePair<int, BaseVo> item in Model<UserHonorGodLimitRankModel>.Self.BaseVos) {
            var baseVo = item.Value as UserGodLimitRankVo;
            superBetUser.transform.Find ("name").GetComponent<Text> ().text = baseVo.user_name + "";
            superBetUser.transform.Find ("numBg/num").GetComponent<Text> ().text = baseVo.ShortRewardGold;
            var img = (superBetUser.transform.Find ("iconPrefab/mask/icon")).GetComponent<Image>();
            var frame = (superBetUser.transform.Find("iconPrefab/frame")).GetComponent<Image>();
            Model<PlayerModel>.Self.getUserIcon (img, baseVo.avatar, baseVo.head_url);
            break;
        }
    }

    /// <summary>
    /// Unlocks up to three milestone icons by comparing the accumulated spend against the gold_cost
    /// of configuration entries 100901 to 100903, and sizes the progress bar in segments: below the
    /// first milestone it spans 0 to 60, then 60 plus a share of 90, then 150 plus a share of 100,
    /// and past the third it grows from 250. For example, spending half of the first milestone's
    /// cost gives a width of 30.
    /// </summary>
    private void updataGoldRank () {
        float spendGold = Model<UserHonorGodDataRedModel>.Self.Vo.spend_gold;
        var p1 = Model<ConfigHonorGodRewardModel>.Self.getDataById (100901);
        var p2 = Model<ConfigHonorGodRewardModel>.Self.getDataById (100902);
        var p3 = Model<ConfigHonorGodRewardModel>.Self.getDataById (100903);
        float showWidth = 0;
        // Each branch enables clicks and the effect child for the reached milestones and disables
        // the rest, so a lower spend also locks icons again.
        if (spendGold >= p3.gold_cost) {
            goldRankImg1.Get<ClickEvent> ().enabled = true;
            goldRankImg1.transform.Find ("effect").gameObject.SetActive (true);
            goldRankImg2.Get<ClickEvent> ().enabled = true;
            goldRankImg2.transform.Find ("effect").gameObject.SetActive (true);
            goldRankImg3.Get<ClickEvent> ().enabled = true;
            goldRankImg3.transform.Find ("effect").gameObject.SetActive (true);
            // Beyond the top milestone the bar grows by 20 for each 10000000000 spent, with no
            // upper bound in this code.
            showWidth = 250 + (spendGold / 10000000000.0f) * 20;
        } else if (spendGold < p3.gold_cost && spendGold >= p2.gold_cost) {
            goldRankImg1.Get<ClickEvent> ().enabled = true;
            goldRankImg1.transform.Find ("effect").gameObject.SetActive (true);
            goldRankImg2.Get<ClickEvent> ().enabled = true;
            goldRankImg2.transform.Find ("effect").gameObject.SetActive (true);
            goldRankImg3.Get<ClickEvent> ().enabled = false;
            goldRankImg3.transform.Find ("effect").gameObject.SetActive (false);
            // The share here is spend over the third milestone's cost, so on entering this band it
            // already adds a nonzero part of 100 to the base of 150.
            showWidth = 150 + (spendGold / p3.gold_cost) * 100;
        } else if (spendGold < p2.gold_cost && spendGold >= p1.gold_cost) {
            goldRankImg1.Get<ClickEvent> ().enabled = true;
            goldRankImg1.transform.Find ("effect").gameObject.SetActive (true);
            goldRankImg2.Get<ClickEvent> ().enabled = false;
            goldRankImg2.transform.Find ("effect").gameObject.SetActive (false);
            goldRankImg3.Get<ClickEvent> ().enabled = false;
            goldRankImg3.transform.Find ("effect").gameObject.SetActive (false);
            showWidth = 60 + (spendGold / p2.gold_cost) * 90;
        } else {
            goldRankImg1.Get<ClickEvent> ().enabled = false;
            goldRankImg1.transform.Find ("effect").gameObject.SetActive (false);

            goldRankImg2.Get<ClickEvent> ().enabled = false;
            goldRankImg2.transform.Find ("effect").gameObject.SetActive (false);

            goldRankImg3.Get<ClickEvent> ().enabled = false;
            goldRankImg3.transform.Find ("effect").gameObject.SetActive (false);
            showWidth = (spendGold / p1.gold_cost) * 60;
        }
        // Height stays 14; only the width reflects progress.
        processImg.Get<RectTransform> ().sizeDelta = new Vector2 (showWidth, 14);
        // The spend is truncated to long before being shortened to at most the given length for
        // display.
        goldNum.text = Functions.convertLongNum2ShortStr ((long) spendGold, 6);
    }

    /// <summary>
    /// Handler for UPDATE_HONOR_GOLD_LIMIT_RANK_DATA; refreshes the featured entry and the
    /// scrolling list from the same rank data.
    /// </summary>
    private void UPDATE_GOLD_LIMIT_RANK_DATA () {
        updateSuperBetUser ();
        updateScrollRewardMsg ();
    }

    /// <summary>
    /// Rebuilds the congratulation list: every child of the scroll content after the first is
    /// destroyed, then one copy of the hidden template text is made for each rank entry except the
    /// first, which updateSuperBetUser already shows as the featured entry.
    /// </summary>
    void updateScrollRewardMsg () {
        var index = 0;
        scrollViewMsgText.gameObject.SetActive (false);
        var srect = scrollView.GetComponent<ScrollRect> ();
        while (srect.content.childCount > 1) {
            // DestroyImmediate removes the child at once so childCount drops on each pass; Destroy
            // is deferred to the end of the frame, so with it the count would never fall and the
            // loop would not end.
            DestroyImmediate(srect.content.transform.GetChild(1).gameObject);
        }
        foreach (var item in Model<UserHonorGodLimitRankModel>.Self.BaseVos) {
            var baseVo = item.Value as UserGodLimitRankVo;
            if (index++ == 0) {
                continue;
            }
            var tempObj = Instantiate (scrollViewMsgText);
            tempObj.gameObject.SetActive (true);
            tempObj.text = "恭喜<color=#67EF60>" + baseVo.user_name + "</color>获得了<color=#F9AB77>" + baseVo.ShortRewardGold + "金币</color>";

            // Copies are parented next to the template and reset to unit scale and zero local
            // position, leaving their placement to the parent.
            tempObj.transform.SetParent (scrollViewMsgText.transform.parent);
            tempObj.transform.localScale = Vector3.one;
            tempObj.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// The order fixes the mapping used by showSuperGodResultView: result level n shows the view at
    /// index n - 1, so levels 1 to 6 are valid.
    /// </summary>
    private void initComponent () {
        godResultViewList.Add (nextGodRewardResultAniView1);
        godResultViewList.Add (nextGodRewardResultAniView2);
        godResultViewList.Add (nextGodRewardResultAniView3);
        godResultViewList.Add (nextGodRewardResultAniView4);
        godResultViewList.Add (nextGodRewardResultAniView5);
        godResultViewList.Add (nextGodRewardResultAniView6);
    }

    /// <summary>
    /// Handler for the sendKeep event: acts only when obj2 is E_Cmd.GAME_GOD_START, then reads obj1
    /// as a bool that picks auto mode (true) or a single round (false); a non-bool obj1 with that
    /// command would throw on the cast.
    /// </summary>
    private void startGame (object obj1, object obj2) {
        if (!(obj2 is E_Cmd)) {
            return;
        }
        var isTrue = (bool) obj1;
        var msg = (E_Cmd) obj2;
        if (msg != E_Cmd.GAME_GOD_START) {
            return;
        }
        if (isTrue) {
            startToAuto ();
        } else {
            doStart ();
        }
    }

    /// <summary>
    /// Switches the buttons to the auto state before starting; in auto mode the IsFinish setter and
    /// showRewardView keep starting rounds until cancleAuto runs or the balance is short.
    /// </summary>
    private void startToAuto () {
        isAuto = true;
        normatlStartBtn.gameObject.SetActive(false);
        autoBtn.gameObject.SetActive(true);
        doStart();
    }

    private void cancleAuto () {
        isAuto = false;
        autoBtn.gameObject.SetActive(false);
        normatlStartBtn.gameObject.SetActive(true);
    }

    private void clearAllEffect () {
        gameEffectLayer.clearAll ();
    }

    /// <summary>
    /// Stake of the current tier, read from its bet settings entry.
    /// </summary>
    private int needMoney () {
        var setting = GameConfigHonourCallBetSettings.Get(curr_gold_level);
        return setting.gold_bet;
    }

    private bool isAuto;
    /// <summary>
    /// Added to the model's gold by updateUserData; doStart sets it to minus the stake so the shown
    /// balance drops at once, and the IsFinish setter resets it to 0 when the round ends.
    /// </summary>
    private int  virtualGold;
    /// <summary>
    /// Ignored while a round is running. When the coin check fails (it is asked to show its pop-up)
    /// auto mode is cancelled and the mask lifted, so an auto run stops on a short balance.
    /// Otherwise the board is cleared, isFinish goes false and the mask blocks input until the
    /// round ends; the card flip starts only in the callback of startGodReward.
    /// </summary>
    private void doStart () {
        if (!isFinish) {
            return;
        }
        // Until a follow-up result is shown, the round's payout is read from the first-reward
        // model.
        isJustFirstReward = true;
        var needCoin = needMoney ();
        if (!Model<PlayerModel>.Self.isCoinEnough (needCoin, needPopUp : true)) {
            if(isAuto)
            cancleAuto();
            maskObj.SetActive(false);
            return;
        }
        virtualGold = -needCoin;
        updateUserData ();
        clearAllEffect ();
        clearRewardView ();
        clearGodResultView ();
        isFinish = false;
        maskObj.SetActive (true);
        Model<UserHonorGodFirstRewardResultModel>.Self.startGodReward (curr_gold_level, () => {
            startGameAnimator ();
        });
    }

    private void GAME_GOD_CANCLE_AUTO () {
        cancleAuto ();
    }

    /// <summary>
    /// Raises the tier by one unless the next tier needs a higher VIP level, in which case a tip is
    /// shown and nothing changes; past the last configured ID it wraps to tier 1. Example: at tier
    /// 3 with no entry for 4, the tier becomes 1.
    /// </summary>
    private void GAME_GOD_ADD_GOLD_LEVEL_BTN () {
        if (!isFinish) {
            return;
        }
        var config = GameConfigHonourCallBetSettings.Get(curr_gold_level + 1);
        if (config != null) {
            if (config.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv) {
                Singleton<UIManager>.Self.popTip("需要VIP" + config.vip_lvl + "才能切换到下个档位");
                return;
            }
            curr_gold_level += 1;
            updateGoldView();
        } else {
            curr_gold_level = 1;
            updateGoldView();
        }
        GameAudio.playJoyConditionAudio(curr_gold_level);
    }

    /// <summary>
    /// Lowers the tier by one; below the first configured ID it wraps to the highest ID whose
    /// vip_lvl the player meets, starting from 1 so tier 1 is the fallback. Example: IDs 1 to 5
    /// where 4 and 5 need a higher VIP than the player's give tier 3 after wrapping down from 1.
    /// </summary>
    private void GAME_GOD_SUB_GOLD_LEVEL_BTN () {
        if (!isFinish) {
            return;
        }
        var config = GameConfigHonourCallBetSettings.Get(curr_gold_level - 1);
        if (config != null) {
            curr_gold_level -= 1;
            updateGoldView();
        } else {
            var lastMax = 1;
            foreach (var item in GameConfigHonourCallBetSettings.GetAll()) {
                if (item.vip_lvl <= Model<PlayerModel>.Self.Vo.VipLv) {
                    if (lastMax < item.ID) {
                        lastMax = item.ID;
                    }
                }
            }
            curr_gold_level = lastMax;
            updateGoldView();
        }
        GameAudio.playJoyConditionAudio(curr_gold_level);
    }

    private void GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL () {
        destroyDicEffAni();
    }

    private void GAME_GOD_PLAY_GUIDE_PAGE () {
        Singleton<UIManager>.Self.openModule("GodInfo");
    }
    private void GAME_GOD_PLAY_RANK_PAGE () {
        Singleton<UIManager>.Self.openModule("GodBetInfo");
    }

    /// <summary>
    /// Entry point for the follow-up result message. In auto mode the value is ignored and
    /// reward_item of the next-reward model picks the result view directly. Otherwise type 0
    /// replays the first-round result and any other value shows the god result view;
    /// isJustFirstReward records which model the payout now comes from.
    /// </summary>
    private void GAME_GOD_SHOW_NEXT_REWARD_RESULT (int type) {
        if (isAuto) {
            showSuperGodResultView (Model<UserHonorGodNextRewardModel>.Self.Vo.reward_item, true);
            return;
        }
        var a = type == 0;
        isJustFirstReward = a;
        if (a) {
            showLastResultView (a);
        } else {
            showSuperGodResultView (Model<UserHonorGodNextRewardModel>.Self.Vo.reward_item);
        }
    }

    /// <summary>
    /// Closes the god result views and shows the reward effect for the follow-up result.
    /// </summary>
    private void GAME_GOD_CLEAR_SUPER_GOD_VIEW () {
        clearGodResultView ();
        showLastResultView (false);
    }

    /// <summary>
    /// Toggles the mark under the skip button and sets isSkipCardAni to its new visibility, so the
    /// flag and the icon stay matched.
    /// </summary>
    private void GAME_GOD_SKIP_CARD_ANI_BTN () {
        var isShow = !skipCardAniGob.transform.Find("mark").gameObject.activeSelf;
        skipCardAniGob.transform.Find("mark").gameObject.SetActive(isShow);
        isSkipCardAni = isShow;
        Debug.Log("跳过翻牌"+ isSkipCardAni);
    }

    /// <summary>
    /// Removes the EventManager actions added in initEvent so events raised after this view is
    /// destroyed do not call into it; any new addAction there needs a matching removeAction here.
    /// </summary>
    protected override void OnDestroy () {
        base.OnDestroy ();
        EventManager.removeAction ("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
        EventManager.removeAction ("GAME_HONOR_GOD_CANCLE_AUTO", GAME_GOD_CANCLE_AUTO);
        EventManager.removeAction ("GAME_HONOR_GOD_ADD_GOLD_LEVEL_BTN", GAME_GOD_ADD_GOLD_LEVEL_BTN);
        EventManager.removeAction ("GAME_HONOR_GOD_SUB_GOLD_LEVEL_BTN", GAME_GOD_SUB_GOLD_LEVEL_BTN);
        EventManager.removeAction ("GAME_HONOR_GOD_CLEAR_LAST_RESULT_VIEW_MODAL", GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL);
        EventManager.removeAction ("GAME_HONOR_GOD_PLAY_GUIDE_PAGE", GAME_GOD_PLAY_GUIDE_PAGE);
        EventManager.removeAction ("GAME_HONOR_GOD_PLAY_RANK_PAGE", GAME_GOD_PLAY_RANK_PAGE);
        EventManager.removeAction ("GAME_HONOR_GOD_CLEAR_SUPER_GOD_VIEW", GAME_GOD_CLEAR_SUPER_GOD_VIEW);
        EventManager.removeAction ("HONOR_GOD_FINISH_ALL_ANI", GOD_FINISH_ALL_ANI);
        EventManager.removeAction ("GAME_HONOR_GOD_SKIP_CARD_ANI_BTN", GAME_GOD_SKIP_CARD_ANI_BTN);
        EventManager.removeAction ("HONOR_GOD_OPEN_LAST_RESULT", GOD_OPEN_LAST_RESULT);
        EventManager.removeAction ("UPDATE_HONOR_GOLD_LIMIT_RANK_DATA", UPDATE_GOLD_LIMIT_RANK_DATA);
        EventManager.removeAction ("GAME_PAYFINISH", GAME_PAYFINISH);
    }

    /// <summary>
    /// GREENFRUIT_REFRESH_RED_PROCESS refreshes the milestone bar, sendKeep carries start requests
    /// into startGame, and both HONOR_GOD_FINISH_ALL_ANI and AUTO_CLOSE_REWARD_EFFECT end the round
    /// through GOD_FINISH_ALL_ANI.
    /// </summary>
    private void initEvent () {
        onEvent (E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS, updataGoldRank);
        EventManager.addAction ("HIDDEN_REWARD_EFFECT", HIDDEN_REWARD_EFFECT);
        EventManager.addAction ("UPDATE_HONOR_GOLD_LIMIT_RANK_DATA", UPDATE_GOLD_LIMIT_RANK_DATA);
        onMsg ("GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT", GAME_GOD_SHOW_NEXT_REWARD_RESULT);
        onEvent ((int) E_Cmd.sendKeep, startGame);
        EventManager.addAction ("GAME_HONOR_GOD_CANCLE_AUTO", GAME_GOD_CANCLE_AUTO);
        EventManager.addAction ("HONOR_GOD_FINISH_ALL_ANI", GOD_FINISH_ALL_ANI);
        onEvent (E_Cmd.AUTO_CLOSE_REWARD_EFFECT, GOD_FINISH_ALL_ANI);
        EventManager.addAction ("GAME_HONOR_GOD_ADD_GOLD_LEVEL_BTN", GAME_GOD_ADD_GOLD_LEVEL_BTN);
        EventManager.addAction ("GAME_HONOR_GOD_SUB_GOLD_LEVEL_BTN", GAME_GOD_SUB_GOLD_LEVEL_BTN);
        EventManager.addAction ("HONOR_GOD_OPEN_LAST_RESULT", GOD_OPEN_LAST_RESULT);
        EventManager.addAction ("GAME_HONOR_GOD_CLEAR_LAST_RESULT_VIEW_MODAL", GAME_GOD_CLEAR_LAST_RESULT_VIEW_MODAL);
        EventManager.addAction ("GAME_HONOR_GOD_PLAY_GUIDE_PAGE", GAME_GOD_PLAY_GUIDE_PAGE);
        EventManager.addAction ("GAME_HONOR_GOD_PLAY_RANK_PAGE", GAME_GOD_PLAY_RANK_PAGE);
        EventManager.addAction ("GAME_PAYFINISH", GAME_PAYFINISH);
        EventManager.addAction ("GAME_HONOR_GOD_CLEAR_SUPER_GOD_VIEW", GAME_GOD_CLEAR_SUPER_GOD_VIEW);
        EventManager.addAction ("GAME_HONOR_GOD_SKIP_CARD_ANI_BTN", GAME_GOD_SKIP_CARD_ANI_BTN);
    }

    /// <summary>
    /// Refreshes the shown balance after a payment, still subtracting any stake held in
    /// virtualGold.
    /// </summary>
    private void GAME_PAYFINISH () {
        updateUserData ();
    }

    /// <summary>
    /// Relies on the twenty cards built by updateCardItems; a shorter list would throw.
    /// </summary>
    private void resetCardToStart () {
        for (int i = 0; i < 20; i++) {
            godCardList[i].resetCard ();
        }
    }

    /// <summary>
    /// Ends the round through the IsFinish setter so the end-of-round steps run, not just the flag
    /// change.
    /// </summary>
    private void GOD_FINISH_ALL_ANI () {
        IsFinish = true;
    }

    /// <summary>
    /// A nonzero argument shows that tier's stake without changing curr_gold_level; initView uses
    /// this with the level stored in UserHonorGodModel.
    /// </summary>
    private void updateGoldView (int curr_level = 0) {
        if (curr_level != 0) {
            currentGoldLevel.text = GameConfigHonourCallBetSettings.Get (curr_level).gold_bet + "";
        } else {
            currentGoldLevel.text = GameConfigHonourCallBetSettings.Get (curr_gold_level).gold_bet + "";
        }
    }

    /// <summary>
    /// Setting true does not take effect at once: the flag, the mask, the balance reset and the
    /// auto restart happen in the callback passed to flyGoldToUser. Setting false applies directly.
    /// Because doStart checks isFinish, the auto restart only works because the flag is set inside
    /// that callback first.
    /// </summary>
    public bool IsFinish {
        get { return isFinish; }

        set {
            if (value) {
                flyGoldToUser (()=> {
                    maskObj.SetActive(false);
                    isFinish = value;
                    if(isFinish) {
                        virtualGold = 0;
                        updateUserData ();
                    }
                    if (isFinish && isAuto) {
                        doStart();
                    }
                });
                return;
            }
            isFinish = value;
        }
    }
    /// <summary>
    /// Callback held between flyGoldToUser and goldFlyFinish.
    /// </summary>
    private Action flyCb;
    /// <summary>
    /// Puts the fly object back at its cached start and checks the payout of whichever model
    /// isJustFirstReward names: with a positive payout the object is shown and goldFlyFinish runs
    /// straight away, otherwise the callback is called directly. Either way the callback runs
    /// before this method returns.
    /// </summary>
    private void flyGoldToUser (Action cb) {
        flyCb = cb;
        flyGoldObj.transform.position = orgFlyGoldPos;
        
        long flagGold= 0;
        if (isJustFirstReward) {
            flagGold = Model<UserHonorGodFirstRewardResultModel> .Self.Vo.all_reward_view_gold;
        } else {
            flagGold = Model<UserHonorGodNextRewardModel>.Self.Vo.all_reward_view_gold;
        }
        if(flagGold > 0) {
            flyGoldObj.SetActive(true);
            goldFlyFinish();
        } else {
            cb();
        }

    }

    Vector3 orgFlyGoldPos;

    /// <summary>
    /// Hides the fly object, runs the stored end-of-round callback and refreshes the balance once
    /// more after it.
    /// </summary>
    private void goldFlyFinish () {
        flyGoldObj.SetActive (false);
        flyCb ();
        updateUserData ();
    }
    private void HIDDEN_REWARD_EFFECT () {

    }

    /// <summary>
    /// For each card index in gods_index, lights that card and sends a projectile to the seat of
    /// its god; each arrival lights the seat and plays a burst. When the arrival count equals the
    /// number of indices, flyFinishCallback is scheduled 0.3 seconds later. With no indices the
    /// round ends at once and no projectile is sent.
    /// </summary>
    private void showMidGoldCardLight () {
        int lastCount = Model<UserHonorGodFirstRewardResultModel>.Self.Vo.gods_index.Count;
        int currIndex = 0;
        // An empty list would otherwise leave the round open, since no arrival would ever reach
        // the count.
        if(Model<UserHonorGodFirstRewardResultModel>.Self.Vo.gods_index.Count <= 0) {
            IsFinish = true;
        }
        // Tracks god IDs that already got the looping effect, so a god hit by several cards gets
        // it once while every hit still counts toward lastCount.
        Dictionary<int,bool> exists = new Dictionary<int, bool>();
        
        foreach (var item in Model<UserHonorGodFirstRewardResultModel>.Self.Vo.gods_index) {
            godCardList[item].showLightEffect ();

            var targetPos = getGodSeatPos(godCardList[item].GodItemId);
            float time = 100;
            Singleton<AudioManager>.Self.playSound(E_SoundId.summon_gold_card);
            // The callback captures item, the foreach variable, which C# 5 and later make fresh on
            // each pass, so each arrival refers to its own card.
            gameEffectLayer.showFlyEffectSpeed(godCardList[item].transform.position, targetPos, "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhzidan", time,(obj)=>{
                currIndex++;
                var godItem = getSuperGodItem(godCardList[item].GodItemId);
                godItem.showLightItem ();
                gameEffectLayer.showEffectOnce (godItem.transform.position, "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhongjiangbao", 1.0f);
                if (currIndex == lastCount) {
                    this.Invoke("flyFinishCallback",0.3f);
                }
                if (exists.ContainsKey(godCardList[item].GodItemId)) {
                    return;
                }
                exists.Add(godCardList[item].GodItemId,true);
                gameEffectLayer.showEffectForever (godItem.transform.position, "Art/Effect/fx_wb/Fx_mrfz_ui_anniu2", 1.0f);
            });
        }
    }

    /// <summary>
    /// Runs after all projectiles land: a positive first payout goes to showRewardView, otherwise
    /// the round ends without a reward.
    /// </summary>
    private void flyFinishCallback () {
        if (Model<UserHonorGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold > 0) {
            showRewardView (Model<UserHonorGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold);
            return;
        }
        IsFinish = true;
    }

    /// <summary>
    /// Maps god IDs 1 to 5 to the seat fields; any other ID gives null.
    /// </summary>
    private SuperGodItem getSuperGodItem (int type) {
        switch (type) {
            case 1:
                return god1;
            case 2:
                return god2;
            case 3:
                return god3;
            case 4:
                return god4;
            case 5:
                return god5;
            default:
                return null;
        }
    }

    /// <summary>
    /// Falls back to the world origin for an unknown ID, so a projectile would then fly toward that
    /// point.
    /// </summary>
    private Vector3 getGodSeatPos (int type) {
        var god = getSuperGodItem (type);
        if (god != null) {
            return god.transform.position - Vector3.zero;
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Fixed steps left before an unpaid result is replayed; set only by checkBeforeResult.
    /// </summary>
    private int checkBeforeResultUpFixTime;
    //用于检查是否有上次没完成的奖励
    private void checkBeforeResult () {
        // A positive unreward_gold keeps isFinish false so no new round or tier change starts, and
        // makes FixedUpdate replay the stored result after 20 steps.
        if(Model<UserHonorGodModel> .Self.Vo.unreward_gold > 0) {
            isFinish = false;
            isNeedCheckBefore = true;
            checkBeforeResultUpFixTime = 20;
        } else
        isNeedCheckBefore = false;
    }

    /// <summary>
    /// Flips the cards against the view array of the first-reward model and schedules
    /// showFirstResult half a second after the last flip's delay. When isSkipCardAni is false each
    /// card adds 0.1 s, so twenty cards end at 0.2 + 2.0 = 2.2 s and the result follows at 2.7 s;
    /// when true every card uses 0.2 s and the result follows at 0.7 s.
    /// </summary>
    private void startGameAnimator () {
        clearRewardView ();
        resetCardToStart ();
        var time = 0.2f;
        for (int i = 0; i < godCardList.Count; i++) {
            if (!isSkipCardAni) {
                time += 0.1f;
            }
            // Values 1 to 5 are god IDs and use the god flip; any other value uses the plain flip.
            // view must hold at least as many entries as there are cards.
            var type = Model<UserHonorGodFirstRewardResultModel>.Self.Vo.view[i];
            godCardList[i].startTurnAnimator (0.1f, Model<UserHonorGodFirstRewardResultModel>.Self.Vo.view[i], false, time);
            if (type >= 1 && type <= 5) {
                godCardList[i].startTurnAnimatorGod (0.1f, Model<UserHonorGodFirstRewardResultModel>.Self.Vo.view[i], false, time);
            } else {
                godCardList[i].startTurnAnimator (0.1f, Model<UserHonorGodFirstRewardResultModel>.Self.Vo.view[i], false, time);
            }
        }
        Invoke("showFirstResult",time + 0.5f);
    }
    /// <summary>
    /// Lights the winning seats, then refreshes the rate text from UserHonorGodModel.
    /// </summary>
    private void showFirstResult () {
        showMidGoldCardLight();
        upadteBeforeRate();
    }

    /// <summary>
    /// Hides all god result views and shows the follow-up reward effect only when that result paid
    /// something.
    /// </summary>
    private void GOD_OPEN_LAST_RESULT () {
        foreach (var item in godResultViewList) {
            item.hide ();
        }
        if (Model<UserHonorGodNextRewardModel>.Self.Vo.all_reward_view_gold > 0) {
            showLastResultView (false);
        }
    }

    /// <summary>
    /// Picks a reward tier from payout over stake and shows a copy of that tier's view. A non-first
    /// result with all_bet_gold above zero uses rewardv4; otherwise below 1 uses rewardv1, 1 up to
    /// 6 rewardv2, and 6 or more rewardv3. A zero payout skips the effect and ends the round.
    /// </summary>
    private void showLastResultView (bool isJustFirst) {
        long rewardGold = 0;
        long spendGold = Model<UserHonorGodFirstRewardResultModel>.Self.Vo.spend_gold;
        if (isJustFirst) {
            rewardGold = Model<UserHonorGodFirstRewardResultModel>.Self.Vo.all_reward_view_gold;
        } else {
            rewardGold = Model<UserHonorGodNextRewardModel>.Self.Vo.all_reward_view_gold;
        }
        // Both operands are long, so the division truncates before the float conversion: payout
        // 5999 over stake 1000 gives 5 and selects rewardv2, and a payout below the stake gives 0.
        // The stake comes from the first-reward model in both cases.
        float showRate = rewardGold / spendGold;
        Monster.E_RewardEffectType showType = Monster.E_RewardEffectType.zhongjiangle;
        if (!isJustFirst && Model<UserHonorGodNextRewardModel>.Self.Vo.all_bet_gold > 0) { //大转弹转
            currentRewardView = rewardv4;
            Singleton<AudioManager>.Self.playSound(E_SoundId.dazhuantezhuan);
            showType = Monster.E_RewardEffectType.dazhuantezhuan;
        } else if (showRate < 1f) {
            currentRewardView = rewardv1;
            // Below 1 the sound plays only for a positive payout; showType stays zhongjiangle
            // either way.
            if (rewardGold > 0) {
                Singleton<AudioManager>.Self.playSound(E_SoundId.zhongjiangle);
                showType = Monster.E_RewardEffectType.zhongjiangle;
            }
        } else if (showRate >= 1 && showRate < 6) {
            currentRewardView = rewardv2;
            Singleton<AudioManager>.Self.playSound(E_SoundId.zuanfanle);
            showType = Monster.E_RewardEffectType.zhuanfanle;
        } else if (showRate >= 6) {
            currentRewardView = rewardv3;
            Singleton<AudioManager>.Self.playSound(E_SoundId.dazhuantezhuan);
            showType = Monster.E_RewardEffectType.dazhuantezhuan;
        }
        if (rewardGold > 0) {
            // needRemoveEffAni is a copy of currentRewardView placed over it, so closing it
            // (or destroyDicEffAni) removes the copy and the tier's view stays for the next win.
            needRemoveEffAni = Instantiate(currentRewardView);
            needRemoveEffAni.transform.parent = currentRewardView.transform.parent;
            needRemoveEffAni.transform.localPosition = currentRewardView.transform.localPosition;
            needRemoveEffAni.transform.position = currentRewardView.transform.position;
            needRemoveEffAni.transform.localScale = currentRewardView.transform.localScale;
            needRemoveEffAni.gameObject.SetActive(true);
            winGold.text = rewardGold + "";
            needRemoveEffAni.flyGold(rewardGold, showType);
            needRemoveEffAni.IsAutoClose = isAuto;
        } else {
            IsFinish = true;
        }


        
    }

    /// <summary>
    /// Latest copy made by showLastResultView; destroyDicEffAni deactivates and destroys it.
    /// </summary>
    private GameEffectComponent needRemoveEffAni;

    /// <summary>
    /// In auto mode a zero payout ends the round and restarts; a positive one requests the next
    /// reward and re-sends its reward_item as GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT, which in auto
    /// mode goes straight to the god result view. In manual mode a positive payout opens the reward
    /// panel and the round stays open until a later event ends it.
    /// </summary>
    private void showRewardView (long reward_gold) {
        if (isAuto) { //自动模式直接下一局
            if (reward_gold <= 0) {
                IsFinish = true;
                // If the IsFinish setter already restarted the round, isFinish is false again and
                // this call returns at once.
                doStart ();
            } else {
                Model<UserHonorGodNextRewardModel>.Self.sendToGetNextReward (() => {
                    var value = Model<UserHonorGodNextRewardModel>.Self.Vo.reward_item;
                    EventManager.dispatchMsg ("GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT", value);
                }); //获取下一条奖励结果
            }
        } else {
            if (reward_gold > 0) {
                rewardView.gameObject.SetActive (true);
                rewardView.showRewardInfoView (reward_gold);
            } else {
                IsFinish = true;
            }
        }
    }

    /// <summary>
    /// Lights the seat of each god ID 1 to 5 found in the first-reward card list; an empty list
    /// leaves every seat as it is.
    /// </summary>
    private void hightLightGodCard () {
        var list = Model<UserHonorGodFirstRewardResultModel>.Self.getFirstRewardCard ();
        if (list.Count <= 0) {
            return;
        }

        if (list.Contains (1)) {
            god1.showLightItem ();
        }
        if (list.Contains (2)) {
            god2.showLightItem ();
        }
        if (list.Contains (3)) {
            god3.showLightItem ();
        }
        if (list.Contains (4)) {
            god4.showLightItem ();
        }
        if (list.Contains (5)) {
            god5.showLightItem ();
        }
    }

    /// <summary>
    /// Clears the light on all five seats; clearRewardView calls this at the start of each round.
    /// </summary>
    private void closeGodHightLightView () {
        god1.clearLightItem ();
        god2.clearLightItem ();
        god3.clearLightItem ();
        god4.clearLightItem ();
        god5.clearLightItem ();
    }

    /// <summary>
    /// superGodLevel must be 1 to 6 to index the six views filled by initComponent. When the chosen
    /// view reports back through its callback, the follow-up reward effect is shown.
    /// </summary>
    private void showSuperGodResultView (int superGodLevel, bool isAuto = false) {
        clearGodResultView ();
        int levelIndex = superGodLevel - 1;
        godResultViewList[levelIndex].show ((obj) => {
            showLastResultView (false);
        });
    }

    /// <summary>
    /// Two chained two-second waits: close the god result and show the follow-up reward, then
    /// remove that reward copy and start the next round.
    /// </summary>
    private IEnumerator waitToCloseGoldView () {
        yield return new WaitForSeconds (2);
        clearGodResultView ();
        showLastResultView (false);
        StartCoroutine (waitToCloseLastResultView ());
    }
    private IEnumerator waitToCloseLastResultView () {
        yield return new WaitForSeconds (2);
        destroyDicEffAni();
        doStart ();
    }
    /// <summary>
    /// Deactivates before Destroy because Destroy takes effect at the end of the frame; the field
    /// keeps the destroyed reference, which Unity's overloaded null check treats as null once
    /// destruction is done.
    /// </summary>
    private void destroyDicEffAni () {
        if (needRemoveEffAni != null) {
            needRemoveEffAni.gameObject.SetActive(false);
            Destroy (needRemoveEffAni.gameObject);
        }
    }
    /// <summary>
    /// Hides the six god result views and both light effects on every card.
    /// </summary>
    private void clearGodResultView () {
        foreach (var item in godResultViewList) {
            item.hide ();
        }

        foreach (var item in godCardList) {
            item.hideLishtEffect ();
            item.hideLishtEffect2();
        }
    }

    /// <summary>
    /// Hides the four tier templates in rewardViewList and the seat lights; the shown reward copy
    /// is removed separately by destroyDicEffAni.
    /// </summary>
    private void clearRewardView () {
        foreach (var item in rewardViewList) {
            item.gameObject.SetActive (false);
        }
        closeGodHightLightView ();
    }

    /// <summary>
    /// Shows UserHonorGodModel's before_win_rate followed by the multiplier suffix.
    /// </summary>
    private void upadteBeforeRate () {
        beforeRewardRateTextDesc.text =  Model<UserHonorGodModel>.Self.Vo.before_win_rate + "倍";
    }

    private void updateBetRecord () {
        updateBetValText ();
        updateSuperBetUser();
        updateScrollRewardMsg();
    }

    /// <summary>
    /// rewardViewList is filled here, and only after that can clearRewardView hide the tier views;
    /// bet info and milestone data load asynchronously and refresh their parts in their callbacks.
    /// When showHonorGodInfo is 1 the info module opens after half a second.
    /// </summary>
    private void initView () {
        upadteBeforeRate ();
        updateCardItems ();
        Model<UserHonorGodBetModel>.Self.getGodBetInfo (() => {
            updateBetRecord();
        });
        Model<UserHonorGodDataRedModel>.Self.getInfo (updataGoldRank);
        updateGoldView (Model<UserHonorGodModel>.Self.Vo.current_level);
        updateUserData ();
        rewardViewList.Add (rewardv1);
        rewardViewList.Add (rewardv2);
        rewardViewList.Add (rewardv3);
        rewardViewList.Add (rewardv4);

        if(Model<UserHonorGodDataRedModel>.Self.showHonorGodInfo == 1)
        Timer.create(()=>{
            Singleton<UIManager>.Self.openModule("HonorGodInfo");
        },0.5f);
    }

    /// <summary>
    /// The shown balance is the model's gold plus virtualGold, so during a round it is lowered by
    /// the stake.
    /// </summary>
    void updateUserData () {
        var gold = Model<PlayerModel>.Self.Vo.Gold + virtualGold;
        userGoldText.Number = gold;
        updateBetValText();
    }

    void updateBetValText () {
    }

    /// <summary>
    /// Builds the twenty cards once: the scene card is entry 0 and nineteen copies are added under
    /// the same parent, so later calls leave the list unchanged.
    /// </summary>
    private void updateCardItems () {
        if (godCardList.Count == 0) {
            godCardList.Add (godCard);
            for (int i = 1; i < 20; i++) {
                var oneCardObj = Instantiate (godCard);
                oneCardObj.transform.SetParent (godCard.transform.parent);
                oneCardObj.transform.localScale = Vector3.one;
                oneCardObj.transform.localPosition = Vector3.zero;
                godCardList.Add (oneCardObj);
            }
        }
    }
}
