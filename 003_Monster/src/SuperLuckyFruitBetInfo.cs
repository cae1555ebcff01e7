/*
 * Shows the super fruit bet table, the current bet amount and the recent winners. Awake fills the
 * rate table from configuration at once. It then requests bet info from SuperLuckyBetReward and
 * updates the bet and winner views only in that callback. The first winner fills the featured
 * player panel, the second fills the rankItem template, and each later winner gets a clone of that
 * template.
 */
using Monster;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
public class SuperLuckyFruitBetInfo : MonoBehaviour
{

    public Text betgoldText;

    public Text vipText;
    public Text playerNameText;
    public Text playerCoinText;
    public Text rewardTimeText;

    public GameObject maxRewardPlayer;

    public FruitRewardRankItem rankItem;//中奖榜

    public Image userIconImage;
    public Image userFrameIconImage;
    public GameObject noItem;

    public System.Collections.Generic.List<GameObject> tabItemList;

    void Awake()
    {
        initTabelView();
        //请求下注信息
        SuperLuckyBetReward.Self.getFruitBetInfo(()=> {
            updateDataView();        
        });
    }

    private void initTabelView()
    {  
        int count=0;
        // Only settings with a positive rate1 fill a row, in GetAll order. Once every row is used
        // the remaining settings are skipped, and rows that get no setting keep their prefab text.
        foreach (AppSettings.GameConfigGoodluckSuperfriutBetSetting conf in AppSettings.GameConfigGoodluckSuperfriutBetSettings.GetAll())
        {
            if (conf.rate1>0&&count < tabItemList.Count)
            {
                tabItemList[count].transform.Find("Text1").Get<Text>().text = conf.gold_bet.ToString();
                tabItemList[count].transform.Find("Text2").Get<Text>().text = conf.rate1 + "%";
                tabItemList[count].transform.Find("Text3").Get<Text>().text = conf.rate2 + "%";
                tabItemList[count].transform.Find("Text4").Get<Text>().text = conf.rate3 + "%";
                count++;
            }
        }     
    
    }

    private void updateDataView()
    {       
        //更新下注文本数据 
        betgoldText.text = SuperLuckyBetModel.Self.Vo.bet_val+"";

        // With no winners, both the featured panel and the list template are hidden and the
        // placeholder is shown.
        if (SuperLuckyBetReward.Self.BaseVos.Count <= 0)
        {
            //无中奖者
            maxRewardPlayer.SetActive(false);
            rankItem.gameObject.SetActive(false);
            noItem.SetActive(true);
        }
        else
        {
            noItem.SetActive(false);
            maxRewardPlayer.SetActive(true);
            int count = 0;
            foreach (System.Collections.Generic.KeyValuePair<int, FrameWork.BaseVo> kv in SuperLuckyBetReward.Self.BaseVos)
            {
                UserFruitBetRewardVo vo = kv.Value as UserFruitBetRewardVo;
                //单人中奖榜
                if (count== 0)
                {
                    Model<PlayerModel>.Self.getUserIcon(userIconImage, vo.avatar.ToString(), vo.head_url);
                    Model<PlayerModel>.Self.getUserIconBorder(userFrameIconImage, vo.avatar_border.ToString());
                    vipText.text = "v"+vo.vip+"";
                    playerNameText.text = vo.user_name + "";
                    playerCoinText.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    // Date and time are formatted separately from reward_time and joined with a
                    // space.
                    rewardTimeText.text = Functions.strToDateFormat(vo.reward_time,"MM-dd") +" "+ Functions.strToDateFormat(vo.reward_time,"HH:mm");
                }
                //更新中奖榜列表数据
                else if(count==1)
                {
                    rankItem.day.text=Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    rankItem.time.text = Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    rankItem.money.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    rankItem.userName.text = vo.user_name;
                    rankItem.vipNum.text = "v"+vo.vip+"";
                    rankItem.gameObject.SetActive(true);                    
                }
                else
                {
                    // The clone copies the template after the second winner has filled it and then
                    // takes its own texts. SetParent without a false argument keeps the world
                    // transform, so scale and local position are reset to one and zero afterwards.
                    var item = GameObject.Instantiate(rankItem);
                    item.transform.SetParent(rankItem.transform.parent);
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;
                    item.day.text = Functions.strToDateFormat(vo.reward_time, "MM-dd");
                    item.time.text = Functions.strToDateFormat(vo.reward_time, "HH:mm");
                    item.money.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                    item.userName.text = vo.user_name;
                    item.vipNum.text = "v" + vo.vip + "";
                    item.gameObject.SetActive(true);
                }
                // count picks each winner's role by enumeration order: 0 is the featured winner, 1
                // fills the template, and 2 or more creates a new clone.
                count++;
            }
        }
    }
}
