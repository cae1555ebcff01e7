/*
 * Shows how much gold a player has spent as a progress bar against three reward tiers, and enables
 * the tier icons that have been reached. type picks one of four game variants, and Start asks that
 * variant's model for its info. When the model answers, getConfData reads the three tier costs
 * from the matching reward config and wires each icon's ClickEvent to send GREENFRUIT_GET_RED with
 * the tier's config id and a variant code. It then draws the bar. After that, every
 * GREENFRUIT_REFRESH_RED_PROCESS event redraws the bar from the model's current spend_gold.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Monster;

public class MiniGameRedTitView : View
{
    public E_RedProgress type;
    public Text goldNum;
    public Image goldRankImg1;
    public Image goldRankImg2;
    public Image goldRankImg3;
    public Image processImg;    
    /// <summary>
    /// Gold spend needed for each tier, expected to rise from cost1 to cost3, since updataGoldRank
    /// tests them from highest to lowest.
    /// </summary>
    private long cost1;
    private long cost2;
    private long cost3;

    /// <summary>
    /// Per-icon config ids and the variant code, copied onto the ClickEvents so a click tells the
    /// handler which tier and which game it concerns.
    /// </summary>
    private int intParam1;
    private int intParam2;
    private int intParam3;
    private string strParam;

    /// <summary>
    /// The last spend read from the model, which drives both the bar width and the label.
    /// </summary>
    private long  spend;


    protected override void Awake()
    {
        base.Awake();
        initEvent();
    }

    void Start()
    {
        switch (type)
        {
            case E_RedProgress.HonorFruit:
                // getInfo takes getConfData as a callback, so costs and click data are set only
                // once the model has replied.
                Model<UserHonorFruitDataRedModel>.Self.getInfo(getConfData);
                break;
            case E_RedProgress.HonorGod:
                Model<UserHonorGodDataRedModel>.Self.getInfo(getConfData);
                break;
            case E_RedProgress.MagicTree:
                Model<UserMagicTreeDataRedModel>.Self.getInfo(getConfData);
                break;
            case E_RedProgress.RedFruit:
                Model<UserLuckyFruitDataRedModel>.Self.getInfo(getConfData);
                break;
        }
    }

    private void initEvent()
    {
        onEvent(E_Cmd.GREENFRUIT_REFRESH_RED_PROCESS, updataGoldRank);
    }

    void getConfData()
    {
        switch (type)
        {
            case E_RedProgress.HonorFruit:
                // Costs come from the same config rows whose ids are stored as click parameters,
                // which keeps each icon paired with its cost.
                cost1 = Model<ConfigHonorFruitRewardModel>.Self.getDataById(100801).gold_cost;
                cost2 = Model<ConfigHonorFruitRewardModel>.Self.getDataById(100802).gold_cost;
                cost3 = Model<ConfigHonorFruitRewardModel>.Self.getDataById(100803).gold_cost;
                intParam1 = 100801;
                intParam2 = 100802;
                intParam3 = 100803;
                strParam = "1";
                // When the model's flag equals 1, the variant's info module opens after a
                // half-second timer. The RedFruit case uses 0.3 seconds instead.
                if (Model<UserHonorFruitDataRedModel>.Self.showHonorFruitInfo == 1)
                    Timer.create(() => {
                        Singleton<UIManager>.Self.openModule("HonorFruitInfo");
                    }, 0.5f);
                break;
            case E_RedProgress.HonorGod:
                cost1 = Model<ConfigHonorGodRewardModel>.Self.getDataById(100901).gold_cost;
                cost2 = Model<ConfigHonorGodRewardModel>.Self.getDataById(100902).gold_cost;
                cost3 = Model<ConfigHonorGodRewardModel>.Self.getDataById(100903).gold_cost;
                intParam1 = 100901;
                intParam2 = 100902;
                intParam3 = 100903;
                strParam = "2";
                if (Model<UserHonorGodDataRedModel>.Self.showHonorGodInfo == 1)
                    Timer.create(() => {
                        Singleton<UIManager>.Self.openModule("HonorGodInfo");
                    }, 0.5f);
                break;
            case E_RedProgress.MagicTree:
                cost1 = Model<ConfigMagicTreeRewardModel>.Self.getDataById(101801).gold_cost;
                cost2 = Model<ConfigMagicTreeRewardModel>.Self.getDataById(101802).gold_cost;
                cost3 = Model<ConfigMagicTreeRewardModel>.Self.getDataById(101803).gold_cost;
                intParam1 = 101801;
                intParam2 = 101802;
                intParam3 = 101803;
                strParam = "3";
                if (Model<UserMagicTreeDataRedModel>.Self.showMagicTreeRedInfo == 1)
                    Timer.create(() => {
                        Singleton<UIManager>.Self.openModule("MagicTreeInfo");
                    }, 0.5f);
                break;
            case E_RedProgress.RedFruit:
                cost1 = Model<ConfigLuckyFruitRewardModel>.Self.getDataById(100801).gold_cost;
                cost2 = Model<ConfigLuckyFruitRewardModel>.Self.getDataById(100802).gold_cost;
                cost3 = Model<ConfigLuckyFruitRewardModel>.Self.getDataById(100803).gold_cost;
                intParam1 = 100801;
                intParam2 = 100802;
                intParam3 = 100803;
                strParam = "4";
                if (Model<UserLuckyFruitDataRedModel>.Self.showLuckyFruitInfo == 1)
                    Timer.create(() => {
                        Singleton<UIManager>.Self.openModule("LuckyFruitInfo");
                    }, 0.3f);
                break;
        }
        // Each icon carries a ClickEvent. All three send the same command and differ only by
        // intParam.
        ClickEvent ce = goldRankImg1.Get<ClickEvent>();
        ClickEvent ce2 = goldRankImg2.Get<ClickEvent>();
        ClickEvent ce3 = goldRankImg3.Get<ClickEvent>();
        ce.intParam = intParam1;
        ce2.intParam = intParam2;
        ce3.intParam = intParam3;
        ce.strParam = strParam;
        ce2.strParam = strParam;
        ce3.strParam = strParam;
        ce.cmd = E_Cmd.GREENFRUIT_GET_RED;
        ce2.cmd = E_Cmd.GREENFRUIT_GET_RED;
        ce3.cmd = E_Cmd.GREENFRUIT_GET_RED;
        // Draws the bar right away instead of waiting for the first refresh event.
        updataGoldRank();
    }

    private void updataGoldRank()
    {
        float num = 0;
        switch (type)
        {
            case E_RedProgress.HonorFruit:
                spend = Model<UserHonorFruitDataRedModel>.Self.Vo.spend_gold;
                break;
            case E_RedProgress.HonorGod:
                spend = Model<UserHonorGodDataRedModel>.Self.Vo.spend_gold;
                break;
            case E_RedProgress.MagicTree:
                spend = Model<UserMagicTreeDataRedModel>.Self.Vo.spend_gold;
                break;
            case E_RedProgress.RedFruit:
                spend = Model<UserLuckyFruitDataRedModel>.Self.Vo.spend_gold;
                break;
        }
        // The highest tier reached decides which icons are clickable and show their effect. Every
        // icon below that tier is enabled as well.
        if (spend >= cost3)
        {
            goldRankImg1.Get<ClickEvent>().enabled = true;
            goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
            goldRankImg2.Get<ClickEvent>().enabled = true;
            goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
            goldRankImg3.Get<ClickEvent>().enabled = true;
            goldRankImg3.transform.Find("effect").gameObject.SetActive(true);
            // Past the top tier, the width starts at 310 and grows with spend divided by a fixed
            // divisor.
            num = 310 + (float)spend / 9999999999 * 70;
        }
        else if (spend < cost3 && spend >= cost2)
        {
            goldRankImg1.Get<ClickEvent>().enabled = true;
            goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
            goldRankImg2.Get<ClickEvent>().enabled = true;
            goldRankImg2.transform.Find("effect").gameObject.SetActive(true);
            goldRankImg3.Get<ClickEvent>().enabled = false;
            goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
            // Division here is done in float, so the width grows with spend / cost3 between
            // cost2 and cost3.
            num = 200 + (float)spend / cost3 * 110;
        }
        else if (spend < cost2 && spend >= cost1)
        {
            goldRankImg1.Get<ClickEvent>().enabled = true;
            goldRankImg1.transform.Find("effect").gameObject.SetActive(true);
            goldRankImg2.Get<ClickEvent>().enabled = false;
            goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
            goldRankImg3.Get<ClickEvent>().enabled = false;
            goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
            // Between cost1 and cost2 the width starts at 75. With cost2 at 200 and spend at 150,
            // it is 75 + 0.75 × 125 = 168.75.
            num = 75 + (float)spend / cost2 * 125;
        }
        else
        {
            goldRankImg1.Get<ClickEvent>().enabled = false;
            goldRankImg1.transform.Find("effect").gameObject.SetActive(false);
            goldRankImg2.Get<ClickEvent>().enabled = false;
            goldRankImg2.transform.Find("effect").gameObject.SetActive(false);
            goldRankImg3.Get<ClickEvent>().enabled = false; 
            goldRankImg3.transform.Find("effect").gameObject.SetActive(false);
            // Below cost1 the width grows from 0 toward 75 with spend / cost1.
            num = 0 + (float)spend / cost1 * 75;
        }
        // Only the width changes, and the height stays 26.
        processImg.Get<RectTransform>().sizeDelta = new Vector2(num, 26);
        // The label shows spend formatted by Functions.convertLongNum2ShortStr, with 6 as its
        // second argument.
        goldNum.text = Functions.convertLongNum2ShortStr(spend,6);
    }
}
