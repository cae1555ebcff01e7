/*
 * Drives the shared fruit-slot screen. It shows the player's name, avatar, frame and gold, spawns
 * a fruit in each slot of itemList, and toggles the payline objects in lineList along with the
 * matching spin-button variant. Awake registers the pay-finish listener and reserves sorting
 * orders, and Start fills in the player info. A caller passes win data through setRewardData and
 * then sets IsLoopLineEffect, after which Update cycles through the winning lines one every 1.5
 * seconds and lights their fruits. showLine and closeAllLineEffect stop that loop and reset its
 * index and timer, and hideAllLineEffect clears the lit state before each new line is shown.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.Core;
using Monster;
using System;
public class FruitGameCommonView : View
{
    public Text userName;
    public Image userIcon;
    public Image userIconFrame;
    public NumberChangeer userGold;
    public Text lineLv;
    public Text lineCount;

    public GameObject normalBtn;
    public GameObject autoBtn;
    public GameObject freeBtn;
    public GameObject autoFreeBtn;

    public Canvas LineCanvas;
    public List<GameObject> lineList;
    public List<Transform> itemList;
    /// <summary>
    /// Sorting orders are reserved once in initViewLayer, so fruit meshes, skill descriptions, the
    /// line canvas and effects stack above the view's own canvas order.
    /// </summary>
    private int _canvasLayer;
    private int _itemSortLayer;
    private int _itemDescSortLayer;
    private int _effectSortLayer;
    public int CanvasLayer { get { return _canvasLayer; } }
    public int ItemSortLayer { get { return _itemSortLayer; } }
    public int ItemDescSortLayer { get { return _itemDescSortLayer; } }
    public int EffectSortLayer { get { return _effectSortLayer; } }

    /// <summary>
    /// Countdown until the next winning line is shown. Because it starts at 0, the first line
    /// appears on the first looped frame.
    /// </summary>
    private float _loopLineEffectTime = 0;
    public float LoopLineEffectTime { get { return _loopLineEffectTime; } set { _loopLineEffectTime = value; } }
    private bool _isLoopLineEffect = false;
    public bool IsLoopLineEffect { get { return _isLoopLineEffect; } set { _isLoopLineEffect = value; } }
    /// <summary>
    /// Counts the lines shown so far in the loop. It is taken modulo the reward count, so it can
    /// keep growing while the display cycles.
    /// </summary>
    private int _actLineIndex = 0;
    public int ActLineIndex { get { return _actLineIndex; } set { _actLineIndex = value; } }


    protected override void Awake()
    {
        base.Awake();
        initEvent();
        initViewLayer();
    }

    private void Start()
    {
        initUserInfo();
    }

    private void Update()
    {
        if (_isLoopLineEffect)
        {
            loopLineEffect();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unregisters the handler added in initEvent, so a destroyed view is no longer called when
        // a payment finishes.
        EventManager.removeAction("GAME_PAYFINISH", onPayFinish);
    }


    private void initEvent()
    {
        EventManager.addAction("GAME_PAYFINISH", onPayFinish);
    }

    private void onPayFinish()
    {
        // Refreshes the gold display from the player model after a payment.
        userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
    }

    private void initViewLayer()
    {
        _canvasLayer = Singleton<UIManager>.Self.increaseOrder(false);
        _itemSortLayer = _canvasLayer + 1;
        _itemDescSortLayer = _canvasLayer + 1;
        LineCanvas.sortingOrder = _canvasLayer + 3;
        _effectSortLayer = _canvasLayer + 5;
    }

    private void initUserInfo()
    {
        userName.text = Model<PlayerModel>.Self.Vo.userName;
        userGold.Number = Model<PlayerModel>.Self.Vo.Gold;
        Model<PlayerModel>.Self.getUserIcon(userIcon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
        Model<PlayerModel>.Self.getUserIconBorder(userIconFrame, Model<PlayerModel>.Self.Vo.avatarBorder);   
    }

    /// <summary>
    /// Holds the winning lines of the latest spin, set by setRewardData. loopLineEffect,
    /// showCurrentActLine and showRewardLine all read it.
    /// </summary>
    private List<UserFruitRewardDataVo> rewardList;
    private void loopLineEffect()
    {
        // With no winning lines, the timer is left untouched and nothing is shown. rewardList must
        // already be set through setRewardData before looping is turned on.
        if (rewardList.Count <= 0)
        {
            return;
        }
        // Every 1.5 seconds the previous highlight is cleared, the next line is shown and the
        // index advances. With 3 rewards, the index runs 0,1,2,3,… and shows rewards 0,1,2,0,…
        _loopLineEffectTime -= Time.deltaTime;
        if (_loopLineEffectTime <= 0)
        {
            _loopLineEffectTime = 1.5f;
            hideAllLineEffect();
            showCurrentActLine();
            _actLineIndex++;
        }
    }

    private void showCurrentActLine()
    {
        // The modulo keeps the index in range however many times the loop has ticked.
        UserFruitRewardDataVo reward = rewardList[_actLineIndex % rewardList.Count];
        AppSettings.GameConfigFriutLineSetting setting = AppSettings.GameConfigFriutLineSettings.Get(reward.line_rule_id);
        // line_rule lists 1-based slot numbers separated by commas, and line_rule_id is also
        // 1-based, which is why lineList and itemList are indexed with -1.
        string[] posList = setting.line_rule.Split(',');
        lineList[reward.line_rule_id - 1].SetActive(true);
        int num = reward.line_count;
        lineList[reward.line_rule_id - 1].SetActive(true);
        lineList[reward.line_rule_id - 1].transform.Find("trail").gameObject.SetActive(true);
        for (int i = 0; i < posList.Length; i++)
        {
            // Only the first line_count slots of the rule are lit. A rule of five slots with
            // line_count 3 animates only the slots named at posList positions 0 to 2.
            if (i >= num)
            {
                break;
            }
            var id = int.Parse(posList[i]);
            GameObject fruitItem = itemList[id - 1].Find("item").gameObject;
            fruitItem.Get<Spine.Unity.SkeletonAnimation>().enabled = true;
            var lightItem = itemList[id - 1].Find("light");
            // The light object is loaded once per slot and then reused. hideAllLineEffect only
            // deactivates it, so later passes find it by name and reactivate it.
            if (lightItem)
            {
                lightItem.gameObject.SetActive(true);
            }
            else
            {
                Singleton<GameResManager>.Self.getFruitItemLightFab((gob) => {
                    gob.name = "light";
                    var jdc = gob.addCmpt<JoyUIDepth>();
                    gob.transform.SetParent(itemList[id - 1]);
                    gob.transform.localScale = itemList[id - 1].transform.localScale;
                    gob.transform.localPosition = Vector3.zero;
                    gob.SetActive(true);
                });
            }
        }
    }

    private void clearAllItem()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // childCount is read once. Object.Destroy takes effect at the end of the frame, so
            // GetChild(j) keeps seeing every child during this loop.
            var cc = itemList[i].childCount;
            for (int j = 0; j < cc; j++)
            {
                var trans = itemList[i].GetChild(j);
                GameObject gob = trans.gameObject;
                UnityEngine.Object.Destroy(gob);
            }
        }
    }

    public void setRewardData(List<UserFruitRewardDataVo> list)
    {
        rewardList = list;
    }

    /// <summary>
    /// Exactly one of the four buttons is active for each combination of auto and free. Their scale
    /// is reset to 1, and in free mode both free variants show freeCount.
    /// </summary>
    public void refreshBtn(bool isAuto, bool isFree, int freeCount = 0)
    {
        autoFreeBtn.SetActive(isAuto && isFree);
        autoBtn.SetActive(isAuto && !isFree);
        freeBtn.SetActive(!isAuto && isFree);
        normalBtn.SetActive(!isAuto && !isFree);

        normalBtn.transform.localScale = Vector3.one;
        autoBtn.transform.localScale = Vector3.one;
        freeBtn.transform.localScale = Vector3.one;
        autoFreeBtn.transform.localScale = Vector3.one;

        if (isFree)
        {
            freeBtn.transform.Find("num").Get<Text>().text = freeCount.ToString();
            autoFreeBtn.transform.Find("num").Get<Text>().text = freeCount.ToString();
        }
    }

    public void showRewardLine()
    {
        // Shows every winning line at once, with its trail, without lighting any fruits.
        foreach (var reward in rewardList)
        {
            lineList[reward.line_rule_id - 1].SetActive(true);
            lineList[reward.line_rule_id - 1].transform.Find("trail").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops each fruit's Spine animation and hides each slot's light and every line's trail, but
    /// leaves the line objects themselves active.
    /// </summary>
    public void hideAllLineEffect()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            Transform item = itemList[i].Find("item");
            if (item)
            {
                Spine.Unity.SkeletonAnimation ani = item.Get<Spine.Unity.SkeletonAnimation>();
                ani.enabled = false;
            }
            Transform light = itemList[i].Find("light");
            if (light)
            {
                light.gameObject.SetActive(false);
            }

        }
        for (int i = 0; i < lineList.Count; i++)
        {
            lineList[i].transform.Find("trail").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stops the highlight loop, resets its state, then shows the first count lines. Count 3
    /// activates lineList[0..2] and hides the rest, and count 0 hides them all.
    /// </summary>
    public void showLine(int count = 0)
    {
        IsLoopLineEffect = false;
        ActLineIndex = 0;
        LoopLineEffectTime = 0;
        hideAllLineEffect();
        for (int i = 0; i < lineList.Count; i++)
        {
            lineList[i].SetActive(i <= count - 1);
        }
    }

    /// <summary>
    /// Does the same reset as showLine, then hides every line.
    /// </summary>
    public void closeAllLineEffect()
    {
        IsLoopLineEffect = false;
        ActLineIndex = 0;
        LoopLineEffectTime = 0;
        hideAllLineEffect();
        for (int i = 0; i < lineList.Count; i++)
        {
            lineList[i].SetActive(false);
        }
    }

    public void refreshLineLv(int num)
    {
        lineLv.text = num.ToString();
    }

    /// <summary>
    /// Updates both which lines are visible and the number shown.
    /// </summary>
    public void refreshLineCount(int count)
    {
        showLine(count);
        lineCount.text = count.ToString();
    }

    /// <summary>
    /// Sets both labels only. Unlike refreshLineCount, it does not change which lines are active.
    /// </summary>
    public void initLineLevel(int lv, int count)
    {
        lineLv.text = lv.ToString();
        lineCount.text = count.ToString();
    }

    public void initAllItems(List<int> ids)
    {
        // Old fruits are destroyed first, and the new ones load asynchronously through
        // GameResManager.
        clearAllItem();
        if (ids != null && ids.Count > 0)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                // ids is read by slot index, so a non-empty list needs at least itemList.Count
                // entries.
                int itemId = ids[i];
                Transform parent = itemList[i].transform;
                // itemId and parent are declared inside the loop, so each callback captures its
                // own slot's values even if it runs after the loop has ended.
                Singleton<GameResManager>.Self.loadFruitItemByName(itemId.ToString(), parent, (go) =>
                {
                    go.name = "item";
                    go.Get<Spine.Unity.SkeletonAnimation>().enabled = false;
                    // Fruit meshes use the item order reserved in initViewLayer, one above the
                    // view canvas.
                    go.GetComponent<MeshRenderer>().sortingOrder = _itemSortLayer;
                    go.setParent(parent, true);
                    //设置技能描述
                    if (itemId >= 9)
                    {
                        //logic写死...
                        Transform descRoot = go.transform.Find("desc");
                        // Fruits with id 9 or above may carry a desc child. Its canvas gets its
                        // own sorting order, and the child is shrunk to 0.01 of its size.
                        if (descRoot)
                        {
                            //显示description
                            Canvas canvas = descRoot.Get<Canvas>();
                            if (canvas)
                            {
                                canvas.overrideSorting = true;
                                canvas.sortingOrder = _itemDescSortLayer;
                            }
                            descRoot.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                        }
                    }
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    Singleton<GameResManager>.Self.scaleFruitItem(go, 100);
                });
            }
        }
        else
        {
            //没有ID就随机
            for (int i = 0; i < itemList.Count; i++)
            {
                // The int overload of Random.Range excludes its maximum, so 11 yields ids up to 10
                // and the id 9 or above branch below can still be reached.
                int itemId = UnityEngine.Random.Range(1, 11);// 1 ~ 10
                Transform parent = itemList[i].transform;
                Singleton<GameResManager>.Self.loadFruitItemByName(itemId.ToString(), parent, (go) =>
                {
                    go.name = "item";
                    go.Get<Spine.Unity.SkeletonAnimation>().enabled = false;
                    go.GetComponent<MeshRenderer>().sortingOrder = _itemSortLayer;
                    go.setParent(parent, true);
                    //设置技能描述
                    if (itemId >= 9)
                    {
                        //logic写死...
                        Transform descRoot = go.transform.Find("desc");
                        if (descRoot)
                        {
                            //显示description
                            Canvas canvas = descRoot.Get<Canvas>();
                            if (canvas)
                            {
                                canvas.overrideSorting = true;
                                canvas.sortingOrder = _itemDescSortLayer;
                                canvas.overrideSorting = true;
                            }
                            descRoot.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                        }
                    }
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    Singleton<GameResManager>.Self.scaleFruitItem(go, 100);
                });
            }
        }
    }
}
