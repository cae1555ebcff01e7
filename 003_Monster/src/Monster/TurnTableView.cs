/*
 * Runs the turntable screen. It draws the wheel's reward slots from wheel config 1, builds a
 * sorted list of purchase rows, shows how many of item 901 the bag holds, and animates the pointer
 * to the prize the server returned. A spin starts from the runTable event, which checks CanRun and
 * the item count and then asks TurnTableModel to spin. When showResult is called it maps the
 * server reward to a wheel slot. runPlane then turns the pointer with iTween, and the completion
 * callback pops the rewards and re-enables input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using System;
using AppSettings;

namespace Monster {
    public class TurnTableView : View {
        public Transform point;
        public GameObject light;
        public int rotate;
        public float speed;
        public float delay;
        public iTween.EaseType runType;
        public List<GameObject> rewardList;
        public Text itemNum;
        public Transform content;
        public GameObject oneTimeBtn;
        public GameObject tenTimeBtn;
        private List<TurnTableItem> itemList;
        private int loadTimeIndex;
        /// <summary>
        /// This is the bag item a spin uses: runTable checks that num of it are present, and
        /// showItemNum displays its count.
        /// </summary>
        private int itemId = 901;
        private int angle;  //当前旋转的角度
        private int lastAngle;  //上次旋转的角度

        #region 生命周期
        protected override void Awake() {
            base.Awake();
            // Registering in Awake makes this instance the controller's View before Start sets
            // CanRun, whose setter walks MyView's children.
            Controller<TurnTableCtrl>.Self.addView(this);            
        }
        // Use this for initialization
        void Start() {
            light.SetActive(false);
            onEvent(E_Cmd.refreshBag, showItemNum);
            onEvent(E_Cmd.runTable, runTable);
            itemList = new List<TurnTableItem>();
            initTable();
            Controller<TurnTableCtrl>.Self.CanRun = true;
            // Row loading is deferred 0.15 s. The timer index is kept so OnDestroy can cancel it
            // if the view closes first.
            loadTimeIndex = Timer.create(()=> {
                StartCoroutine(loadItem());
            }, 0.15f);
            
        }
        protected override void OnDestroy() {
            base.OnDestroy();            
            Timer.cancle(loadTimeIndex);
            StopCoroutine(loadItem());
            iTween.Stop(this.gameObject);
            Model<BagModel>.Self.clearRewards();
        }
        #endregion 生命周期

        #region 抽奖
        /// <summary>
        /// num is the number of spins. The same value is the item count checked and, as a string,
        /// the argument sent to the model. Nothing happens while CanRun is false or when the bag
        /// lacks enough of the item.
        /// </summary>
        public void runTable(int num) {
            if (Controller<TurnTableCtrl>.Self.CanRun) {
                light.SetActive(false);
                if (Model<BagModel>.Self.isItemEnough(num, itemId)) {
                    Model<TurnTableModel>.Self.runTabel(num.ToString());
                }
            }
        }
        #endregion 抽奖
        #region 抽奖回调
        public void showResult() {
            TurnTableVo vo = Model<TurnTableModel>.Self.Vo;
            if(vo != null) {
                // lastAngle is what remains of a full turn from the previous stop angle, so the
                // next rotation first brings the pointer back to slot 0. For example, a previous
                // stop at 240 gives 120. On the first spin angle is 0, so lastAngle is 360 and
                // adds one extra turn.
                lastAngle = 360 - angle;
                GameConfigShopWheelSetting conf = GameConfigShopWheelSettings.Get(1);
                List<long[]> rewardlist = Functions.itemStr2IntList(conf.reward2);
                List<long[]> serverlist = Functions.itemStr2IntList(vo.reward);
                // Matching uses the count field [1], not the item ID. For each server reward the
                // first wheel entry with an equal count is taken, and a later server reward
                // overrides an earlier one. With no match the index stays 0.
                int rewardIndex = 0;
                for (int i = 0; i < serverlist.Count; i++) {
                    for (int j = 0; j < rewardlist.Count; j++) {
                        if (serverlist[i][1] == rewardlist[j][1]) {
                            rewardIndex = j;
                            break;
                        }
                    }
                }
                // Slot j stops at 360 − 60·j degrees, and slot 0 stops at 0. An index above 5
                // leaves angle at its previous value.
                switch (rewardIndex) {
                    case 0:
                        angle = 0;
                        break;
                    case 1:
                        angle = 300;
                        break;
                    case 2:
                        angle = 240;
                        break;
                    case 3:
                        angle = 180;
                        break;
                    case 4:
                        angle = 120;
                        break;
                    case 5:
                        angle = 60;
                        break;
                }

                runPlane();
            }
        }
        private void runPlane() {
            // Sets the record type BagModel uses when moveCallback later calls popReward.
            Model<BagModel>.Self.Type = E_RecordRes.allItem;
            // iTween's RotateBy z amount is in full turns, and here it is negative. The pointer
            // turns rotate whole turns, then lastAngle to reach slot 0, then angle to reach the
            // prize. For example, rotate 5, previous stop 240 and new angle 120 give −5 − 0.333 −
            // 0.333 = −5.667 turns, so the pointer rests at −120°.
            float num_rotate = -rotate - angle / 360f - lastAngle / 360f;
            // iTween calls moveCallback by name on this gameObject, so renaming that method breaks
            // the completion step without any compile error.
            iTween.RotateBy(point.gameObject, iTween.Hash("z", num_rotate, "speed", speed,"delay", delay, "easeType", runType, "oncomplete", "moveCallback", "onCompleteTarget", this.gameObject));
        }
        void moveCallback() {
            Model<BagModel>.Self.popReward();
            Controller<TurnTableCtrl>.Self.CanRun = true;
            light.SetActive(true);
        }
        /// <summary>
        /// Fills wheel slot i from entry i of wheel config 1's reward2 list: the count text, the
        /// icon, and the item ID for the info tap. rewardList must not have more slots than reward2
        /// has entries.
        /// </summary>
        private void initTable() {
            GameConfigShopWheelSetting conf = GameConfigShopWheelSettings.Get(1);
            List<long[]> rewardlist = Functions.itemStr2IntList(conf.reward2);
            for(int i = 0; i < rewardList.Count; i++) {
                rewardList[i].transform.Find("bg/num").Get<Text>().text = Functions.convertLongNum2ShortStr(rewardlist[i][1], 4);
                GameConfigItemBaseSetting gameConfig = GameConfigItemBaseSettings.Get((int)rewardlist[i][0]);
                Singleton<GameResManager>.Self.getItemByName(rewardList[i].transform.Find("bg/icon").Get<Image>(), gameConfig.icon, null, false, true);
                rewardList[i].transform.Find("bg/icon").Get<ClickItemInfo>().itemId = (int)rewardlist[i][0];
            }
        }
        #endregion 抽奖回调

        #region 其他
        /// <summary>
        /// Requests one TurnTableItem prefab per config item, one request per frame, then calls
        /// refresh. createItem appends each loaded row to itemList. refresh indexes itemList for
        /// every config item, so every load must have completed by then.
        /// </summary>
        private IEnumerator loadItem() {
            int index = 0;
            while (index < Controller<TurnTableCtrl>.Self.Items.Count) {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/TurnTableItem", createItem);
                index++;
                yield return 1;
            }
            refresh();
        }
        private void refresh() {
            for(int i = 0; i < Controller<TurnTableCtrl>.Self.Items.Count; i++) {
                itemList[i].setUI(Controller<TurnTableCtrl>.Self.Items[i]);
            }
            // Sort uses TurnTableItem.CompareTo. Re-parenting in sorted order appends each row as
            // the last child of content, which sets their display order.
            itemList.Sort();
            for(int i = 0; i < itemList.Count; i++) {
                itemList[i].transform.SetParent(content, false);
            }
            AnimMono ani = content.Get<AnimMono>();
            ani.setItems<TurnTableItem>(itemList);
            // Height is the number of rows times the row spacing plus 10. For example 7 items with
            // repeatX 2 gives 4 rows, so a partly filled last row is counted.
            content.Get<RectTransform>().sizeDelta = new Vector2(550, Mathf.CeilToInt((float)itemList.Count / ani.repeatX) * Mathf.Abs(ani.deltaY) + 10);
            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
            showItemNum();
        }

        private void showItemNum() {
            // Shows 0 when the bag has no entry for the item.
            if (Model<BagModel>.Self.selectVo(itemId) != null) {
                itemNum.text = Model<BagModel>.Self.selectVo(itemId).itemCount.ToString();
            } else {
                itemNum.text = "0";
            }
        }
        private void createItem(GameObject o) {
            TurnTableItem item = o.Get<TurnTableItem>();
            itemList.Add(item);
        }
        #endregion 其他

    }
}
