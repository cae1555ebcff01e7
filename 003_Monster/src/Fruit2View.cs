/*
 * Runs one round of a slot-style fruit game on screen. play checks the coins, deducts the stake
 * and sends the start request. The request's callback gives the reward list to the shared base
 * view and schedules the reveal: slots are cleared and reloaded hidden, then for three rows in
 * turn the gear animators spin and a light flies to each slot, which shows it on arrival. Every
 * delayed step is a Timer whose index is kept in timeIndexList, so closing the reward effect or
 * destroying the view can cancel it. Closing the reward effect either starts the next automatic
 * round or unlocks input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using Monster;
using Spine.Unity;

public class Fruit2View : View
{
    public FruitGameCommonView baseView;
    public GameObject mask;

    public Animator chilun1;
    public Animator chilun2;
    public Animator chilun3;
    public Animator mainAnim;
    public Transform itemFr;

    /// <summary>
    /// Timing values in seconds; together they decide when each row spins and when the winning
    /// lines and the reward effect appear, see showGameResult and playAnim.
    /// </summary>
    private float startDelay = 0.2f;
    private float rollTime = 3.0f;
    private float rollDelay = 0.6f;
    private float itemFlyTime = 1.0f;
    private float showLineEffectDelay = 0.8f;
    private float showRewardEffectDelay = 1.5f;
    private float showLineTime = 0.5f;

    /// <summary>
    /// Indexes of pending Timer callbacks; each scheduled step adds its index here so clearAllTimer
    /// can cancel it.
    /// </summary>
    private List<int> timeIndexList;
    private float loopLineEffectTime;
    private long currentCost;

    protected override void Awake()
    {
        base.Awake();

        Fruit2Ctrl.Self.addView(this);

        timeIndexList = new List<int>();
    }

    // Use this for initialization
    void Start ()
    {
        initView();
        initEvent();

        // The first bet display uses the gold_bet of the current level's config with the current
        // line count, and the slots start with the model's before_result_view.
        baseView.initLineLevel(AppSettings.GameConfigHonourFriutBetSettings.Get(Fruit2Ctrl.Self.FruitLineLv).gold_bet, Fruit2Ctrl.Self.FruitLineCount);
        baseView.initAllItems(Model<UserHonorFruitModel>.Self.Vo.before_result_view);
	}
	
    private void initView()
    {
        // Starts unlocked, with the gear animators frozen and the input mask off.
        Fruit2Ctrl.Self.isRuning = false;
        
        runAnim(false);

        //按钮状态刷新
        baseView.refreshBtn(Fruit2Ctrl.Self.isAuto, Fruit2Ctrl.Self.IsFree, Model<UserHonorFruitModel>.Self.Vo.free_count);

        mask.SetActive(false);

        //是否要打开排行榜界面
        if (Model<UserHonorFruitDataRedModel>.Self.showHonorFruitInfo == 1)
        {
            Timer.create(()=> {
                Singleton<UIManager>.Self.openModule("HonorFruitInfo");
            },0.5f);
        }
    }

    private void initEvent()
    {
        onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT, onEffectClose);
        onEvent(E_Cmd.CLOSE_REWARD_EFFECT, onEffectClose);
        // Opening another module closes the line effects.
        onEvent(E_Cmd.openModule, baseView.closeAllLineEffect);
    }

    public void play()
    {
        //消耗不足无法进行
        currentCost = Fruit2Ctrl.Self.FruitLineCount * AppSettings.GameConfigHonourFriutBetSettings.Get(Fruit2Ctrl.Self.FruitLineLv).gold_bet;

        if (Fruit2Ctrl.Self.IsFree || Model<PlayerModel>.Self.isCoinEnough(currentCost, 0, true))
        {   
            baseView.hideAllLineEffect();
            baseView.showLine(0);
            //清除中奖线效果

            //清除挂接的所有物体
            clearAllItem();

            //开启播放锁
            Fruit2Ctrl.Self.isRuning = true;
            // isRuning and the mask stay on until onEffectClose unlocks them or chains into
            // another round.
            mask.SetActive(true);

            if (!Fruit2Ctrl.Self.IsFree)
            {
                // Only the displayed gold is lowered here; onEffectClose later resets it from
                // PlayerModel.
                baseView.userGold.Number -= currentCost;
            }

            // The callback runs once the request returns; the reward list must reach the base view
            // before showGameResult schedules the reveal.
            Model<UserHonorFruitRewardModel>.Self.sendStartReward(Fruit2Ctrl.Self.FruitLineLv, Fruit2Ctrl.Self.FruitLineCount, ()=> {

                Singleton<AudioManager>.Self.playSound(E_SoundId.fruit_run);

                baseView.setRewardData(Model<UserHonorFruitRewardModel>.Self.Vo.rewardList);

                showGameResult();
            });
        }
        else
        {
            // Not enough coins, so auto play stops and input is unlocked.
            Fruit2Ctrl.Self.isAuto = false;
            Fruit2Ctrl.Self.isRuning = false;
            mask.SetActive(false);
            baseView.refreshBtn(Fruit2Ctrl.Self.isAuto, Fruit2Ctrl.Self.IsFree, Model<UserHonorFruitModel>.Self.Vo.free_count);
        }
    }

    /// <summary>
    /// step 0 ends the reward display and step 1 shows the free-round effect; any other value only
    /// cancels timers.
    /// </summary>
    private void onEffectClose(int step)
    {
        clearAllTimer();

        if (step == 0)
        {
            //每次关闭奖励特效后  需要检查是否可以玩游戏刷新逻辑属性
            baseView.refreshBtn(Fruit2Ctrl.Self.isAuto, Fruit2Ctrl.Self.IsFree, Model<UserHonorFruitModel>.Self.Vo.free_count);

            // Replaces the locally deducted amount with the player's actual gold.
            baseView.userGold.Number = Model<PlayerModel>.Self.Vo.Gold;

            if (Fruit2Ctrl.Self.isAuto)
            {
                // Auto mode chains straight into the next round, so isRuning and the mask stay on.
                play();
            }
            else
            {
                Fruit2Ctrl.Self.isRuning = false;
                mask.SetActive(false);

                //非自动  当前有奖励  那么循环展示此次获奖线动画
                if (Model<UserHonorFruitRewardModel>.Self.Vo.rewardList.Count > 0)
                {
                    baseView.IsLoopLineEffect = true;
                }
            }
        }
        else if(step == 1)
        {
            Singleton<GameResManager>.Self.showFreeEffect(transform, baseView.EffectSortLayer, Model<UserHonorFruitRewardModel>.Self.Vo.free_count, Fruit2Ctrl.Self.isAuto);
        }
    }

    //展示动画效果
    private void showGameResult()
    {
        // Each of the three rows counts rollTime + rollDelay + itemFlyTime = 4.6 s. The reward
        // lines therefore show at 13.8 + 0.8 = 14.6 s and the reward effect at 13.8 + 1.5 = 15.3
        // s.
        float lineTime = (rollTime + rollDelay + itemFlyTime) * 3 + showLineEffectDelay;
        float rewardTime = (rollTime + rollDelay + itemFlyTime) * 3 + showRewardEffectDelay;

        //如果自动开始  那么直接展示中奖线和奖励
        if (Fruit2Ctrl.Self.isAuto)
        {
            baseView.showLine(0);

            showGameProcess();

            int index1 = Timer.create(() =>
            {
                baseView.showRewardLine();
            }, lineTime);

            int index2 = Timer.create(() =>
                {
                    showRewardEffect();

                }, rewardTime);

            timeIndexList.Add(index2);
            timeIndexList.Add(index1);
        }
        else//非自动开始，先展示动画，再展示中奖线和奖励
        {
            // A manual start first shows all selected lines for showLineTime (0.5 s), then hides
            // them and starts the reveal. The reward effect moves back by the same 0.5 s to 15.8
            // s, while the reward lines still appear at 14.6 s.
            baseView.showLine(Fruit2Ctrl.Self.FruitLineCount);

            //延迟后开始播放每个物体的停止
            int  index2 = Timer.create(() =>
            {
                baseView.showLine(0);

                //开始播放每个物体的停止 3*3
                showGameProcess();

            }, showLineTime);

            int index1 = Timer.create(() =>
            {          
                baseView.showRewardLine();
            }, lineTime);

            int index3 = Timer.create(() =>
                {
                    showRewardEffect();

                }, rewardTime+ showLineTime);

            //保存计时索引值
            timeIndexList.Add(index2);
            timeIndexList.Add(index3);
            timeIndexList.Add(index1);
        }
    }

    //展示游戏进行中的动画
    private void showGameProcess()
    {
        // Removes the previous icons and deactivates every slot, so the icons loaded below stay
        // hidden until a flying light reaches their slot.
        clearAllItem();

        //每个图标出现后，后面图片掉落
        for (int i = 0; i < baseView.itemList.Count; i++)
        {
            int index = i;
            // The icon name is this slot's entry in before_result_view, so that list needs at
            // least as many entries as itemList.
            string imgName = Model<UserHonorFruitModel>.Self.Vo.before_result_view[index].ToString();

            Transform parent = baseView.itemList[index];

            Singleton<GameResManager>.Self.loadFruitItemByName(imgName, parent, (go) =>
            {
                go.name = "item";

                go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                go.setParent(parent, true);
                // The Spine animation is turned off so the icon stays still.
                go.Get<SkeletonAnimation>().enabled = false;

                go.transform.localPosition = new Vector3(0f, 0f, 0f);

                // Row animations are scheduled only from the last slot's load callback, startDelay
                // (0.2 s) after it runs.
                if (index == baseView.itemList.Count - 1)
                {
                    //延迟一点
                    int index1 = Timer.create(() =>
                    {
                        //播放动画
                        for (int j = 0; j < 3; j++)
                        {
                            playAnim(j);
                        }
                    }, startDelay);

                    timeIndexList.Add(index1);
                }
            });
        }
    }

    //播放一行动画
    private void playAnim(int index)
    {
        // Rows 0, 1 and 2 start at 0, 4 and 8 s, because each row takes itemFlyTime + rollTime = 4
        // s.
        float delta = (itemFlyTime + rollTime) * index;

        int index1 = Timer.create(() =>
        {
            runAnim(true);

            int index2 = Timer.create(() =>
            {
                // After rollTime the gears stop and a light flies to each slot of this row.
                runAnim(false);

                for (int j = 0; j < baseView.itemList.Count / 3; j++)
                {
                    // Slots are taken row by row: with 9 slots, row 1 covers ids 3, 4 and 5.
                    int id = index * baseView.itemList.Count / 3 + j;

                    // Every light starts from itemList[9]'s local position shifted by (60, 15).
                    showFlyEffect(baseView.itemList[9].localPosition + new Vector3(60,15,0), baseView.itemList[id].localPosition, baseView.itemList[id].gameObject);
                }

            }, rollTime);
            timeIndexList.Add(index2);

        }, delta);

        timeIndexList.Add(index1);
    }

    //从飞机位置发射飞机到指定物体上
    private void showFlyEffect(Vector3 startPos,Vector3 endPos, GameObject obj)
    {
        // The light is hidden and placed at the start point under itemFr before its tween begins.
        Singleton<GameResManager>.Self.loadFlyLight((go) =>
        {
            go.SetActive(false);
            go.name = "light";
            go.transform.parent = itemFr;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = startPos;

            flyLight(go, startPos, endPos, obj);
        });
    }

    //拉动光子
    private void flyLight(GameObject light, Vector3 startPos, Vector3 endPos, GameObject obj)
    {
        Vector3[] paths = new Vector3[3];

        Vector3 movePoint1 = startPos;

        Vector3 movePoint2 = endPos;

        // The path runs from the start through a point 100 right of and 50 above the target, then
        // onto the target. It moves in local coordinates over one second with a cubic ease-in.
        Vector3 movePoint3 = new Vector3(movePoint2.x + 100f, movePoint2.y + 50f, 0f);

        paths[0] = movePoint1;
        paths[1] = movePoint3;
        paths[2] = movePoint2;
     
        float time = 1f;

        light.SetActive(true);

        // The target slot and the light reach effectFlyFinish through oncompleteparams; iTween
        // calls that method by name on this gameObject.
        Hashtable ht = new Hashtable();
        ht.Add("obj", obj);
        ht.Add("light", light);

        iTween.MoveTo(light.gameObject, iTween.Hash("path", paths, "movetopath", false, "islocal", true, "easetype", iTween.EaseType.easeInCubic, 
            "time", time, "delay", 0, "position", endPos, "oncompletetarget", gameObject, "oncomplete", "effectFlyFinish", "oncompleteparams", ht));
    }

    private void effectFlyFinish(object ob)
    {
        Hashtable ht = ob as Hashtable;

        GameObject obj = ht["obj"] as GameObject;
        GameObject light = ht["light"] as GameObject;

        // Activating the slot is what makes its icon, hidden by clearAllItem, appear.
        obj.SetActive(true);

        if (light)
        {
            Destroy(light);
        }
    }

    //停止转动 or 开始转动
    private void runAnim(bool isRun)
    {
        // Disabling the animators freezes them. When enabled, each state restarts from time 0, and
        // Update(0) applies the first frame at once.
        chilun1.enabled = isRun;
        chilun2.enabled = isRun;
        chilun3.enabled = isRun;
        mainAnim.enabled = isRun;
        if (isRun)
        {
            chilun1.Play("CL01", 0, 0f);
            chilun1.Update(0f);

            chilun2.Play("CL02", 0, 0f);
            chilun2.Update(0f);

            chilun3.Play("CL02", 0, 0f);
            chilun3.Update(0f);

            mainAnim.Play("Fx_ui_ry_tgj_qiu", 0, 0f);
            mainAnim.Update(0f);
        }
    }

    //展示奖励积分界面
    private void showRewardEffect()
    {
        bool hasReward = Model<UserHonorFruitRewardModel>.Self.Vo.rewardList.Count > 0;
        bool hasFree = Model<UserHonorFruitRewardModel>.Self.Vo.free_count > 0;
        // A positive bet_rate selects the full-free effect.
        bool fullFree = Model<UserHonorFruitRewardModel>.Self.Vo.bet_rate > 0;      //是否是全免费特效
        long rolling = Model<UserHonorFruitRewardModel>.Self.Vo.all_view_reward_gold;
        int freeCount = Model<UserHonorFruitRewardModel>.Self.Vo.free_count;

        float rate = 0f;
        // The rate is the shown reward over the spent gold; with no spend it is divided by the
        // current stake instead, e.g. a reward of 1800 over a stake of 900 gives 2.
        if (Model<UserHonorFruitRewardModel>.Self.Vo.all_spend_gold > 0)
        {
            rate = (float)Model<UserHonorFruitRewardModel>.Self.Vo.all_view_reward_gold / Model<UserHonorFruitRewardModel>.Self.Vo.all_spend_gold;
        }
        else
        {
            rate = (float)Model<UserHonorFruitRewardModel>.Self.Vo.all_view_reward_gold / (AppSettings.GameConfigHonourFriutBetSettings.Get(Fruit2Ctrl.Self.FruitLineLv).gold_bet * Fruit2Ctrl.Self.FruitLineCount);
        }

        Singleton<GameResManager>.Self.showRewardEffect(transform, baseView.EffectSortLayer, hasReward, hasFree, fullFree, rolling, freeCount, rate, Fruit2Ctrl.Self.isAuto);
    }

    //清除挂载的所有物体
    private void clearAllItem()
    {
        for (int i = 0; i < baseView.itemList.Count; i++)
        {
            int childCount = baseView.itemList[i].childCount;

            // childCount is read once before the loop; Destroy only removes objects at the end of
            // the frame, so GetChild(j) stays valid while looping.
            for (int j = 0; j < childCount; j++)
            {
                GameObject go = baseView.itemList[i].GetChild(j).gameObject;
                Destroy(go);
            }

            baseView.itemList[i].gameObject.SetActive(false);
        }
    }

    private void clearAllTimer()
    {
        for (int i = 0; i < timeIndexList.Count; i++)
        {
            Timer.cancle(timeIndexList[i]);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Pending timers are cancelled along with the view, so scheduled steps do not run
        // afterwards.
        clearAllTimer();
    }
}
