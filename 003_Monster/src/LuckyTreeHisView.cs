/*
 * Builds the key-opening history list on Awake. It first removes the rows under content except the
 * first child. It then clones the child named item once per history entry and writes a coloured
 * rich-text line with the box label, the reward multiplier, the short-formatted gold and the open
 * date.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

public class LuckyTreeHisView : View {

    public Transform content;

    protected override void Awake()
    {
        base.Awake();

        this.initView();
    }

    private void initView()
    {
        // The loop starts at k = 1, so child 0 is kept. Destroy takes effect at the end of the
        // frame, so the Find of item below still sees the old children.
        for (int i = this.content.transform.childCount, k = 1; k < i; k++)
        {
            GameObject currentItem = this.content.transform.GetChild(k).gameObject;
            GameObject.Destroy(currentItem);
        }

        // The list is walked backwards and each clone is appended as the last child, so the last
        // entry of hisList appears first.
        for (int i = Model<Monster.LuckyTreeEggHistoryModel>.Self.hisList.Count - 1; i >= 0; i--)
        {
            GameObject origin = this.content.transform.Find("item").gameObject;
            GameObject item = GameObject.Instantiate(origin);
            Text des = item.GetComponentInChildren<Text>();

            float rewardTimer = Model<Monster.LuckyTreeEggHistoryModel>.Self.hisList[i].reward_timer;
            long gold = Model<Monster.LuckyTreeEggHistoryModel>.Self.hisList[i].reward_gold;
            string now = Model<Monster.LuckyTreeEggHistoryModel>.Self.hisList[i].open_date;
            string box = "银宝箱";
            // egg_type keys 101 to 106 each pick a box label. Any other key keeps the default set
            // above, which is the same as the 101 label.
            switch (Model<Monster.LuckyTreeEggHistoryModel>.Self.hisList[i].egg_type)
            {
                case "egg_count_101":
                    box = "银宝箱";
                    break;
                case "egg_count_102":
                    box = "绿宝箱";
                    break;
                case "egg_count_103":
                    box = "紫宝箱";
                    break;
                case "egg_count_104":
                    box = "红宝箱";
                    break;
                case "egg_count_105":
                    box = "金色宝箱";
                    break;
                case "egg_count_106":
                    box = "传奇宝箱";
                    break;
            }


            des.text = "使用钥匙开启<color=#FD4402>" + box + "</color>，抽到<color=#FD4402>" + rewardTimer + "倍</color> 奖励，共获得了<color=#FD4402>" +
                Monster.Functions.convertLongNum2ShortStr(gold, 6) + "金币</color>   " + now;
            item.setParent(this.content.transform, true);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.SetActive(true);
        }
    }
}
