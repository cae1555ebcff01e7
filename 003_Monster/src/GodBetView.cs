/*
 * Shows the god-bet jackpot and its reward history. Start asks UserGodBetModel for the bet info,
 * and its callback writes the jackpot value and builds the list from
 * UserGodBetRewardDataModel.BaseVos. The rank-1 record fills the top-winner panel. Every record,
 * rank 1 included, gets a clone of the hidden rewardInfoRow template, and the clone's fields come
 * from the record's space-separated msg.
 */
using FrameWork;
using Monster;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GodBetView : View
{
    public Text betValText;
    public Text topVip;
    public Text topName;
    public Text topReward;
    public Text topOpendate;
    public Image topImage;
    public Image frame;
    public GameObject topUserGob;
    public GameObject rewardInfoRow;

    public GodBetView() { }

    void Start()
    {
        // The UI is filled only inside this callback, after getGodBetInfo reports back, so nothing
        // is shown before then.
        Model<UserGodBetModel>.Self.getGodBetInfo(() =>
        {
            updateBetVal();
            updateTop();
            rankList();
        });

    }

    void updateBetVal()
    {
        betValText.text = Model<UserGodBetModel>.Self.Vo.bet_val + "";
        // The label is made visible only once it holds a value.
        betValText.gameObject.SetActive(true);
    }

    void updateTop()
    {
    }
    /// <summary>
    /// Removes one colour tag pair. When "&lt;/color&gt;" is present, it drops the first 17
    /// characters and the last 8, which is the closing tag's length. Text without a closing tag is
    /// returned unchanged, so only an opening tag exactly 17 characters long leaves the inner text.
    /// </summary>
    string removeColor(string str)
    {
        string ret = str;
        if (str.Contains("</color>"))
            ret = str.Substring(17, str.Length - 17 - 8);
        return ret;
    }
    void rankList()
    {
        // The template stays hidden, and clones made from it also start inactive; a clone is shown
        // only once its msg has been parsed.
        rewardInfoRow.SetActive(false);

        // The top panel is visible only when there is at least one record.
        if (Model<UserGodBetRewardDataModel>.Self.BaseVos == null || Model<UserGodBetRewardDataModel>.Self.BaseVos.Count() <= 0)
            topUserGob.gameObject.SetActive(false);

        if (Model<UserGodBetRewardDataModel>.Self.BaseVos != null && Model<UserGodBetRewardDataModel>.Self.BaseVos.Count() > 0)
            topUserGob.gameObject.SetActive(true);

        foreach (var item in Model<UserGodBetRewardDataModel>.Self.BaseVos)
        {

            UserGodBetRewardDataVo vo = item.Value as UserGodBetRewardDataVo;
            // The rank-1 record fills the top panel and still gets a normal row below.
            if (vo.rank == 1)
            {
                topVip.text = "vip" + vo.vip;
                topName.text = vo.user_name;
                topReward.text = Functions.convertLongStr2ShortStr(vo.reward_gold + "");
                topOpendate.text = vo.reward_time;

                Model<PlayerModel>.Self.getUserIcon(topImage, vo.avatar + "", vo.head_url);
                Model<PlayerModel>.Self.getUserIconBorder(frame, vo.avatar_border);
            }

            GameObject gob = GameObject.Instantiate(rewardInfoRow);
            gob.transform.parent = rewardInfoRow.transform.parent;
            gob.transform.localScale = Vector3.one;
            gob.transform.localPosition = Vector3.zero;


            if (!string.IsNullOrEmpty(vo.msg))
            {
                // The words map in order to name, desc1, rate, desc2 and num, so msg needs at
                // least five words. Only the name and num words pass through removeColor.
                string[] texts = vo.msg.Split(' ');
                if (texts.Length > 0)
                {
                    gob.transform.Find("infoBg/name").Get<Text>().text = removeColor(texts[0]);
                    gob.transform.Find("infoBg/desc1").Get<Text>().text = texts[1];
                    gob.transform.Find("infoBg/rate").Get<Text>().text = texts[2];
                    gob.transform.Find("infoBg/desc2").Get<Text>().text = texts[3];
                    gob.transform.Find("infoBg/num").Get<Text>().text = removeColor(texts[4]);
                    // The date label drops the first five characters of reward_time, so
                    // reward_time needs at least five characters.
                    string time = vo.reward_time.Substring(5);

                    gob.transform.Find("reward_date").GetComponent<Text>().text = time;
                    gob.SetActive(true);
                    gob.transform.localScale = Vector3.one;
                    gob.transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
