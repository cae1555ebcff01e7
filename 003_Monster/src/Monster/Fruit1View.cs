/*
 * Runs one fruit-slot round with a flying ship. Play checks VIP level and coins, asks the reward
 * model to start a round, then flies a UFO along pathPoint over the item grid. Randomly chosen
 * cells first show boxes, which explode as the UFO passes and reveal the real items. Delays set
 * with Timer.create reveal reward lines and the reward effect, and their ids are kept so
 * onEffectClose and OnDestroy can cancel them. Closing the reward effect refreshes the labels,
 * then either starts the next round in auto mode or unlocks input by hiding the mask.
 */
using FrameWork;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class Fruit1View:View
    {
        /// <summary>
        /// Seconds between placing the explosion on a box and swapping that box for the real item,
        /// used by the timer in showBoomEff.
        /// </summary>
        private float boomDelay = 0.5f;
        /// <summary>
        /// Seconds after a round starts before reward lines appear, or before the reward effect
        /// when the round has no reward.
        /// </summary>
        private float showLineEffectDelay = 2.8f;
        /// <summary>
        /// Seconds before the reward effect in rounds with rewards, 0.6 s after the lines appear.
        /// </summary>
        private float showRewardEffectDelay = 3.4f;
        private float showLineTime = 0.4f;

        public FruitGameCommonView baseView;
        public NumberChangeer betNum;
        public UnityEngine.UI.Text lastWinGoldNum;
        public GameObject mask;

        /// <summary>
        /// Waypoints in itemParent local space; moveUFO expects consecutive points to alternate
        /// vertical and horizontal segments, starting with a vertical one.
        /// </summary>
        public List<Vector2> pathPoint;

        /// <summary>
        /// Set by showGameProcess and cleared by moveUFO once the UFO passes the end of the path;
        /// Update only moves the UFO while it is true.
        /// </summary>
        private bool isMoving;

        private GameObject ufoObj;
        private GameObject trailObj;

        /// <summary>
        /// UFO position that moveUFO advances each frame and copies onto ufoObj.
        /// </summary>
        private Vector3 tempPos;

        private float moveX;
        private float moveY;

        /// <summary>
        /// Index into pathPoint of the waypoint currently being approached.
        /// </summary>
        private int nextPosIndex;

        /// <summary>
        /// Axis-aligned unit step; moveUFO tests which component is zero to choose between vertical
        /// and horizontal movement.
        /// </summary>
        private Vector2 direction;
        public float moveSpeed;

        public Transform itemParent;

        public Canvas gateCanvas;

        public UnityEngine.UI.Text todayWinNum;

        /// <summary>
        /// Ids returned by Timer.create, kept so clearAllTimer can cancel pending reveals and
        /// reward effects.
        /// </summary>
        private List<int> timeIndexList;

        /// <summary>
        /// Set by checkPlay and subtracted from the displayed gold once the server accepts a paid
        /// round.
        /// </summary>
        private long currentCost;

        /// <summary>
        /// Cell indices that start the current round as boxes; filled by showGameResult and read by
        /// showGameProcess and checkPos.
        /// </summary>
        private List<int> emptyPosList;

        protected override void Awake(){
            base.Awake();

            // Registers with the controller so it can reach this view.
            Controller<Fruit1Ctrl>.Self.addView(this);

            timeIndexList = new List<int>();
        }

        /// <summary>
        /// initView runs before the UFO load so pathPoint[0] and the sort layers are ready when the
        /// load callback places the ship.
        /// </summary>
        void Start(){

            initView();
            initEvent();
            initBetNum();

            // Sets the line level from the bet config of the current level and shows the previous
            // round's grid.
            baseView.initLineLevel(AppSettings.GameConfigFriutBetSettings.Get(Controller<Fruit1Ctrl>.Self.FruitLineLv).gold_bet,Controller<Fruit1Ctrl>.Self.FruitLineCount);   
            baseView.initAllItems(Model<UserFruitModel>.Self.Vo.before_result_view);

            //加载小飞船
            Singleton<GameResManager>.Self.loadFruitItemByName("ufo",itemParent,(GameObject go)=>{
                go.name = "ufo";
                // One sort step above the items so the ship is drawn over the fruit.
                go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer + 1;
                go.setParent(itemParent);
                go.transform.localPosition = new Vector3(pathPoint[0].x, pathPoint[0].y, 0f);

                var skeleton = go.Get<Spine.Unity.SkeletonAnimation>();
                var state = skeleton.state;
                state.SetAnimation(0, "idle", true);

                ufoObj = go;
                Singleton<GameResManager>.Self.scaleFruitItem(go,100);

                //smokeEffect
                Singleton<GameResManager>.Self.loadUFOTrail((GameObject trail)=>{
                    trailObj = trail;
                    trail.name = "trail";
                    trail.transform.localPosition = new Vector3(0f,0.3f,0f);
                    trail.setParent(go.transform);
                });
            });
        }

        protected void Update(){
            if(isMoving){
                moveUFO();
            }
        }

        /// <summary>
        /// Resets run state, sets the starting path position and the gate canvas above the items,
        /// and hides the input mask.
        /// </summary>
        void initView(){

            Controller<Fruit1Ctrl>.Self.isRuning = false;
            baseView.refreshBtn(Controller<Fruit1Ctrl>.Self.isAuto,Controller<Fruit1Ctrl>.Self.IsFree, Model<UserFruitModel>.Self.Vo.free_count);

            direction = new Vector2 (0, 1);
            tempPos = pathPoint[0];

            gateCanvas.sortingOrder = baseView.ItemSortLayer+1;

            todayWinNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();
            
            mask.SetActive(false);
        }

        void initEvent(){
            // Both close events go to onEffectClose, which receives the step number.
            onEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT,onEffectClose);
            onEvent(E_Cmd.CLOSE_REWARD_EFFECT,onEffectClose);

            onEvent(E_Cmd.openModule,baseView.closeAllLineEffect);
        }

        void initBetNum(){

            // The bet figure loads asynchronously, so betNum only updates when the callback runs.
            Model<UserFruitBetModel>.Self.getFruitBetInfo(()=>{
                betNum.Number = Model<UserFruitBetModel>.Self.Vo.bet_val;
            });

            lastWinGoldNum.text = Model<UserFruitModel>.Self.Vo.before_win_gold.ToString();
        }

        /// <summary>
        /// Turns auto off as well, so a failed check ends an auto chain instead of retrying.
        /// </summary>
        void resetFruit(){

            Controller<Fruit1Ctrl>.Self.isAuto = false;
            Controller<Fruit1Ctrl>.Self.isRuning = false;
            mask.SetActive(false);
            baseView.refreshBtn(Controller<Fruit1Ctrl>.Self.isAuto,Controller<Fruit1Ctrl>.Self.IsFree, Model<UserFruitModel>.Self.Vo.free_count);
        }

        /// <summary>
        /// Returns true when the round must not start. Example: FruitLineCount 5 and gold_bet 100
        /// give currentCost 500, and if isCoinEnough(500) is false the view resets. Free rounds
        /// skip the coin check entirely.
        /// </summary>
        bool checkPlay(){
            var config = AppSettings.GameConfigFriutBetSettings.Get(Controller<Fruit1Ctrl>.Self.FruitLineLv);
            if (config.vip_lvl > Model<PlayerModel>.Self.Vo.VipLv)
            {
                Singleton<UIManager>.Self.popTip("该投入金额需要VIP等级" + config.vip_lvl);
                resetFruit();
                return true; 
            }

            if (!Controller<Fruit1Ctrl>.Self.IsFree)
            {
                currentCost = Controller<Fruit1Ctrl>.Self.FruitLineCount * config.gold_bet;
                if (!Model<PlayerModel>.Self.isCoinEnough(currentCost))
                {
                    resetFruit();
                    return true;
                }
            }
            return false;
        }

        public void play(){

            // A blocked round returns before any request, so the mask and gold display stay
            // untouched.
            if(checkPlay()){
                return;
            }

            baseView.hideAllLineEffect();

            Model<UserFruitRewardModel>.Self.sendStartReward(Controller<Fruit1Ctrl>.Self.FruitLineLv, Controller<Fruit1Ctrl>.Self.FruitLineCount, ()=>{

                baseView.showLine();

                
                // Runs only in the server callback, so the round is marked running and input is
                // masked only after the server accepts it.
                Controller<Fruit1Ctrl>.Self.isRuning = true;
                mask.SetActive(true);

                if (!Controller<Fruit1Ctrl>.Self.IsFree)
                {
                    // The displayed gold drops at once; onEffectClose later overwrites it with the
                    // model's gold.
                    baseView.userGold.Number -= currentCost;
                }

                Singleton<AudioManager>.Self.playSound(E_SoundId.fruit_run);

                //设置当次返奖数据
                baseView.setRewardData(Model<UserFruitRewardModel>.Self.Vo.rewardList);

                showGameResult();
            });
        }

        /// <summary>
        /// Step 0 ends a round and step 1 shows the free-spin effect. Pending timers are cancelled
        /// first so a closed effect cannot be followed by stale reveals.
        /// </summary>
        void onEffectClose(int step){
            clearAllTimer();
            if(step == 0){
                //刷新金币
                baseView.refreshBtn(Controller<Fruit1Ctrl>.Self.isAuto,Controller<Fruit1Ctrl>.Self.IsFree, Model<UserFruitModel>.Self.Vo.free_count);
                baseView.userGold.Number = Model<PlayerModel>.Self.Vo.Gold;

                //刷新上次返奖
                lastWinGoldNum.text = Model<UserFruitModel>.Self.Vo.before_win_gold.ToString();

                //刷新下注
                betNum.Number = Model<UserFruitBetModel>.Self.Vo.bet_val;

                todayWinNum.text = Model<UserDayRecordModel>.Self.Vo.win_gold_amount.ToString();

                if(Controller<Fruit1Ctrl>.Self.isAuto){
                    // Auto mode chains straight into the next round, which runs checkPlay again.
                    play();
                }else{
                    
                    Controller<Fruit1Ctrl>.Self.isRuning = false;
                    mask.SetActive(false);

                    //如果有奖励
                    if(Model<UserFruitRewardModel>.Self.Vo.rewardList.Count > 0){
                        // Manual rounds with rewards keep the winning lines looping until the next
                        // play hides them.
                        baseView.IsLoopLineEffect = true;
                    }
                }

            }else if(step == 1){

                //显示免费
                Singleton<GameResManager>.Self.showFreeEffect(transform,baseView.EffectSortLayer,Model<UserFruitRewardModel>.Self.Vo.free_count,Controller<Fruit1Ctrl>.Self.isAuto);
            }
        }


        void showGameResult(){

            // Picks this round's box cells before showGameProcess reads emptyPosList.
            emptyPosList = Singleton<GameResManager>.Self.randomEmptyPos(6, 10, 15);

            // Timelines match in both branches: with no reward, the reward effect at 2.8 s; with
            // rewards, lines at 2.8 s and the effect at 3.4 s. The auto branch also calls showLine
            // here.
            if(Controller<Fruit1Ctrl>.Self.isAuto){
                baseView.showLine();
                showGameProcess();

                if(Model<UserFruitRewardModel>.Self.Vo.rewardList.Count == 0){
                    int index = Timer.create(()=>{
                        showRewardEffect();
                    },showLineEffectDelay);
                    timeIndexList.Add(index);
                }else{
                    
                    int index2 = Timer.create(()=>{
                        baseView.showRewardLine();
                    },showLineEffectDelay);

                    int index3 = Timer.create(()=>{
                        showRewardEffect();
                    },showRewardEffectDelay);

                    timeIndexList.Add(index2);
                    timeIndexList.Add(index3);
                }
            }else{

                showGameProcess();

                //显示奖励界面
                if(Model<UserFruitRewardModel>.Self.Vo.rewardList.Count == 0){
                    int index = Timer.create(()=>{
                        showRewardEffect();
                    },showLineEffectDelay);
                    timeIndexList.Add(index);
                }else{
                    
                    int index2 = Timer.create(()=>{
                        baseView.showRewardLine();
                    },showLineEffectDelay);

                    int index3 = Timer.create(()=>{
                        showRewardEffect();
                    },showRewardEffectDelay);

                    timeIndexList.Add(index3);
                    timeIndexList.Add(index2);
                }
            }
        }

        /// <summary>
        /// Resets the path to its first point, rebuilds every cell from before_result_view, and
        /// puts a box in place of the item in each cell listed in emptyPosList. before_result_view
        /// needs at least as many entries as itemList.
        /// </summary>
        void showGameProcess(){

            //播放小飞船动画
            isMoving = true;

            // trailObj and ufoObj come from async loads in Start, so a round started before they
            // finish loading runs without them.
            if(trailObj){
                trailObj.SetActive(true);
            }

            nextPosIndex = 1;
            direction = new Vector2 (0, 1);
            tempPos = new Vector3(pathPoint[0].x, pathPoint[0].y, 0f);

            if(ufoObj){
                var skeleton = ufoObj.Get<Spine.Unity.SkeletonAnimation>();
                var state = skeleton.state;
                state.SetAnimation(0, "move", true);
            }

            //删除老水果
            clearAllItem();

            //设置水果
            for(int i = 0;i < baseView.itemList.Count;i++){
                var itemId = Model<UserFruitModel>.Self.Vo.before_result_view[i];
                var itemName = Model<UserFruitModel>.Self.Vo.before_result_view[i].ToString();
                
                // The real item of a box cell is loaded later by showBoomEff when the box
                // explodes.
                if(emptyPosList.Contains(i)){
                    itemName = "box1";
                }

                var parent = baseView.itemList[i];
                // itemName is declared inside the loop, so each load callback sees its own cell's
                // name.
                Singleton<GameResManager>.Self.loadFruitItemByName(itemName,parent,(GameObject go)=>{
                    if(itemName != "box1"){
                        go.name = "item";
                        go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                        go.Get<Spine.Unity.SkeletonAnimation>().enabled = false;

                        Singleton<GameResManager>.Self.scaleFruitItem(go,100);
                    }else{
                        go.name = "box";

                        Singleton<GameResManager>.Self.scaleFruitItem(go,1f);
                    }
                    
                    go.setParent(parent);

                    // Items with ids of 9 or more may have a "desc" child canvas, which gets its
                    // own sort order above the items and a 0.01 scale.
                    if(itemId >= 9){
                        if(itemName != "box1"){
                            var descTrans = go.transform.Find("desc");
                            if(descTrans){


                                var descCanvas = descTrans.Get<Canvas>();
                                if(descCanvas){
                                    descCanvas.overrideSorting = true;
                                    descCanvas.sortingOrder = baseView.ItemDescSortLayer;
                                    descCanvas.overrideSorting = true;
                                }

                                descTrans.localScale = new Vector3(0.01f,0.01f,0.01f);
                            }
                        }
                    }

                    go.transform.localPosition = new Vector3(0f,0f,0f);
                });
            }
        }

        /// <summary>
        /// Each frame either steps toward the next waypoint or turns at it. After passing a point
        /// it advances nextPosIndex, picks a direction toward the new target on the other axis, and
        /// snaps the cross coordinate to that target to remove overshoot. Example: moveSpeed 600 at
        /// deltaTime 0.02 moves 12 units a frame.
        /// </summary>
        void moveUFO(){
            if (nextPosIndex < pathPoint.Count) {
                if (direction.x == 0) {
                    if ((direction.y > 0 && tempPos.y < pathPoint [nextPosIndex].y) || (direction.y < 0 && tempPos.y > pathPoint [nextPosIndex].y)) {
                        moveX = 0;
                        moveY = Time.deltaTime * moveSpeed * direction.y;
                    } else {
                        nextPosIndex++;
                        // When the last waypoint was just passed, no direction is set and
                        // moveX/moveY keep last frame's values, so that step is applied once more.
                        if (nextPosIndex < pathPoint.Count) {
                            if (tempPos.x > pathPoint [nextPosIndex].x) {
                                direction = new Vector2 (-1, 0);
                            } else {
                                direction = new Vector2 (1, 0);
                            }
                            tempPos.y = pathPoint [nextPosIndex].y;
                            moveX = Time.deltaTime * moveSpeed * direction.x;
                            moveY = 0;
                        }
                    }
                } else if (direction.y == 0) {
                    if ((direction.x > 0 && tempPos.x < pathPoint [nextPosIndex].x) || (direction.x < 0 && tempPos.x > pathPoint [nextPosIndex].x)) {
                        moveX = Time.deltaTime * moveSpeed * direction.x;
                        moveY = 0;
                    } else {
                        nextPosIndex++;
                        if (nextPosIndex < pathPoint.Count) {
                            if (tempPos.y > pathPoint [nextPosIndex].y) {
                                direction = new Vector2 (0, -1);
                            } else {
                                direction = new Vector2 (0, 1);
                            }
                            tempPos.x = pathPoint [nextPosIndex].x;
                            moveX = 0;
                            moveY = Time.deltaTime * moveSpeed * direction.y;
                        }
                    }
                }
            } else {
                //飞到终点后停止拖线
                if(tempPos.y < pathPoint [pathPoint.Count - 1].y){
                    isMoving = false;        
                    if(trailObj){
                        trailObj.SetActive(false);
                    }
                }else{
                    moveX = 0;
                    moveY = Time.deltaTime * moveSpeed * direction.y;
                }
            }

            
            // Skips movement on the frame the UFO stops.
            if(isMoving){
                tempPos.x = tempPos.x + moveX;
                tempPos.y = tempPos.y + moveY;

                //判断是否飞到方块位置
                checkPos(tempPos);

                if(ufoObj){
                    ufoObj.transform.localPosition = tempPos;
                }
            }
        }

        /// <summary>
        /// A cell counts as reached when the UFO is within 50 units of it on both axes.
        /// </summary>
        void checkPos(Vector3 ufoPos){
            for(int i = 0;i < baseView.itemList.Count;i++){
                if(Math.Abs(ufoPos.x - baseView.itemList[i].transform.localPosition.x) < 50){
                     if(Math.Abs(ufoPos.y - baseView.itemList[i].transform.localPosition.y) < 50){
                        //找到可以爆炸的box
                        if(emptyPosList.Contains(i)){

                            var boxTransform = baseView.itemList[i].Find("box");
                            if(boxTransform){
                                // Renaming the box means Find("box") fails on later frames, so
                                // each box explodes only once even though the UFO stays in range
                                // for several frames.
                                boxTransform.name = "boxDestroy";


                                var parentTransform = baseView.itemList[i];
                                var index = i;
                                showBoomEff(parentTransform,index);
                            }
                        }
                     }
                }
            }
        }

        /// <summary>
        /// Places the explosion and fire on the cell at once. After boomDelay it removes fire,
        /// explosion and box, adds smoke, and loads the cell's real item. The sound and vibration
        /// only happen if the explosion has finished loading by then.
        /// </summary>
        void showBoomEff(Transform parent,int index){

            //加载爆炸
            Singleton<GameResManager>.Self.loadFruitItemByName("boom1",parent,(GameObject go)=>{

                go.name = "boom";
                go.setParent(parent);
                go.transform.localPosition = new Vector3(0f,0f,0f);

                Singleton<GameResManager>.Self.scaleFruitItem(go,1f);

                ///加载火焰
                Singleton<GameResManager>.Self.loadBoomFire(parent,(fire)=>{
                    
                    fire.name = "fire";
                    fire.setParent(parent);
                });
            });

            int timeIndex = Timer.create(()=>{
                //删除火焰
                var fireTransform = parent.Find("fire");
                if(fireTransform){
                       GameObject.Destroy(fireTransform.gameObject);
                }

                //改变爆炸状态
                var boomTransform = parent.Find("boom");
                if(boomTransform){
                        GameObject.Destroy(boomTransform.gameObject);

                        Singleton<AudioManager>.Self.playSound(E_SoundId.baozha);
                        // 判断震动开关是否开启
                        if (!Controller<SettingCtrl>.Self.offShake && !Controller<SettingCtrl>.Self.offBattery)
                        {
                            Vibration.VibratePattern();
                        }

                        
                }

                //删除box
                var boxTransform = parent.Find("boxDestroy");
                if(boxTransform){
                        GameObject.Destroy(boxTransform.gameObject);
                }


                //load烟雾
                Singleton<GameResManager>.Self.loadBoomEffect((go)=>{
                    go.name = "smoke";
                    go.setParent(parent);
                    go.transform.localPosition = new Vector3(0f,0f,0f);
                });

                //加载字符图标
                var itemId = Model<UserFruitModel>.Self.Vo.before_result_view[index];
                Singleton<GameResManager>.Self.loadFruitItemByName(itemId.ToString(),parent,(GameObject go)=>{
                        go.name = "item";
                        go.Get<Spine.Unity.SkeletonAnimation>().enabled = false;
                        go.GetComponent<MeshRenderer>().sortingOrder = baseView.ItemSortLayer;
                        go.setParent(parent);

                        if(itemId >= 9){
                            var descTrans = go.transform.Find("desc");
                            if(descTrans){


                                var descCanvas = descTrans.Get<Canvas>();
                                if(descCanvas){
                                    descCanvas.overrideSorting = true;
                                    descCanvas.sortingOrder = baseView.ItemDescSortLayer;
                                    descCanvas.overrideSorting = true;
                                }

                                descTrans.localScale = new Vector3(0.01f,0.01f,0.01f);
                            }
                        }

                        go.transform.localPosition = new Vector3(0f,0f,0f);
                        Singleton<GameResManager>.Self.scaleFruitItem(go,100);
                });
            },boomDelay);

            // Kept so ending the round or destroying the view cancels a pending reveal.
            timeIndexList.Add(timeIndex);
            
        }

        /// <summary>
        /// Rate is reward over spend. Example: 1500 reward against all_spend_gold 500 gives 3. When
        /// spend is 0 the divisor is gold_bet times line count, for example 100 × 5 = 500, again
        /// giving 3.
        /// </summary>
        void showRewardEffect(){
            
            var bIsEvent = Model<UserFruitRewardModel>.Self.Vo.rewardList.Count>0;
            var isFreeBaoji = Model<UserFruitRewardModel>.Self.Vo.free_count > 0;

            var isBaoji = Model<UserFruitRewardModel>.Self.Vo.bet_rate > 0;
            var coinNum = Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold;
            var freeNum = Model<UserFruitRewardModel>.Self.Vo.free_count;
            float rate = 0f;
            if (Model<UserFruitRewardModel>.Self.Vo.all_spend_gold > 0)
            {
                rate = (float)Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold / (float)Model<UserFruitRewardModel>.Self.Vo.all_spend_gold;
            }
            else
            {
                rate = (float)Model<UserFruitRewardModel>.Self.Vo.all_view_reward_gold / (float)(AppSettings.GameConfigFriutBetSettings.Get(Controller<Fruit1Ctrl>.Self.FruitLineLv).gold_bet * Controller<Fruit1Ctrl>.Self.FruitLineCount);
            }

            Singleton<GameResManager>.Self.showRewardEffect(transform,baseView.EffectSortLayer,bIsEvent,isFreeBaoji, isBaoji,coinNum,freeNum,rate,Controller<Fruit1Ctrl>.Self.isAuto);
        }

        /// <summary>
        /// Removes every child of each cell, including leftover items, boxes, smoke and explosions
        /// from the previous round.
        /// </summary>
        void clearAllItem(){
            for(int i = 0;i < baseView.itemList.Count;i++){
                int childCount = baseView.itemList[i].childCount;
                for (int j = childCount-1; j >= 0; j--) {
                    var child = baseView.itemList[i].GetChild(j);
                    GameObject.Destroy(child.gameObject);
                }
            }
        }

        void clearAllTimer(){
            for(int i = 0;i < timeIndexList.Count;i++){
                Timer.cancle(timeIndexList[i]);
            }
        }

        /// <summary>
        /// Cancels pending timers so their callbacks do not run against this view after it is
        /// destroyed.
        /// </summary>
        protected override void OnDestroy(){
            base.OnDestroy();
            clearAllTimer();
        }

    }
}
