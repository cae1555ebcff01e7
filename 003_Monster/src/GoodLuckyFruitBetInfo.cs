/*
 * Fills the fruit bet info panel. On Awake it writes the bet table from config, then requests bet
 * info and, when that arrives, shows the bet value and the reward list. The first reward record
 * fills the large top-player block and the second fills the rankItem template. Each later record
 * is a copy of that template under the same parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine.UI;
using Monster;

public class GoodLuckyFruitBetInfo : MonoBehaviour
{
    public Text betgoldText;

    public Text vipText;
    public Text playerNameText;
    public Text playerCoinText;

    public Text rewardTimeText;

    public GameObject maxRewardPlayer;
    public FruitRewardRankItem rankItem;

    public Image userIconImage;
    public Image userFrameIconImage;

    public GameObject noItem;
    //表格
    public List<GameObject> tabItemList;



    void Awake()
    {
        initTabelView();
        Model<GoodLuckyBetReward>.Self.getFruitBetInfo(() =>
        {
            updateDataView();
        });
    }

    private void initTabelView()
    {
        var index = 0;
        System.Collections.Generic.IEnumerable<AppSettings.GameConfigGoodluckChickfriutBetSetting> al = AppSettings.GameConfigGoodluckChickfriutBetSettings.GetAll();
        foreach (AppSettings.GameConfigGoodluckChickfriutBetSetting var in al)
        {
            // Only settings with rate1 above zero get a row, and settings beyond the last tab row
            // are dropped. With rate1 values 0, 5 and 8 and two rows, the second and third
            // settings fill rows 0 and 1.
            if (var.rate1 > 0.0 && index < this.tabItemList.Count)
            {
                // Each row shows gold_bet in Text1 and the three rates, each followed by a percent
                // sign, in Text2 to Text4.
                this.tabItemList[index].transform.Find("Text1").Get<Text>().text = var.gold_bet.ToString();
                this.tabItemList[index].transform.Find("Text2").Get<Text>().text = var.rate1 + "%";
                this.tabItemList[index].transform.Find("Text3").Get<Text>().text = var.rate2 + "%";
                this.tabItemList[index].transform.Find("Text4").Get<Text>().text = var.rate3 + "%";
                index++;
            }
        }
    }

    private void updateDataView()
    {
        betgoldText.text = Model<GoodLuckyBetModel>.Self.Vo.bet_val + "";

        // With no records, the top block and the template row are hidden and the placeholder is
        // shown.
        if (Model<GoodLuckyBetReward>.Self.BaseVos.Count <= 0)
        {
            maxRewardPlayer.SetActive(false);
            rankItem.gameObject.SetActive(false);
            noItem.SetActive(true);
        }
        else
        {
            noItem.SetActive(false);
            maxRewardPlayer.SetActive(true);

            int index = 0;
            foreach (var kvp in Model<GoodLuckyBetReward>.Self.BaseVos)
            {
                UserFruitBetRewardVo config = kvp.Value as UserFruitBetRewardVo;
                // With four records, index 0 goes to the top block, index 1 to rankItem, and
                // indexes 2 and 3 to two new copies.
                if (index == 0)
                {
                    Model<PlayerModel>.Self.getUserIcon(userIconImage, config.avatar.ToString(), config.head_url);
                    Model<PlayerModel>.Self.getUserIconBorder(userFrameIconImage, config.avatar_border.ToString());
                    vipText.text = "v" + config.vip + "";
                    playerNameText.text = config.user_name + "";
                    playerCoinText.text = Functions.convertLongStr2ShortStr(config.reward_gold + "");
                    // The reward time is shown as month-day and hour-minute, formatted separately
                    // and joined with a space.
                    rewardTimeText.text = Functions.strToDateFormat(config.reward_time, "MM-dd") + " " + Functions.strToDateFormat(config.reward_time, "HH:mm");
                }
                else if (index == 1)
                {
                    rankItem.day.text = Functions.strToDateFormat(config.reward_time, "MM-dd");
                    rankItem.time.text = Functions.strToDateFormat(config.reward_time, "HH:mm");
                    rankItem.money.text = Functions.convertLongStr2ShortStr(config.reward_gold + "");
                    rankItem.userName.text = config.user_name;
                    rankItem.vipNum.text = "v" + config.vip + "";
                    rankItem.gameObject.SetActive(true);
                }
                else
                {

                    // Each copy gets rankItem's parent so it sits in the same list, with scale and
                    // position reset after reparenting.
                    FruitRewardRankItem newItem = Instantiate(rankItem);
                    newItem.transform.SetParent(rankItem.transform.parent);
                    newItem.transform.localScale = Vector3.one;
                    newItem.transform.localPosition = Vector3.zero;
                    newItem.day.text = Functions.strToDateFormat(config.reward_time, "MM-dd");
                    newItem.time.text = Functions.strToDateFormat(config.reward_time, "HH:mm");
                    newItem.money.text = Functions.convertLongStr2ShortStr(config.reward_gold + "");
                    newItem.userName.text = config.user_name;
                    newItem.vipNum.text = "v" + config.vip + "";
                    newItem.gameObject.SetActive(true);
                }
                index++;
            }
        }
    }
}
