/*
 * Rebuilds a reward history list when the view wakes. It destroys the old rows under content,
 * keeping the first child. Then, for each history entry, it clones the "item" template and fills
 * its Text with the box label, the multiplier, the shortened gold amount and the open date. Each
 * clone is attached under content and activated.
 */
using UnityEngine;
using UnityEngine.UI;
using Monster;
using FrameWork;

public class MagicTreeHisView : FrameWork.View
{

    public Transform content;

    void Awake()
    {
        base.Awake();
        initView();
    }

    void initView()
    {
        // Starting at 1 keeps child 0 and removes the rest. Destroy only takes effect at the end
        // of the frame, so the child count read once here stays valid for the whole loop.
        for (int i = content.transform.childCount, ii = 1; ii < i; ++ii)
        {
            GameObject g = content.transform.GetChild(ii).gameObject;
            Destroy(g);
        }

        // Walking the list from the end attaches the last entry first, so rows appear in the
        // reverse of hisList order.
        for (int i = FrameWork.Model<UserMagicTreeEggHistoryModel>.Self.hisList.Count - 1; i >= 0; --i)
        {
            GameObject itemObj = content.transform.Find("item").gameObject;
            GameObject obj = Instantiate(itemObj);
            Text desc = obj.GetComponentInChildren<Text>();
            var reward_times = FrameWork.Model<UserMagicTreeEggHistoryModel>.Self.hisList[i].reward_timer;
            var rewardCoin = FrameWork.Model<UserMagicTreeEggHistoryModel>.Self.hisList[i].reward_gold;
            var open_date = FrameWork.Model<UserMagicTreeEggHistoryModel>.Self.hisList[i].open_date;

            // This default label is kept for any egg_type value that matches none of the cases.
            var eggTypeStr = "银宝箱";
            switch (FrameWork.Model<UserMagicTreeEggHistoryModel>.Self.hisList[i].egg_type)
            {
                case "egg_count_101":
                    eggTypeStr = "银宝箱";
                    break;
                case "egg_count_102":
                    eggTypeStr = "绿宝箱";
                    break;
                case "egg_count_103":
                    eggTypeStr = "紫宝箱";
                    break;
                case "egg_count_104":
                    eggTypeStr = "红宝箱";
                    break;
                case "egg_count_105":
                    eggTypeStr = "金宝箱";
                    break;
                case "egg_count_106":
                    eggTypeStr = "传奇宝箱";
                    break;
            }
            desc.text = "使用要是开启<color=#ffde00>" + eggTypeStr + "</color>，抽到<color=#ffde00>" + reward_times + "倍</color> 奖励，共获得了<color=#ffde00>" + Functions.convertLongNum2ShortStr(rewardCoin, 6) + "金币</color>   " + open_date;
            obj.setParent(content.transform, true);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);
        }
    }
}
