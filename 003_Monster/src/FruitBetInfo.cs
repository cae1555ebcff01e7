/*
 * Shows the fruit-bet panel. Start first fills the rate table from the bet settings, then asks
 * UserFruitBetModel for bet info; only in that request's callback does it render the bet value and
 * the reward records held by UserFruitBetRewardData. The records are walked in the dictionary's
 * enumeration order. The first record fills the top-winner panel, the second fills the rankItem
 * template already in the scene, and each later record gets its own clone of that template under
 * the same parent.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;

public class FruitBetInfo : View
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
    public List<GameObject> tabItemList;

    private void Start()
    {
        // The table comes from static settings, so it is filled right away and does not wait for
        // the asynchronous request.
        initTabelView();
        Model<UserFruitBetModel>.Self.getFruitBetInfo(() => { updateDataView(); });
    }

    void initTabelView()
    {
        // i counts filled rows, not settings. Settings with rate1 of zero or less use no row, and
        // settings beyond tabItemList.Count are dropped: with four rows and six qualifying
        // settings, only the first four appear. Rows left unfilled keep their prefab text.
        int i = 0;
        foreach (AppSettings.GameConfigFriutBetSetting config in AppSettings.GameConfigFriutBetSettings.GetAll())
        {
            if (config.rate1 > 0)
            {
                if (i < tabItemList.Count)
                {
                    tabItemList[i].transform.Find("Text1").Get<Text>().text = config.gold_bet.ToString();
                    tabItemList[i].transform.Find("Text2").Get<Text>().text = config.rate1 + "%";
                    tabItemList[i].transform.Find("Text3").Get<Text>().text = config.rate2 + "%";
                    tabItemList[i].transform.Find("Text4").Get<Text>().text = config.rate3 + "%";
                    i++;
                }
            }
        }
    }

    void updateDataView()
    {
        betgoldText.text = Model<UserFruitBetModel>.Self.Vo.bet_val + "";
        // With no reward records, the winner panel and the template row are both hidden and only
        // the empty marker is shown.
        if (Model<UserFruitBetRewardData>.Self.BaseVos.Count <= 0)
        {
            maxRewardPlayer.SetActive(false);
            rankItem.gameObject.SetActive(false);
            noItem.SetActive(true);
        }
        else
        {
            noItem.SetActive(false);
            maxRewardPlayer.SetActive(true);
            int i = 0;
            foreach (KeyValuePair<int, BaseVo> kv in Model<UserFruitBetRewardData>.Self.BaseVos)
            {
                UserFruitBetRewardVo vo = kv.Value as UserFruitBetRewardVo;
                // Entry 0 is the top winner; its avatar and frame images are requested from
                // PlayerModel with the avatar id and head URL.
                if (i == 0)
                {
                    Model<PlayerModel>.Self.getUserIcon(userIconImage, vo.avatar.ToString(), vo.head_url);
                    Model<PlayerModel>.Self.getUserIconBorder(userFrameIconImage, vo.avatar_border.ToString());
                    vipText.text = "v" + vo.vip + "";
                    playerNameText.text = vo.user_name + "";
                    playerCoinText.text = Functions.convertLongStr2ShortStr("" + vo.reward_gold);
                    // Month-day and hour:minute are both parsed from the same reward_time string
                    // and joined by one space.
                    rewardTimeText.text = Functions.strToDateFormat(vo.reward_time, "MM-dd") + " " + Functions.strToDateFormat(vo.reward_time, "HH:mm");
                }
                else if (i == 1)
                {
                    rankItem.day.text = Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    rankItem.time.text = Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    rankItem.money.text = Functions.convertLongStr2ShortStr("" + vo.reward_gold);
                    rankItem.userName.text = vo.user_name;
                    rankItem.vipNum.text = "v" + vo.vip + "";
                    rankItem.gameObject.SetActive(true);
                }
                else
                {
                    // Scale and local position are reset after SetParent because reparenting keeps
                    // the world transform. The cloned texts are all overwritten just below.
                    FruitRewardRankItem item = Instantiate(rankItem);
                    item.transform.SetParent(rankItem.transform.parent);
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;

                    item.day.text = Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    item.time.text = Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    item.money.text = Functions.convertLongStr2ShortStr("" + vo.reward_gold);
                    item.userName.text = vo.user_name;
                    item.vipNum.text = "v" + vo.vip + "";
                    item.gameObject.SetActive(true);
                }
                i++;
            }

        }
    }
}
