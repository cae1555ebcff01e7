/*
 * Bet and jackpot panel of the draw machine. Start fills the jackpot table from config at once,
 * then asks UserYaochiBetModel for bet info and fills the view when the callback runs. Reward
 * records are placed in the order UserYaochiBetRewardData.BaseVos enumerates them. The first
 * record fills the maxRewardPlayer header, the second fills the rankItem template, and each
 * further record gets a clone of that template under the same parent.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;

public class YaochiBetInfo : MonoBehaviour {

    public Text betgoldText;//下注金额

    public Text vipText;//最高打赏玩家的VIP

    public Text playerNameText;//最高打赏玩家的名称

    public Text playerCoinText;//最高打赏玩家的金额

    public Text rewardTimeText;//最高打赏玩家的获奖时间

    /// <summary>
    /// Header for the first reward record; hidden when there are no records.
    /// </summary>
    public GameObject maxRewardPlayer;

    /// <summary>
    /// Serves both as the second record's row and as the template that later rows are cloned from.
    /// </summary>
    public FruitRewardRankItem rankItem;

    public Image userIconImage;

    public Image userFrameIconImage;


    /// <summary>
    /// Placeholder shown only when the reward data is empty.
    /// </summary>
    public GameObject noItem;

    public List<GameObject> tabItemList;

	// Use this for initialization
	void Start () {
        // 初始化列表
        initTable();
        // The table does not depend on the request, so it is filled before the bet info arrives.
        Model<UserYaochiBetModel>.Self.getFruitBetInfo(delegate()
        {
            updateDataView();
        });
	}

    /// <summary>
    /// 刷新列表
    /// </summary>
    private void initTable()
    {
        int i = 0;
        foreach (var item in AppSettings.GameConfigXiaoJackpotSettings.GetAll())
        {
            // Entries with gold_jackpot3 ≤ 0 are skipped without using a row; entries beyond the
            // last row are ignored.
            if (item.gold_jackpot3 <= 0 || i >= tabItemList.Count)
            {
                continue;
            }
            tabItemList[i].transform.Find("t1").Get<Text>().text = item.gold_bet.ToString();
            // Jackpot fractions are shown as percentages, so a value of 0.5 shows "50%". The five
            // cells use jackpot 3, 4, 5, 6 and 8.
            tabItemList[i].transform.Find("t2").Get<Text>().text = item.gold_jackpot3 * 100 + "%";
            tabItemList[i].transform.Find("t3").Get<Text>().text = item.gold_jackpot4 * 100 + "%";
            tabItemList[i].transform.Find("t4").Get<Text>().text = item.gold_jackpot5 * 100 + "%";
            tabItemList[i].transform.Find("t5").Get<Text>().text = item.gold_jackpot6 * 100 + "%";
            tabItemList[i].transform.Find("t6").Get<Text>().text = item.gold_jackpot8 * 100 + "%";
            i++;
        }
    }
    /// <summary>
    /// 更新奖励对象信息
    /// </summary>
    private void updateDataView()
    {
        this.betgoldText.text = Model<UserYaochiBetModel>.Self.Vo.bet_val + "";
        // Empty data hides both the header and the template row and shows only the noItem
        // placeholder.
        if(Model<UserYaochiBetRewardData>.Self.BaseVos.Count <= 0)
        {
            this.maxRewardPlayer.SetActive(false);
            this.rankItem.gameObject.SetActive(false);
            noItem.SetActive(true);
        }
        else
        {
            noItem.SetActive(false);
            this.maxRewardPlayer.SetActive(true);      
            int i = 0;
            foreach (var item in Model<UserYaochiBetRewardData>.Self.BaseVos)
            {
                // The record is read from each entry's Value.
                UserYaochiBetRewardVo vo = item.Value as UserYaochiBetRewardVo;
                if (i == 0)
                {
                    // Only the header shows the avatar and frame; the list rows show text fields
                    // only.
                    Model<PlayerModel>.Self.getUserIcon(this.userIconImage, vo.avatar.ToString(), vo.head_url);
                    Model<PlayerModel>.Self.getUserIconBorder(this.userFrameIconImage, vo.avatar_border.ToString());
                    this.vipText.text = "v" + vo.vip + "";
                    this.playerNameText.text = vo.user_name + "";
                    this.playerCoinText.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    // Reward time shows as date and time, in the form "MM-dd HH:mm".
                    this.rewardTimeText.text = Functions.strToDateFormat(vo.reward_time, "MM-dd") + " " + Functions.strToDateFormat(vo.reward_time, "HH:mm");
                }
                else if (i == 1)
                {
                    this.rankItem.day.text = Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    this.rankItem.time.text = Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    this.rankItem.money.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    this.rankItem.userName.text = vo.user_name;
                    this.rankItem.vipNum.text = "v" + vo.vip + "";
                    this.rankItem.gameObject.SetActive(true);
                }
                else
                {
                    // The clone is made after the template is filled and activated, and then all
                    // of its fields are overwritten with this record.
                    FruitRewardRankItem cloneRankItem = Instantiate(this.rankItem);
                    cloneRankItem.transform.SetParent(this.rankItem.transform.parent);
                    cloneRankItem.transform.localScale = Vector3.one;
                    // Scale and local position are reset after the parent changes, so the clone
                    // starts at unit scale and the parent's origin.
                    cloneRankItem.transform.localPosition = Vector3.zero;
                    cloneRankItem.day.text = Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    cloneRankItem.time.text = Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    cloneRankItem.money.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    cloneRankItem.userName.text = vo.user_name;
                    cloneRankItem.vipNum.text = "v" + vo.vip + "";
                    cloneRankItem.gameObject.SetActive(true);
                }
                i++; 
            }
        }
    }
}
