/*
 * Shows the HappyJoy ranking screen: the player's won gold, six tab labels with claim counts, and
 * an avatar grid for the selected tab and page. On Awake it registers with HappyJoyCtrl and asks
 * HappyJoyModel for server data. Start then re-sends the controller's current index and page as
 * tab events. HappyJoyCtrl calls showInfo on each index or page change, which destroys the old
 * avatars and starts a coroutine that builds one avatar per frame before laying out the content
 * grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Monster;
using FrameWork;
using UnityEngine.UI;
using System;
using AppSettings;

public class HappyJoyView : View {
    public GameObject playerPrefab;
    public Text myGold;
    public Text achievementNum;
    public Text myRank;
    public Transform content;
    public List<Text> btnList;
    public List<Text> moneyNumTexts;
    public List<Text> goldNumTexts;
    public List<Text> getCountTexts;
    public Animator leftAnim;
    private List<HappyJoyIconView> _pList;
    private Coroutine _loadRoutine;

    /// <summary>
    /// Handle returned by Timer.create, kept so OnDestroy can cancel the delayed animator start.
    /// </summary>
    int loadTimeIndex;
    protected override void Awake() {
        base.Awake();
        playerPrefab.SetActive(false);
        _pList = new List<HappyJoyIconView>();
        Controller<HappyJoyCtrl>.Self.addView(this);
        Model<HappyJoyModel>.Self.getServerData();
    }
    void Start() {
        sendEvent(GameEvent.ACTIVE_TAB, E_Cmd.selectHappyJoyIndex, Controller<HappyJoyCtrl>.Self.CurrentIndex);
        sendEvent(GameEvent.ACTIVE_TAB, E_Cmd.selectHappyJoyPage, Controller<HappyJoyCtrl>.Self.CurrentPage);
        initView();
        // The left-side animator starts 0.15 seconds after Start, unless the view is destroyed
        // first.
        loadTimeIndex=Timer.create(() => {
            leftAnim.enabled = true;
        }, 0.15f);
    }
    protected override void OnDestroy() {
        base.OnDestroy();
        Timer.cancle(loadTimeIndex);
        StopCoroutine("loadPlayer");
    }
    public void initNumFromeTab() {
        for (int i = 1; i <= 6; i++) {
            GameConfigHappyJoyVo vo = Model<GameConfigHappyJoyModel>.Self.getData(i);
            if (vo == null) {
                continue;
            }
            List<long[]> itemList = Functions.itemStr2IntList(vo.item_reward);
            btnList[i - 1].text = Functions.convertRedPacketNum2RmbNumStr(itemList[0][1]);
            moneyNumTexts[i - 1].text = Functions.convertRedPacketNum2RmbNumStr(itemList[0][1]); 
            goldNumTexts[i - 1].text = Functions.convertLongNum2ShortStr((vo.gold_value),5);
            // Claim counts always come from page 1 of each tab's ranking, keyed by the gold
            // threshold as a string; a null or empty list shows 0 out of nums.
            List<HappyJoyVo> rankList = Model<HappyJoyModel>.Self.getInfo((vo.gold_value).ToString(), 1);
            if (rankList != null && rankList.Count > 0) {
                getCountTexts[i-1].text = rankList.Count + "/" + vo.nums;
            }
            else {
                getCountTexts[i - 1].text = "0/"+ vo.nums;
            }
        }
    }
    private void initView() {
        UserDayRecordVo vo = Model<UserDayRecordModel>.Self.Vo;
        if (vo != null) {
            myGold.text = Functions.convertLongNum2ShortStr(vo.win_gold_amount, 4);
        }
        else {
            myGold.text = "0";
        }
    }

    public void showInfo() {
        // A build still running is stopped first, so two coroutines never add avatars to _pList at
        // the same time.
        if (_loadRoutine != null) {
            StopCoroutine(_loadRoutine);
            _loadRoutine = null;
        }
        // Destroy takes effect at the end of the frame; the list itself is cleared when loadPlayer
        // starts.
        for (int i = 0; i < _pList.Count; i++) {
            if (_pList[i] != null) {
                Destroy(_pList[i].gameObject);
            }
        }
        GameConfigHappyJoyVo vo = Model<GameConfigHappyJoyModel>.Self.getData(Controller<HappyJoyCtrl>.Self.CurrentIndex);
        if(vo!=null)
        {
            List<HappyJoyVo> rankList = Model<HappyJoyModel>.Self.getInfo(vo.gold_value.ToString(), Controller<HappyJoyCtrl>.Self.CurrentPage);
            if (rankList != null && rankList.Count > 0) {
                // -1 marks that the player's user id is not on this page; otherwise the entry's
                // rank field is shown, and if several entries match, the last one wins.
                int selfRank = -1;
                _loadRoutine = StartCoroutine(loadPlayer(rankList));
                for (int i = 0; i < rankList.Count; i++) {
                    long uid = rankList[i].user_id;
                    if (uid == Model<PlayerModel>.Self.Vo.UserId) {//计算玩家排名
                        selfRank = rankList[i].rank;
                    }
                }
                if (selfRank == -1) {
                    myRank.text = "未上榜";
                }
                else {
                    myRank.text = selfRank.ToString();
                }
                // The count is this page's entries only; for example, 12 entries with nums 50
                // shows 12/50.
                achievementNum.text = rankList.Count + "/" + vo.nums;
            }
            else
            {
                achievementNum.text = 0 + "/" + vo.nums;
                myRank.text = "未上榜";
            }
        }

    }

    private IEnumerator loadPlayer(List<HappyJoyVo> rankList) {
        int index = 0;
        _pList.Clear();
        // Builds one prefab copy per frame (yield return 1 waits a frame), so a long list spreads
        // its cost; each copy is scaled to 0.7 and its local z set to 0.
        while (index < rankList.Count) {
            GameObject g = Instantiate(playerPrefab);
            g.SetActive(true);
            g.transform.SetParent(content);
            g.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y, 0);
            HappyJoyIconView iconView = g.Get<HappyJoyIconView>();
            iconView.setUI(rankList[index].avatar, rankList[index].iconUrl, rankList[index].avatarBorder, rankList[index].userName);
            _pList.Add(iconView);
            index++;
            yield return 1;
        }
        // Layout runs only after every entry exists.
        refresh();
    }

    private void refresh() {
        AnimMono player = content.Get<AnimMono>();
        player.setItems(_pList);
        player.playAnim();
        // The height is rows of five times the row spacing, plus 10. For 12 entries and a deltaY
        // of -100: ceil(2.4) = 3 rows, 3 * 100 + 10 = 310, with the width fixed at 592. The scroll
        // position then resets to the top.
        content.Get<RectTransform>().sizeDelta = new Vector2(592, Mathf.Ceil(_pList.Count / 5.0f) * Mathf.Abs(player.deltaY)*1+ 10);
        content.Get<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
}
