/*
 * Runs a three-column spinning reward display; WarView itself is empty. BattleTigerView fills each
 * column with copies of LaohuItems plus one result item chosen from MINIGAME_RESULT. It slides the
 * reward window in, then lets the columns spin until trunTime runs out. When all three report
 * tiger_trun_finish it shows the gold, slides the window out, restores realGold to VirtualAddGold
 * and closes the module.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.Core;
using DG.Tweening;
using Monster;
using Monster.Core;
using FrameWork.AssetManager;

public class WarView {

    public WarView() {
    }
}

public class BattleTigerView : View {
    public List<TigerItem> LaohuItems;

    public GameObject rewardWindow;
    public GameObject rewardEffect;
    public Text rewardTextGold;

    public TigerCol col1;
    public TigerCol col2;
    public TigerCol col3;

    /// <summary>
    /// Comma-separated, 1-based indices into LaohuItems, one per column; the value is replaced from
    /// the model in Awake.
    /// </summary>
    public string result = "3,2,1";

    private float upY = 800;
    private float downY = 100;
    private float trunTime = 1.0f;
    private List<TigerCol> tigerColList;
    private int finishC;

    private long currRewardGold;
    private long realGold;
    private bool isShowResult;

    protected override void Awake() {
        // While true, FixedUpdate does nothing; doStart clears it once the window has slid in.
        isShowResult = true;
        base.Awake();
        this.result = MonsterCommonModel.Self.MINIGAME_RESULT;

        currRewardGold = MonsterCommonModel.Self.REWARD_VIEW_GOLD;
        realGold = MonsterCommonModel.Self.REWARD_REAL_GOLD;
        trunTime = 1f;
        tigerColList = new List<TigerCol>();
        tigerColList.Add(col1);
        tigerColList.Add(col2);
        tigerColList.Add(col3);
        initEvent(); AudioManager.Self.playSound(E_SoundId.xingyunyaojiang);

    }
    private void initEvent() {

        NewGameEventManager.AddEventListener("tiger_trun_finish", tiger_trun_finish);

        MonsterCommonModel.Self.monsterReward(MonsterCommonModel.Self.currCommonType, null,
           0, () => {
               // The real gold is held back from VirtualAddGold during the spin and added back in
               // showRewardEff.
               MonsterCommonModel.Self.VirtualAddGold -= realGold;

               Sequence s = DOTween.Sequence();
               s.Append(rewardWindow.transform.DOLocalMove(new Vector3(0, downY, 0), 1));
               s.AppendCallback(delegate () {
                   doStart();
               });
           }, 0, false);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        NewGameEventManager.RemoveEventListner("tiger_trun_finish", tiger_trun_finish);
    }

    private void doStart() {
        isShowResult = false;
    }

    /// <summary>
    /// Counts finished columns; on the third, all borders light up and showRewardEff is invoked by
    /// name after 1 s.
    /// </summary>
    void tiger_trun_finish(System.Object obj) {
        finishC++;
        if (finishC == 3) {
            col1.showResultBorderLight();
            col2.showResultBorderLight();
            col3.showResultBorderLight();
            this.Invoke("showRewardEff", 1.0f);
        }
    }

    private void showRewardEff() {
        rewardEffect.SetActive(true);
        rewardTextGold.text = this.currRewardGold + "";
        Sequence s = DOTween.Sequence();
        // The window waits 2 s, then slides up over 0.8 s before the gold is credited and the view
        // destroyed.
        s.Append(rewardWindow.transform.DOLocalMove(new Vector3(0, upY, 0), 0.8f).SetDelay(2));
        s.AppendCallback(delegate () {
            MonsterCommonModel.Self.VirtualAddGold += realGold;
            EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
            rewardEffect.SetActive(false);
            isShowResult = false;
            Destroy(this.gameObject);
            sendEvent(E_Cmd.closeModule, UIManager.Self.CurWin);                
        });
    }

    void Start() {
        initView();
    }

    private void initView() {
        string[] resut = result.Split(',');
        for (int i = 1; i <= 3; i++) {
            switch (i) {
                case 1:
                    initCOl(col1, true, resut[0]);
                    break;

                case 2:
                    // The middle column is pushed with the opposite scroll direction from the
                    // outer two.
                    initCOl(col2, false, resut[1]);
                    break;

                case 3:
                    initCOl(col3, true, resut[2]);
                    break;
            }
        }
    }

    private void initCOl(TigerCol col, bool scrollUpToDown, string onceResult) {
        foreach (TigerItem item in LaohuItems) {
            TigerItem temp = Instantiate(item);
            col.pushItem(temp, scrollUpToDown);
        }
        // The result item is pushed last. Example: with "3,2,1", column 1 gets LaohuItems[2] as
        // its result.
        TigerItem ritem = Instantiate(LaohuItems[int.Parse(onceResult) - 1]);
        ritem.IsResultItem = true;
        col.pushItem(ritem, scrollUpToDown);
    }

    void FixedUpdate() {
        if (isShowResult) {
            return;
        }
        // Once trunTime drops below zero, every column gets update(true) in the same pass, and
        // isShowResult stops any further updates.
        trunTime -= Time.deltaTime;
        foreach (TigerCol col in tigerColList) {
            if (trunTime < 0) {
                col.update(true);
                isShowResult = true;
            } else {
                col.update(false);
            }
        }
    }

}
