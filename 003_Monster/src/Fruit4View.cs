/*
 * Runs one spin screen of a fruit slot game: a saucer sprite travels a path of right-angle
 * waypoints over the grid of item cells, and boxes on randomly chosen cells burst open as it
 * passes to show the items underneath. play checks the VIP level and coins, then sends the start
 * request; its reply callback deducts the cost locally and calls showGameResult. showGameResult
 * reloads every cell, starts the saucer and schedules the reward-line and reward-effect timers.
 * Update drives moveUFO each frame, and moveUFO calls checkPos to start a blast on each boxed cell
 * it reaches. Timer ids are collected in timeIndexList and cancelled when a reward effect closes
 * or the view is destroyed; a close with step 0 in auto mode calls play again, so spins chain
 * until auto is turned off.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Monster;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
///   水果4游戏界面
/// </summary>
public class Fruit4View : View
{
    /// <summary>
    /// Shared grid view: its itemList cells are the parents of every loaded item, and it also
    /// supplies the sort layers, buttons, gold display and line effects.
    /// </summary>
    public FruitGameCommonView baseView;
    public NumberChangeer betNum;

    public Text lastWinGoldNum;
    public GameObject mask;
    /// <summary>
    /// Waypoints in the local space of itemParent, and pathPoint[0] is the start position. moveUFO
    /// begins moving vertically and then alternates horizontal and vertical legs, so consecutive
    /// points are expected to differ on one axis at a time.
    /// </summary>
    public List<Vector2> pathPoint;
    /// <summary>
    /// Distance per second; moveUFO multiplies it by Time.deltaTime on each frame.
    /// </summary>
    public float moveSpeed;
    public Transform itemParent;
    public Canvas gateCanvas;
    private bool isMoving;

    /// <summary>
    /// Seconds between loading a blast on a boxed cell and swapping the box for its real item.
    /// </summary>
    private float boomDelay = .5f;
    /// <summary>
    /// Seconds after the saucer starts before the reward lines are shown, or before the reward
    /// effect when nothing was won.
    /// </summary>
    private float showLineEffectDelay = 2.8f;
    /// <summary>
    /// With a win, the reward effect follows the lines by 0.6 s (3.4 - 2.8).
    /// </summary>
    private float showRewardEffectDelay = 3.4f;
    private float showLineTime = .4f;

    private GameObject ufoObj;
    private GameObject trailObj;
    /// <summary>
    /// Running saucer position, kept apart from ufoObj so movement and box hits still happen before
    /// the saucer asset has loaded.
    /// </summary>
    private Vector3 tempPos;

    private float moveX;
    private float moveY;
    /// <summary>
    /// Index into pathPoint of the waypoint being approached.
    /// </summary>
    private int nextPosIndex;
    /// <summary>
    /// Unit vector with one zero component; it picks the vertical or horizontal branch in moveUFO.
    /// </summary>
    private Vector2 direction;
    /// <summary>
    /// Ids returned by Timer.create, kept so clearAllTimer can cancel them.
    /// </summary>
    private List<int> timeIndexList;
    /// <summary>
    /// Set by checkPlay and read by the play callback to deduct the displayed gold.
    /// </summary>
    private long currentCost;
    /// <summary>
    /// Cell indices that show a box this spin; both showGameProcess and checkPos read it.
    /// </summary>
    private List<int> emptyPosList;

    /// <summary>
    /// Registers with the controller so its play and start events can reach this view. The timer
    /// list is created here, before any spin can add to it.
    /// </summary>
    protected override  void Awake()
    {
        base.Awake();
        Fruit4Ctrl.Self.addView(this);
        timeIndexList = new List<int>();
    }

    // Use this for initialization
    private void Start()
    {
        initView();
        initEvent();
        initBetNum();
        // Shows the bet per line for the saved level and the saved line count, then draws the
        // previous result grid.
        baseView.initLineLevel(
            AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(Fruit4Ctrl.Self.FruitLineLv).gold_bet,
            Fruit4Ctrl.Self.FruitLineCount);
        baseView.initAllItems(Model<GoodLuckyModel>.Self.Vo.before_result_view);



        // The saucer loads asynchronously, so ufoObj and trailObj stay null until these callbacks
        // run; a spin started before then runs without them.
        Singleton<GameResManager>.Self.loadFruitItemByName("ziufo", itemParent, delegate(GameObject go)
        {
            go.name = "ufo";
            // One above the item layer so the saucer draws over the fruit.
            go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer + 1;
            go.setParent(itemParent);
            go.transform.localPosition = new Vector3(pathPoint[0].x, pathPoint[0].y, 0);
            go.Get<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
            ufoObj = go;
            Singleton<GameResManager>.Self.scaleFruitItem(go, 100);
            Singleton<GameResManager>.Self.loadUFOTrail(
                delegate(GameObject trail)
                {
                    trailObj = trail;
                    trail.name = "trail";
                    trail.transform.localPosition = new Vector3(0, .3f, 0);
                    trail.setParent(go.transform);
                });
        });
    }

    private void Update()
    {
        if (isMoving)
            moveUFO();
    }

    private void initView()
    {
        Fruit4Ctrl.Self.isRuning = false;
        baseView.refreshBtn(Fruit4Ctrl.Self.isAuto, Fruit4Ctrl.Self.IsFree,
            Model<GoodLuckyModel>.Self.Vo.free_count);
        direction = new Vector2(0, 1);
        // Vector2 converted to Vector3 with z 0, so the saucer starts on the first waypoint.
        tempPos = pathPoint[0];
        gateCanvas.sortingOrder = baseView.ItemSortLayer + 1;
        mask.SetActive(false);
    }

    private void initEvent()
    {
        onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, onEffectClose);
        onEvent(E_Cmd.CLOSE_REWARD_EFFECT, onEffectClose);
        onEvent(E_Cmd.openModule, baseView.closeAllLineEffect);
    }

    /// <summary>
    /// The bet value arrives through a callback from the bet request, while the last win is read
    /// from the model straight away.
    /// </summary>
    private void initBetNum()
    {
        Model<GoodLuckyBetReward>.Self.getFruitBetInfo(delegate
        {
            betNum.Number = Model<GoodLuckyBetModel>.Self.Vo.bet_val;
        });
        lastWinGoldNum.text = Model<GoodLuckyModel>.Self.Vo.before_win_gold.ToString();
    }

    /// <summary>
    /// Called when a spin is refused: it leaves auto mode, hides the input mask and redraws the
    /// buttons to match.
    /// </summary>
    private void resetFruit()
    {
        Fruit4Ctrl.Self.isAuto = false;
        Fruit4Ctrl.Self.isRuning = false;
        mask.SetActive(false);
        baseView.refreshBtn(Fruit4Ctrl.Self.isAuto, Fruit4Ctrl.Self.IsFree,
            Model<GoodLuckyModel>.Self.Vo.free_count);
    }


    /// <summary>
    /// Returns true when the spin must not start, and has already reset the controls in that case.
    /// For example, 9 lines at a gold_bet of 100 give a currentCost of 900; if the player has less,
    /// isCoinEnough fails and resetFruit runs. Free spins skip the coin check, so currentCost keeps
    /// its previous value.
    /// </summary>
    private bool checkPlay()
    {
        var conf = AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(Fruit4Ctrl.Self.FruitLineLv);
        //检查vip等级是否满足
        if (conf.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
        {
            Singleton<UIManager>.Self.popTip("该投入金额需要VIP等级" + conf.vip_lvl);
            resetFruit();
            return true;
        }

        //金币是否足够
        if (!Fruit4Ctrl.Self.IsFree)
        {
            currentCost = Fruit4Ctrl.Self.FruitLineCount * conf.gold_bet;
            if (!Model<PlayerModel>.Self.isCoinEnough(currentCost, 0, true))
            {
                resetFruit();
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Entry point for a spin, reached from the controller and from onEffectClose in auto mode. The
    /// board only starts moving inside the server reply callback.
    /// </summary>
    public void play()
    {
        if(checkPlay())
            return;

        baseView.hideAllLineEffect();
        Model<GoodLuckyRewardModel>.Self.sendStartReward(Fruit4Ctrl.Self.FruitLineLv,
            Fruit4Ctrl.Self.FruitLineCount, delegate
            {
                baseView.showLine(0);
                Fruit4Ctrl.Self.isRuning = true;
                // The mask blocks input until onEffectClose ends the spin or chains the next one.
                mask.SetActive(true);
                

                //减去花掉的金币
                if (!Fruit4Ctrl.Self.IsFree)
                {
                    // Only the display is reduced here; onEffectClose later overwrites it with the
                    // player model's gold.
                    baseView.userGold.Number -= currentCost;
                }

                Singleton<AudioManager>.Self.playSound(E_SoundId.fruit_run);

                // Set before showGameResult so the delayed showRewardLine uses this spin's
                // rewards.
                baseView.setRewardData(Model<GoodLuckyRewardModel>.Self.Vo.rewardList);
                showGameResult();
            });
    }

    /// <summary>
    /// step comes from the reward-effect close events. Step 0 ends the spin: it syncs the numbers,
    /// then either starts the next auto spin or unlocks input and loops the win lines. Step 1 shows
    /// the free-spin effect. Pending timers are cancelled for every step value.
    /// </summary>
    private void onEffectClose(int step)
    {
        clearAllTimer();
        if (step == 0)
        {
            baseView.refreshBtn(Fruit4Ctrl.Self.isAuto, Fruit4Ctrl.Self.IsFree,
                Model<GoodLuckyModel>.Self.Vo.free_count);
            // Replaces the local deduction made in play with the model's gold value.
            baseView.userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
            betNum.Number = Model<GoodLuckyBetModel>.Self.Vo.bet_val;
            lastWinGoldNum.text = Model<GoodLuckyModel>.Self.Vo.before_win_gold.ToString();
            if (Fruit4Ctrl.Self.isAuto)
            {
                play();
            }
            else
            {
                Fruit4Ctrl.Self.isRuning = false;
                mask.SetActive(false);
                if (Model<GoodLuckyRewardModel>.Self.Vo.rewardList.Count > 0)
                    baseView.IsLoopLineEffect = true;
            }
        }
        else if (step == 1)
        {
            Singleton<GameResManager>.Self.showFreeEffect(transform, baseView.EffectSortLayer, Model<GoodLuckyRewardModel>.Self.Vo.free_count, Fruit4Ctrl.Self.isAuto);
        }
    }


    /// <summary>
    /// Picks the boxed cells, starts the saucer and schedules the outcome. With no reward, only
    /// showRewardEffect runs, after 2.8 s; with rewards, the lines run at 2.8 s and the effect at
    /// 3.4 s. The auto branch differs only in calling showLine(0) again and in the order the ids
    /// are stored, which does not change what gets cancelled.
    /// </summary>
    private void showGameResult()
    {
        emptyPosList = Singleton<GameResManager>.Self.randomEmptyPos(6, 10, 15);
        if (Fruit4Ctrl.Self.isAuto)
        {
            baseView.showLine(0);
            showGameProcess();
            if (Model<GoodLuckyRewardModel>.Self.Vo.rewardList.Count == 0)
            {
                var index = Timer.create(delegate { showRewardEffect(); }, showLineEffectDelay);
                timeIndexList.Add(index);
            }
            //播放奖励效果
            else
            {
                var index1 = Timer.create(delegate { baseView.showRewardLine(); }, showLineEffectDelay);
                var index2 = Timer.create(delegate { showRewardEffect(); }, showRewardEffectDelay);
                timeIndexList.Add(index1);
                timeIndexList.Add(index2);
            }
        }
        else
        {
            showGameProcess();
            if (Model<GoodLuckyRewardModel>.Self.Vo.rewardList.Count == 0)
            {
                var index = Timer.create(delegate { showRewardEffect(); }, showLineEffectDelay);
                timeIndexList.Add(index);
            }
            //播放奖励效果
            else
            {
                var index1 = Timer.create(delegate { baseView.showRewardLine(); }, showLineEffectDelay);
                var index2 = Timer.create(delegate { showRewardEffect(); }, showRewardEffectDelay);
                timeIndexList.Add(index2);
                timeIndexList.Add(index1);
            }
        }
    }


    /// <summary>
    /// Resets the saucer to pathPoint[0] heading up with nextPosIndex 1, clears every cell and
    /// reloads it from before_result_view. Cells listed in emptyPosList get a box instead. Loads
    /// are asynchronous, so the items appear over the following frames.
    /// </summary>
    private void showGameProcess()
    {
        isMoving = true;
        if (trailObj)
            trailObj.SetActive(true);
        nextPosIndex = 1;
        direction = new Vector2(0, 1);
        tempPos = new Vector3(pathPoint[0].x, pathPoint[0].y, 0);
        if (ufoObj)
            ufoObj.Get<SkeletonAnimation>().state.SetAnimation(0, "move", true);

        clearAllItem();

        for (int i = 0; i < baseView.itemList.Count; i++)
        {
            var itemId = Model<GoodLuckyModel>.Self.Vo.before_result_view[i];
            // itemName is declared inside the loop, so each load callback sees its own cell's
            // name.
            var itemName = Model<GoodLuckyModel>.Self.Vo.before_result_view[i].ToString();
            if (emptyPosList.Contains(i))
            {
                itemName = "box2";
            }
            Transform parent = baseView.itemList[i];

            Singleton<GameResManager>.Self.loadFruitItemByName(itemName, parent, delegate(GameObject go)
            {
                // Fruit items keep a still frame (animation disabled) and are scaled by 100, while
                // boxes are scaled by 1.
                if (itemName != "box2")
                {
                    go.name = "item";
                    go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                    go.Get<SkeletonAnimation>().enabled = false;
                    Singleton<GameResManager>.Self.scaleFruitItem(go, 100);
                }
                else
                {
                    go.name = "box";
                    Singleton<GameResManager>.Self.scaleFruitItem(go, 1);
                }

                go.setParent(parent);

                // Item ids of 9 and above may carry a "desc" child. Its canvas is drawn on the
                // description layer above the items and shrunk to 0.01 on each axis.
                if (itemId >= 9 && itemName != "box2")
                {
                    var desc = go.transform.Find("desc");
                    if (desc)
                    {
                        var canvas = desc.Get<Canvas>();
                        if (canvas)
                        {
                            canvas.overrideSorting = true;
                            canvas.sortingOrder = baseView.ItemDescSortLayer;
                            canvas.overrideSorting = true;
                        }
                        desc.localScale = new Vector3(.01f, .01f, .01f);                      
                    }
                }
      
                go.transform.localPosition = new Vector3(0, 0, 0);
            });
        }
    }

    /// <summary>
    /// Advances the saucer by one frame. For example, heading up with a moveSpeed of 400 and a
    /// deltaTime of 0.02, it moves 8 units a frame until y reaches the target's y. It then moves to
    /// the next waypoint, snaps y to that point's y, and turns left or right by comparing x values.
    /// Horizontal legs mirror this, and the snap removes any overshoot of up to one step.
    /// </summary>
    private void moveUFO()
    {
        if (nextPosIndex < pathPoint.Count)
        {
            //上移
            if (direction.x == 0)
            {
                if (direction.y > 0 && tempPos.y < pathPoint[nextPosIndex].y ||
                    direction.y < 0 && tempPos.y > pathPoint[nextPosIndex].y)
                {
                    moveX = 0;
                    moveY = Time.deltaTime * moveSpeed * direction.y;
                }
                else
                {
                    nextPosIndex += 1;
                    if (nextPosIndex < pathPoint.Count)
                    {
                        if (tempPos.x > pathPoint[nextPosIndex].x)
                        {
                            direction = new Vector2(-1, 0);
                        }
                        else
                        {
                            direction = new Vector2(1, 0);
                        }
                        tempPos.y = pathPoint[nextPosIndex].y;
                        moveX = Time.deltaTime * moveSpeed * direction.x;
                        moveY = 0;
                    }
                }
            }
                //横移
            else if (direction.y == 0)
            {
                if (direction.x > 0 && tempPos.x < pathPoint[nextPosIndex].x ||
                    direction.x < 0 && tempPos.x > pathPoint[nextPosIndex].x)
                {
                    moveX = Time.deltaTime * moveSpeed * direction.x;
                    moveY = 0;
                }
                else
                {
                    nextPosIndex += 1;
                    if (nextPosIndex < pathPoint.Count)
                    {
                        if (tempPos.y > pathPoint[nextPosIndex].y)
                        {
                            direction = new Vector2(0, -1);
                        }
                        else
                        {
                            direction = new Vector2(0, 1);
                        }
                        tempPos.x = pathPoint[nextPosIndex].x;
                        moveX = 0;
                        moveY = Time.deltaTime * moveSpeed * direction.y;
                    }
                }
            }
        }
        else
        {
            // Past the last waypoint, it keeps stepping along direction.y and stops, hiding the
            // trail, once y is below the final point's y.
            if (tempPos.y < pathPoint[pathPoint.Count - 1].y)
            {
                isMoving = false;
                if (trailObj)
                    trailObj.SetActive(false);
            }
            else
            {
                moveX = 0;
                moveY = Time.deltaTime * moveSpeed * direction.y;
            }
        }

        // isMoving may have become false earlier in this call, so the stopping frame adds no step.
        if (isMoving)
        {
            tempPos.x += moveX;
            tempPos.y += moveY;
            checkPos(tempPos);
            if (ufoObj)
                ufoObj.transform.localPosition = tempPos;
        }
    }

    /// <summary>
    /// A cell is hit when the saucer is within 50 units of it on both axes and the cell is boxed.
    /// Renaming "box" to "boxDestroy" makes Find("box") fail on later frames, so each box starts
    /// only one blast.
    /// </summary>
    private void checkPos(Vector3 ufoPos)
    {
        for (var i = 0; i < baseView.itemList.Count; i++)
        {
            if (Math.Abs(ufoPos.x - baseView.itemList[i].transform.localPosition.x) < 50)
            {
                if (Math.Abs(ufoPos.y - baseView.itemList[i].transform.localPosition.y) < 50 &&
                    emptyPosList.Contains(i))
                {
                    var child = baseView.itemList[i].Find("box");
                    if (child)
                    {
                        child.name = "boxDestroy";
                        var parent = baseView.itemList[i];
                        var index = i;
                        showBoomEff(parent, index);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the blast and its fire into the cell, then after boomDelay removes the fire, blast and
    /// box. It plays the explosion sound, adds smoke and loads the real item for that cell. The
    /// timer id is stored so that closing the effect or destroying the view cancels a pending swap.
    /// </summary>
    private void showBoomEff(Transform parent, int index)
    {
        Singleton<GameResManager>.Self.loadFruitItemByName("boom2", parent,
            delegate(GameObject go)
            {
                go.name = "boom";
                go.setParent(parent);
                go.transform.localPosition = new Vector3(0, 0, 0);
                Singleton<GameResManager>.Self.scaleFruitItem(go, 1);

                Singleton<GameResManager>.Self.loadBoomFire(parent, delegate(GameObject fire)
                {
                    fire.name = "fire";
                    fire.setParent(parent);
                });
            });

        var tempIndex = Timer.create(delegate
        {
            var fire = parent.Find("fire");
            if (fire)
                Destroy(fire.gameObject);

            var boom = parent.Find("boom");
            if (boom)
            {
                Destroy(boom.gameObject);
                Singleton<AudioManager>.Self.playSound(E_SoundId.baozha);
                // Vibrates only when neither the shake option nor the battery option is switched
                // off.
                if (!Controller<SettingCtrl>.Self.offShake && !Controller<SettingCtrl>.Self.offBattery)
                {
                    Vibration.VibratePattern();
                }
            }

            var boxDestroy = parent.Find("boxDestroy");
            if (boxDestroy)
            {
                Destroy(boxDestroy.gameObject);
            }

            Singleton<GameResManager>.Self.loadBoomEffect(delegate(GameObject go)
            {
                go.name = "smoke";
                go.setParent(parent);
                go.transform.localPosition = new Vector3(0, 0, 0);
            });
            // Reads the same before_result_view entry that unboxed cells used, so the revealed
            // item matches the result.
            var itemId = Model<GoodLuckyModel>.Self.Vo.before_result_view[index];
            Singleton<GameResManager>.Self.loadFruitItemByName(itemId.ToString(), parent,
                delegate(GameObject go)
                {
                    go.name = "item";
                    go.Get<SkeletonAnimation>().enabled = false;
                    go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                    go.setParent(parent);

                    if (itemId >= 9)
                    {
                        var desc = go.transform.Find("desc");
                        if (desc)
                        {
                            var canvas = desc.Get<Canvas>();
                            if (canvas)
                            {
                                canvas.overrideSorting = true;
                                canvas.sortingOrder = baseView.ItemDescSortLayer;
                                canvas.overrideSorting = true;
                            }
                            desc.localScale = new Vector3(.01f, .01f, .01f);         
                        }
                    }

                    go.transform.localPosition = new Vector3(0, 0, 0);
                    Singleton<GameResManager>.Self.scaleFruitItem(go, 100);
                });
        }, boomDelay);
   
        timeIndexList.Add(tempIndex);
    }

    /// <summary>
    /// Gathers the spin outcome for the reward effect. rate is the reward divided by the gold
    /// spent, for example 1800 / 900 = 2.0. When spent is 0, the divisor is gold_bet times the line
    /// count, so 450 / (100 * 9) = 0.5.
    /// </summary>
    private void showRewardEffect()
    {
        var hasReward = Model<GoodLuckyRewardModel>.Self.Vo.rewardList.Count > 0;
        var hasFree = Model<GoodLuckyRewardModel>.Self.Vo.free_count > 0;
        var hasSuper = Model<GoodLuckyRewardModel>.Self.Vo.bet_rate > 0;
        var goldNum = Model<GoodLuckyRewardModel>.Self.Vo.all_view_reward_gold;
        var freeNum = Model<GoodLuckyRewardModel>.Self.Vo.free_count;
        float rate = 0;
        //消耗IMoney数量
        if (Model<GoodLuckyRewardModel>.Self.Vo.all_spend_gold > 0)
        {
            rate = (float)Model<GoodLuckyRewardModel>.Self.Vo.all_view_reward_gold /
                   Model<GoodLuckyRewardModel>.Self.Vo.all_spend_gold;
        }
        else
        {
            rate = (float)Model<GoodLuckyRewardModel>.Self.Vo.all_view_reward_gold /
                   (AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(Fruit4Ctrl.Self.FruitLineLv).gold_bet *
                    Fruit4Ctrl.Self.FruitLineCount);
        }

        Singleton<GameResManager>.Self.showRewardEffect(transform, baseView.EffectSortLayer, hasReward, hasFree,
            hasSuper,
            goldNum, freeNum, rate, Fruit4Ctrl.Self.isAuto);
    }

    /// <summary>
    /// Destroys every child of every cell. Unity defers Destroy to the end of the frame, so
    /// childCount and GetChild stay valid during the loop.
    /// </summary>
    private void clearAllItem()
    {
        for (int i = 0; i < baseView.itemList.Count; i++)
        {
            var childCount = baseView.itemList[i].childCount;
            for (int j = 0; j < childCount; j++)
            {
                var child = baseView.itemList[i].GetChild(j);
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Cancels each stored timer id.
    /// </summary>
    private void clearAllTimer()
    {
        for (int i = 0; i < timeIndexList.Count; i++)
        {
            Timer.cancle(timeIndexList[i]);
        }
    }

    /// <summary>
    /// Cancels pending timers so their callbacks do not run against destroyed objects.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        clearAllTimer();
    }
}
