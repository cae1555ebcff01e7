/*
 * Shows the bet-pool panel. On Awake it fills the odds table from the bet settings, then asks the
 * rank model for data and renders it in updateDataView. The bet amount comes from the bet model,
 * and the rank entries set the layout: the first fills the top-payout panel, the second reuses the
 * rankItem template, and each later one is a clone of that template under the same parent. If
 * there are no entries, both are hidden and the noItem placeholder is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

public class LuckyTreeBetInfo : MonoBehaviour
{
    public Text betgoldText;   // 获得的金额
    public Text vipText;// vip
    public Text playerNameText;// 昵称
    public Text playerCoinText;// 金币
    public Text rewardTimeText;// 时间
    public GameObject maxRewardPlayer;// 最高派彩玩家
    public FruitRewardRankItem rankItem; // 派彩榜
    public Image userIconImage;
    public Image userFrameIconImage;
    public GameObject noItem;
    // 概率详情
    public List<GameObject> tabItemList;

    void Awake()
    {
        // The table uses static settings only, so it does not wait for the rank data requested on
        // the next line.
        this.initTabelView();
        // updateDataView is handed to the model as the callback; the rank part of the view is
        // filled only from it.
        Model<Monster.LuckyTreeBetRankModel>.Self.getTreeBetInfo(updateDataView);
    }
    // 初始化概率详情
    void initTabelView()
    {
        var gcsList = AppSettings.GameConfigGoodluckDtreeBetSettings.GetAll();
        int i = 0;
        foreach (var item in gcsList)
        {
            // Only settings rows with a positive rate2 get a table row, packed in order with no
            // gaps. Rows past tabItemList.Count are dropped, and unused tab items keep their
            // prefab text. For example, settings with rate2 of 5, 0 and 3 fill tab items 0 and 1.
            if (item.rate2 > 0 && i < this.tabItemList.Count)
            {
                tabItemList[i].transform.Find("Text1").Get<Text>().text = item.gold_bet.ToString();
                tabItemList[i].transform.Find("Text2").Get<Text>().text = item.rate2 + "%";
                tabItemList[i].transform.Find("Text3").Get<Text>().text = item.rate3 + "%";
                tabItemList[i].transform.Find("Text4").Get<Text>().text = item.rate4 + "%";
                tabItemList[i].transform.Find("Text5").Get<Text>().text = item.rate5 + "%";
                tabItemList[i].transform.Find("Text6").Get<Text>().text = item.vip_lvl.ToString();
                i++;
            }
            
        }
    }



    void updateDataView()
    {
        this.betgoldText.text = Model<Monster.LuckyTreeBetModel>.Self.Vo.bet_val + "";
        // With no rank entries, the top-player panel and the template row are hidden and only the
        // placeholder shows.
        if (Model<Monster.LuckyTreeBetRankModel>.Self.BaseVos.Count <= 0)
        {
            this.maxRewardPlayer.SetActive(false);
            this.rankItem.gameObject.SetActive(false);
            this.noItem.SetActive(true);
        }
        else
        {
            this.noItem.SetActive(false);
            this.maxRewardPlayer.SetActive(true);
            // sign counts the entries handled so far: 0 goes to the top panel, 1 to the template
            // row, and 2 or more to new clones.
            int sign = 0;
            foreach (var kv in Model<Monster.LuckyTreeBetRankModel>.Self.BaseVos) {
                Monster.UserFruitBetRewardVo vo = kv.Value as Monster.UserFruitBetRewardVo;

                if (sign == 0)
                {
                    Model<Monster.PlayerModel>.Self.getUserIcon(this.userIconImage, vo.avatar.ToString(), vo.head_url);
                    Model<Monster.PlayerModel>.Self.getUserIconBorder(this.userFrameIconImage, vo.avatar_border.ToString());


                    this.vipText.text = "v" + vo.vip + "";
                    this.playerNameText.text = vo.user_name + "";
                    this.playerCoinText.text = Monster.Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    // Date and time are formatted separately from reward_time and joined with a
                    // space.
                    this.rewardTimeText.text = Monster.Functions.strToDateFormat(vo.reward_time, "MM-dd") + " " + Monster.Functions.strToDateFormat(vo.reward_time, "HH:mm");

                }
                else if (sign == 1) {
                    this.rankItem.day.text = Monster.Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    this.rankItem.time.text = Monster.Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    this.rankItem.money.text = Monster.Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    this.rankItem.userName.text = vo.user_name;
                    this.rankItem.vipNum.text = "v" + vo.vip + "";
                    // The template is only switched on here, so with exactly one entry its active
                    // state is left as it was.
                    this.rankItem.gameObject.SetActive(true);

                }
                else
                {
                    // A clone copies the template's current texts and state, then is reset to unit
                    // scale and zero local position after being moved under the template's parent.
                    FruitRewardRankItem nextItem = GameObject.Instantiate(this.rankItem) as FruitRewardRankItem;
                    nextItem.transform.SetParent(this.rankItem.transform.parent);
                    nextItem.transform.localScale = Vector3.one;
                    nextItem.transform.localPosition = Vector3.zero;

                    nextItem.day.text = Monster.Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    nextItem.time.text = Monster.Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    nextItem.money.text = Monster.Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    nextItem.userName.text = vo.user_name;
                    nextItem.vipNum.text = "v" + vo.vip + "";
                    nextItem.gameObject.SetActive(true);
                }

                sign++;
            }
        }
    }
}
