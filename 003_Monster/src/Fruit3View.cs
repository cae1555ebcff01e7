/*
 * Drives one spin of a whack-a-mole fruit slot screen. play() checks the VIP level and coins,
 * sends the start request, and in its callback deducts the displayed cost and hands off to
 * showGameResult. showGameResult picks the mole slots, rebuilds every slot from before_result_view
 * with moles in the chosen slots, and schedules the reward line and reward effect by timer. When
 * the last slot's item loads, hammer hits are staggered over the moles, and each hit swaps its
 * mole for the real fruit. Each timer id goes into timeIndexList, so onEffectClose and OnDestroy
 * can cancel them. onEffectClose then either chains the next auto spin or unlocks the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FrameWork;
using Monster;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class Fruit3View : FrameWork.View
{

    /// <summary>
    /// Shared slot view that holds the slot transforms (itemList), the sort layers, the gold
    /// display and the line effects used throughout this class.
    /// </summary>
    public FruitGameCommonView baseView;

    public Text lastWinGoldNum;

    public GameObject mask;

    /// <summary>
    /// Ids returned by Timer.create for every scheduled animation step, so that clearAllTimer can
    /// cancel them.
    /// </summary>
    private List<int> timeIndexList;

    /// <summary>
    /// Seconds the mole birth animation gets before the first hammer hit is scheduled.
    /// </summary>
    private float birthTime = 0.8f;
    /// <summary>
    /// Length of one hammer hit; its three timers fire at half of it, at it minus 0.1 s, and at its
    /// full length (0.3, 0.5 and 0.6 s).
    /// </summary>
    private float hitTime = 0.6f;
    /// <summary>
    /// Spacing between consecutive hammer hits: hit i starts i × 0.3 s after birthTime.
    /// </summary>
    private float singleAnimTime = 0.3f;

    /// <summary>
    /// Extra wait after the hits before the reward lines show, or before the reward effect when
    /// nothing was won.
    /// </summary>
    private float showLineEffectDelay = 0.5f;
    /// <summary>
    /// Extra wait before the reward effect when there is a win; it is 0.7 s longer than
    /// showLineEffectDelay, so the lines appear first.
    /// </summary>
    private float showRewardEffectDelay = 1.2f;
    private float showLineTime = 0.4f;
    /// <summary>
    /// Cost of the pending spin. checkPlay sets it only for paid spins, and play's callback
    /// subtracts it from the displayed gold only for paid spins.
    /// </summary>
    private long currentCost;
    private List<int> emptyPosList;// 生成红地鼠的位置

    protected override void Awake()
    {
        base.Awake();
        // Registers this view with the controller singleton.
        Controller<Fruit3Ctrl>.Self.addView(this);
        timeIndexList = new List<int>();

    }


    void Start()
    {
        initView();
        initEvent();
        // Shows the bet per line for the current level and the current line count.
        baseView.initLineLevel(AppSettings.GameConfigLuckyFriutBetSettings.Get(Controller<Fruit3Ctrl>.Self.FruitLineLv).gold_bet, Controller<Fruit3Ctrl>.Self.FruitLineCount);
        // Fills the slots with the last stored result before any spin happens.
        baseView.initAllItems(Model<UserLuckyFruitModel>.Self.Vo.before_result_view);
    }


    void initView()
    {
        Controller<Fruit3Ctrl>.Self.isRuning = false;
        baseView.refreshBtn(Controller<Fruit3Ctrl>.Self.isAuto, Controller<Fruit3Ctrl>.Self.IsFree, Model<UserLuckyFruitModel>.Self.Vo.free_count);
        lastWinGoldNum.text = "" + Model<UserLuckyFruitModel>.Self.Vo.before_win_gold;
        mask.SetActive(false);

    }


    void initEvent()
    {
        // Both the auto-closing and the manual closing of the reward effect go through
        // onEffectClose, so either path ends the spin the same way.
        onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, new Action<int>(onEffectClose));
        onEvent(E_Cmd.CLOSE_REWARD_EFFECT, new Action<int>(onEffectClose));
        // Opening another module hides any line effects that are still looping.
        onEvent(E_Cmd.openModule, new Action(baseView.closeAllLineEffect));

    }

    /// <summary>
    /// Returns the screen to idle and stops auto play; it runs whenever a spin is refused.
    /// </summary>
    void resetFruit()
    {
        Controller<Fruit3Ctrl>.Self.isAuto = false;
        Controller<Fruit3Ctrl>.Self.isRuning = false;
        mask.SetActive(false);
        baseView.refreshBtn(Controller<Fruit3Ctrl>.Self.isAuto, Controller<Fruit3Ctrl>.Self.IsFree, Model<UserLuckyFruitModel>.Self.Vo.free_count);
    }

    /// <summary>
    /// Returns true when the spin must not start: the bet level needs a higher VIP level, or a paid
    /// spin costs more gold than the player has. In either case the screen is reset first.
    /// </summary>
    bool checkPlay()
    {
        AppSettings.GameConfigLuckyFriutBetSetting conf = AppSettings.GameConfigLuckyFriutBetSettings.Get(Controller<Fruit3Ctrl>.Self.FruitLineLv);
        if (conf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
        {
            Singleton<UIManager>.Self.popTip("该投入金额需要VIP等级" + conf.vip_lvl);
            resetFruit();
            return true;
        }


        // 非免费时需要检查投注
        if (!Controller<Fruit3Ctrl>.Self.IsFree)
        {

            // The cost is lines × bet per line, e.g. 9 lines at 100 gold each costs 900. Free
            // spins skip this step and leave the previous value in place, which play's callback
            // ignores when the spin is free.
            currentCost = Controller<Fruit3Ctrl>.Self.FruitLineCount * conf.gold_bet;
            if (!Model<PlayerModel>.Self.isCoinEnough(currentCost, 0, true))
            {
                resetFruit();
                return true;
            }
        }
        return false;

    }

    // 点击播放一次
    public void play()
    {
        if (checkPlay())
        {
            return;
        }

        // Clears the previous spin's line effects before the request goes out.
        baseView.hideAllLineEffect();
        // The callback runs only once the start-reward request completes, so isRuning and the mask
        // are not set before then.
        Model<UserLuckyFruitRewardModel>.Self.sendStartReward(Controller<Fruit3Ctrl>.Self.FruitLineLv, Controller<Fruit3Ctrl>.Self.FruitLineCount, delegate ()
        {
            baseView.showLine(0);
            Controller<Fruit3Ctrl>.Self.isRuning = true;

            // 遮罩
            mask.SetActive(true);
            if (!Controller<Fruit3Ctrl>.Self.IsFree)
            {
                // Deducts locally for immediate feedback; onEffectClose later overwrites the
                // display with the model's gold.
                baseView.userGold.Number -= currentCost;
            }
            baseView.setRewardData(Model<UserLuckyFruitRewardModel>.Self.Vo.rewardList);
            showGameResult();
        });




    }



    /// <summary>
    /// Step 0 ends a spin and step 1 shows the free-spin effect. In both cases every recorded timer
    /// is cancelled first, so none of them fires into the next spin.
    /// </summary>
    void onEffectClose(int step)
    {
        clearAllTimer();
        if (step == 0)
        {
            // 播放完毕
            baseView.refreshBtn(Controller<Fruit3Ctrl>.Self.isAuto, Controller<Fruit3Ctrl>.Self.IsFree, Model<UserLuckyFruitModel>.Self.Vo.free_count);
            // Replaces the locally reduced display with the model's gold.
            baseView.userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
            lastWinGoldNum.text = "" + Model<UserLuckyFruitModel>.Self.Vo.before_win_gold;
            if (Controller<Fruit3Ctrl>.Self.isAuto)
            {
                // Auto mode chains straight into the next spin and keeps isRuning and the mask on.
                // checkPlay ends the chain through resetFruit.
                play();
            }
            else
            {
                Controller<Fruit3Ctrl>.Self.isRuning = false;

                mask.SetActive(false);


                if (Model<UserLuckyFruitRewardModel>.Self.Vo.rewardList.Count > 0)
                {
                    // When there were winning lines, the line effect keeps looping while the
                    // screen is idle.
                    baseView.IsLoopLineEffect = true;
                }
            }
        }
        else if (step == 1)
        {
            GameResManager.Self.showFreeEffect(transform, baseView.EffectSortLayer, Model<UserLuckyFruitRewardModel>.Self.Vo.free_count, Controller<Fruit3Ctrl>.Self.isAuto);
        }
    }



    /// <summary>
    /// Timers here count from now. Example with 3 moles: hitWorldTime = 0.3×3 + 0.8 + 0.5 = 2.2 s,
    /// and showRewardWorldTime = 0.9 + 0.8 + 1.2 = 2.9 s.
    /// </summary>
    void showGameResult()
    {
        // 生成红地鼠的位置
        emptyPosList = GameResManager.Self.randomEmptyPos(3, 5, 15);
        // The last hit starts at birthTime + 0.3×(n−1) and ends 0.6 s later, so this value falls
        // 0.2 s after the last hit ends, provided the last slot's load callback runs at once.
        float hitWorldTime = singleAnimTime * emptyPosList.Count + birthTime + showLineEffectDelay;
        float showRewardWorldTime = singleAnimTime * emptyPosList.Count + birthTime + showRewardEffectDelay;
        // The auto and manual branches schedule the same timers; the auto branch only adds a
        // second showLine(0).
        if (Controller<Fruit3Ctrl>.Self.isAuto)
        {
            // 自动播放 展示线
            baseView.showLine(0);
            // 展示过程
            showGameProcess();
            // With a win, the lines show at hitWorldTime and the reward effect 0.7 s later;
            // without a win, the effect shows at hitWorldTime.
            if (Model<UserLuckyFruitRewardModel>.Self.Vo.rewardList.Count > 0)
            {
                int showRewardLineTimeIndex = Timer.create(delegate ()
                {
                    // 展示全部线
                    baseView.showRewardLine();
                }, hitWorldTime, false, false);
                int showRewardEffectTimeIndex = Timer.create(delegate ()
                {
                    // 展示中奖效果
                    showRewardEffect();

                }, showRewardWorldTime, false, false);

                timeIndexList.Add(showRewardEffectTimeIndex);
                timeIndexList.Add(showRewardLineTimeIndex);

            }
            else
            {
                // 没有得奖  设置定时器 直接showReward
                int showRewardTimeIndex = Timer.create(delegate ()
                {
                    // 展示中奖效果
                    showRewardEffect();

                }, hitWorldTime, false, false);
                timeIndexList.Add(showRewardTimeIndex);




            }


        }
        else
        {
            showGameProcess();
            if (Model<UserLuckyFruitRewardModel>.Self.Vo.rewardList.Count > 0)
            {
                // 注意 时序
                int showRewardLineTimeIndex = Timer.create(delegate ()
                {
                    // 展示全部线
                    baseView.showRewardLine();
                }, hitWorldTime, false, false);

                int showRewardEffectTimeIndex = Timer.create(delegate ()
                {
                    // 展示中奖效果
                    showRewardEffect();
                }, showRewardWorldTime, false, false);


                timeIndexList.Add(showRewardEffectTimeIndex);
                timeIndexList.Add(showRewardLineTimeIndex);

            }
            else
            {
                // 没有得奖  设置定时器 直接showReward
                int showRewardTimeIndex = Timer.create(delegate ()
                {
                    // 展示中奖效果
                    showRewardEffect();
                }, hitWorldTime, false, false);

                timeIndexList.Add(showRewardTimeIndex);

            }
        }



    }

    /// <summary>
    /// Rebuilds every slot from before_result_view and puts a mole in each slot listed in
    /// emptyPosList instead of its fruit. The fruit appears in those slots only after the hammer
    /// hit.
    /// </summary>
    void showGameProcess()
    {


        // 清楚所有的元素
        clearAllItem();

        for (int i = 0; i < baseView.itemList.Count; i++)
        {
            // Mole slots still receive the real fruit id; loadItem tells them apart by the name.
            int itemId = Model<UserLuckyFruitModel>.Self.Vo.before_result_view[i];
            string itemName = "" + Model<UserLuckyFruitModel>.Self.Vo.before_result_view[i];
            if (emptyPosList.Contains(i))
            {
                itemName = "hongdishu";
            }


            Transform parent = baseView.itemList[i];
            int index = i;
            loadItem(parent, index, itemId, itemName);

        }


    }

    void loadItem(Transform parent, int index, int itemId, string itemName)
    {


        GameResManager.Self.loadFruitItemByName(itemName, parent, delegate (GameObject go)
        {
            // The name "item" lets playHitAnim find and destroy this object later.
            go.name = "item";
            go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
            go.setParent(parent);

            // Ids 9 and up have a desc child, whose canvas is drawn on the desc sort layer and
            // scaled to 0.01. Mole slots skip this because itemId still holds the hidden fruit's
            // id.
            if (itemId >= 9 && itemName != "hongdishu")
            {
                Transform descTrans = go.transform.Find("desc");
                if (descTrans)
                {
                    Canvas canvas = descTrans.Get<Canvas>();
                    if (canvas)
                    {
                        canvas.overrideSorting = true;
                        canvas.sortingOrder = baseView.ItemDescSortLayer;
                        canvas.overrideSorting = true;
                    }

                    descTrans.localScale = new Vector3(0.01f, 0.01f, 0.01f);



                }

            }

            if (itemName == "hongdishu")
            {
                AudioManager.Self.playSound(E_SoundId.dishuchuxian);
                // The mole sits 36 units lower than a fruit and plays its birth animation once.
                go.transform.localPosition = new Vector3(0, -36, 0);
                SkeletonAnimation skeletonAnimation = go.Get<SkeletonAnimation>();
                Spine.AnimationState state = skeletonAnimation.state;
                state.SetAnimation(0, "birth", false);
            }
            else
            {
                SkeletonAnimation skeletonAnimation = go.Get<SkeletonAnimation>();
                // Fruits stay static because their skeleton is turned off.
                skeletonAnimation.enabled = false;
                go.transform.localPosition = new Vector3(0, 0, 0);
            }

            GameResManager.Self.scaleFruitItem(go, 100);


            // Hit scheduling hangs off the last slot's callback, so the hits start birthTime after
            // that slot loads.
            if (index == baseView.itemList.Count - 1)
            {
                // 最后一个做处理
                int delayTimeIndex = Timer.create(delegate ()
                {
                    for (int i = 0; i < this.emptyPosList.Count; i++)
                    {
                        int delayIndex = i;
                        // For example, with 3 moles the hits fire at 0, 0.3 and 0.6 s after
                        // birthTime. delayIndex copies i so that each closure gets its own index.
                        float delayTime = singleAnimTime * delayIndex;
                        int timeIndex = Timer.create(delegate ()
                        {
                            playHitAnim(delayIndex);
                        }, delayTime, false, false);

                        timeIndexList.Add(timeIndex);


                    }

                }, birthTime, false, false);

                timeIndexList.Add(delayTimeIndex);





            }

        });


    }


    // 播放锤子的效果
    void playHitAnim(int index)
    {

        // index is a position in emptyPosList; this line maps it to the slot index.
        int posIndex = emptyPosList[index];
        AudioManager.Self.playSound(E_SoundId.zadishu);
        // 播放锤子动画
        GameResManager.Self.loadChuizi(delegate (GameObject go)
        {
            go.name = "chuizi";
            go.setParent(baseView.itemList[posIndex]);
            go.transform.localPosition = new Vector3(100, 100, 0);
        });

        // Expects the mole to be the slot's first child, because clearAllItem emptied the slot
        // before the mole was loaded.
        GameObject itemGo = baseView.itemList[posIndex].transform.GetChild(0).gameObject;
        SkeletonAnimation skeletonAnimation = itemGo.Get<SkeletonAnimation>();
        skeletonAnimation.enabled = true;
        Spine.AnimationState state = skeletonAnimation.state;
        state.SetAnimation(0, "hit", false);

        // 0.3 移除地老鼠
        int showDishu1 = Timer.create(delegate ()
        {


            // 播放烟雾
            GameResManager.Self.loadSmokeEffect(delegate (GameObject go)
            {
                go.name = "boom";
                go.setParent(baseView.itemList[posIndex]);
                go.transform.localPosition = new Vector3(0, 0, 0);

            });


            // Finds the mole by its "item" name; the replacement fruit loads 0.2 s later.
            Transform itemTransObj = baseView.itemList[posIndex].Find("item");
            if (itemTransObj)
            {
                Destroy(itemTransObj.gameObject);
            }


        }, hitTime / 2, false, false);

        // 0.5 播放模拟真实转盘
        int showDishu = Timer.create(delegate ()
        {
            // Loads the slot's real fruit from before_result_view and sets it up as loadItem does,
            // but without the mole check.
            int itemId = Model<UserLuckyFruitModel>.Self.Vo.before_result_view[posIndex];
            Transform parent = baseView.itemList[posIndex];
            GameResManager.Self.loadFruitItemByName(itemId + "", parent, delegate (GameObject go)
            {
                go.name = "item";
                SkeletonAnimation itemSkeleton = go.Get<SkeletonAnimation>();
                itemSkeleton.enabled = false;

                go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                go.setParent(parent);

                if (itemId >= 9)
                {
                    Transform descTrans = go.transform.Find("desc");
                    if (descTrans)
                    {
                        Canvas canvas = descTrans.Get<Canvas>();
                        if (canvas)
                        {
                            canvas.overrideSorting = true;
                            canvas.sortingOrder = baseView.ItemDescSortLayer;
                            canvas.overrideSorting = true;
                        }

                        descTrans.localScale = new Vector3(0.01f, 0.01f, 0.01f);



                    }

                }
                go.transform.localPosition = new Vector3(0, 0, 0);
                GameResManager.Self.scaleFruitItem(go, 100);



            });


        }, hitTime - 0.1f, false, false);


        // 0.6 销毁
        int dishuSingleDestory = Timer.create(delegate ()
        {
            // The hammer and the smoke are found by the names given when they loaded; each one is
            // skipped if it is not found.
            Transform chuiziTransObj = baseView.itemList[posIndex].Find("chuizi");
            if (chuiziTransObj)
            {
                Destroy(chuiziTransObj.gameObject);
            }


            Transform boomTransObj = baseView.itemList[posIndex].Find("boom");
            if (boomTransObj)
            {
                Destroy(boomTransObj.gameObject);
            }

        }, hitTime, false, false);


        // All three ids are recorded so that clearAllTimer can cancel a hit that is still in
        // progress.
        timeIndexList.Add(dishuSingleDestory);
        timeIndexList.Add(showDishu1);
        timeIndexList.Add(showDishu);



    }

    // 播放得奖特效
    void showRewardEffect()
    {
        // Gathers the spin's outcome from the reward model and hands it to the shared reward
        // effect.
        bool hasResult = Model<UserLuckyFruitRewardModel>.Self.Vo.rewardList.Count > 0;
        bool isFree = Model<UserLuckyFruitRewardModel>.Self.Vo.free_count > 0;
        bool hitBonus = Model<UserLuckyFruitRewardModel>.Self.Vo.bet_rate > 0;
        long winGold = Model<UserLuckyFruitRewardModel>.Self.Vo.all_view_reward_gold;
        int freeNum = Model<UserLuckyFruitRewardModel>.Self.Vo.free_count;

        float winRate = 0;
        // The win rate is reward over actual spend. With no spend, as in a free spin, it divides
        // by the nominal cost instead: 1800 gold won at 100 × 9 lines gives 2.0.
        if (Model<UserLuckyFruitRewardModel>.Self.Vo.all_spend_gold > 0)
        {
            winRate = (float)Model<UserLuckyFruitRewardModel>.Self.Vo.all_view_reward_gold / (float)Model<UserLuckyFruitRewardModel>.Self.Vo.all_spend_gold;
        }
        else
        {
            winRate = (float)Model<UserLuckyFruitRewardModel>.Self.Vo.all_view_reward_gold / (float)(AppSettings.GameConfigLuckyFriutBetSettings.Get(Controller<Fruit3Ctrl>.Self.FruitLineLv).gold_bet * Controller<Fruit3Ctrl>.Self.FruitLineCount);
        }



        GameResManager.Self.showRewardEffect(transform, baseView.EffectSortLayer, hasResult, isFree, hitBonus, winGold, freeNum, winRate, Controller<Fruit3Ctrl>.Self.isAuto);

    }


    /// <summary>
    /// Empties every slot. Destroy is deferred to the end of the frame, so childCount and
    /// GetChild(j) stay valid while the loop runs.
    /// </summary>
    void clearAllItem()
    {
        for (int i = 0; i < baseView.itemList.Count; i++)
        {
            int childCount = baseView.itemList[i].childCount;
            for (int j = 0; j < childCount; j++)
            {
                Transform t = baseView.itemList[i].GetChild(j);
                MonoBehaviour.Destroy(t.gameObject);

            }


        }
    }


    /// <summary>
    /// Cancels every id recorded so far.
    /// </summary>
    void clearAllTimer()
    {
        for (int i = 0; i < timeIndexList.Count; i++)
        {
            Timer.cancle(timeIndexList[i]);
        }

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Stops pending timers so that none of them touches this view's objects after it is
        // destroyed.
        clearAllTimer();
    }


}
