/*
 * Shows the rule screen for the honor fruit bets. Three info pages are switched by
 * OPEN_FRUIT_GUIDE_PAGE events that carry type "3". A table of ten bet tiers compares the player's
 * VIP level and total spend against each tier. Awake registers the page handler before OnEnable
 * fires, so the event sent on enable reaches this view's own showPage.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using AppSettings;
using Monster;

public class HonorFruitRuleView : View
{
    public GameObject infoPage1;
    public GameObject infoPage2;
    public GameObject infoPage3;

    public List<Text> lineNumList;
    public List<Text> vipNumList;
    public List<Text> goldNumList;
    public List<GameObject> tagList;
    public Text CurrentVipText;
    public Text CurrentSpendText;

    protected override void Awake()
    {
        base.Awake();
        initEvent();
        initView();
    }

    private void OnEnable()
    {
        // Sends page index 3 with type "3", which makes showPage open infoPage3, then asks the tab
        // group to activate tab 3.
        sendEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 3, "3");
        sendEvent(GameEvent.ACTIVE_TAB, E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 3);
    }

    private void initEvent()
    {
        onEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, showPage);
    }

    private void showPage(object index, object type)
    {
        // Events with any other type string are ignored. index must be a boxed int and type a
        // string, or the casts throw.
        if ((string)type == "3")
        {
            infoPage1.SetActive((int)index == 1);
            infoPage2.SetActive((int)index == 2);
            infoPage3.SetActive((int)index == 3);
        }
    }

    private void initView()
    {
        int vip = Model<PlayerModel>.Self.Vo.VipLv;
        long aspend = Model<UserHonorFruitDataRedModel>.Self.Vo.all_spend_gold;

        // Tiers 1 to 10 are read by id and written to slot i - 1, so all four lists need ten
        // entries.
        for (int i = 1; i <= 10; i++)
        {
            GameConfigHonourFriutBetSetting data = GameConfigHonourFriutBetSettings.Get(i);
            if (data.vip_lvl <= vip)
            {
                vipNumList[i - 1].text = "<color=#0DB400FF>" + data.vip_lvl + " </color>";

            }
            else
            {
                vipNumList[i - 1].text = "<color=#F7F6F6FF>" + data.vip_lvl + " </color>";
            }

            if (aspend >= data.total_gold)
            {
                goldNumList[i - 1].text = "<color=#0DB400FF>" + Functions.convertLongNum2ShortStr(data.total_gold, 5) + " </color>";
            }
            else
            {
                goldNumList[i - 1].text = "<color=#F7F6F6FF>" + Functions.convertLongNum2ShortStr(data.total_gold, 5) + " </color>";
            }

            // A tier counts as unlocked if either condition is met. For example, VIP 3 reaches a
            // tier with vip_lvl 3 even when spend is below that tier's total_gold, so its bet is
            // shown in green and its tag is shown.
            if (data.vip_lvl <= vip || aspend >= data.total_gold)
            {
                lineNumList[i - 1].text = "<color=#0DB400FF>" + Functions.convertLongNum2ShortStr(data.gold_bet, 5) + " </color>";
                tagList[i - 1].SetActive(true);
            }
            else
            {
                lineNumList[i - 1].text = "<color=#F7F6F6FF>" + Functions.convertLongNum2ShortStr(data.gold_bet, 5) + " </color>";
                tagList[i - 1].SetActive(false);
            }

        }

        CurrentVipText.text = vip.ToString();
        CurrentSpendText.text = Functions.convertLongNum2ShortStr(aspend, 5);
    }
}
