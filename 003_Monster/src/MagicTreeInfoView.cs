/*
 * Shows three reward offers and a toggleable tag. On wake, each slot i reads id 101801 + i from
 * ConfigMagicTreeRewardModel, or from the local settings table when the model returns null.
 * showTag flips tagObj and saves 1 when hiding it and 0 when showing it. This matches initView,
 * which shows the tag when showMagicTreeRedInfo is 0.
 */
using System.Collections.Generic;
using Monster;
using UnityEngine;
using UnityEngine.UI;


public class MagicTreeInfoView : FrameWork.View
{
    public List<Text> nameTextList;
    public List<Text> costTextList;
    public List<Text> descTextList;

    public GameObject tagObj;
    protected override void Awake()
    {
        base.Awake();
        initView();
    }

    private void initView()
    {
        tagObj.SetActive(FrameWork.Model<UserMagicTreeDataRedModel>.Self.showMagicTreeRedInfo == 0);
        // All three Text lists need at least three entries.
        for (int i = 0; i < 3; ++i)
        {
            var id = (101801 + i);
            var vo = FrameWork.Model<ConfigMagicTreeRewardModel>.Self.getDataById(id);
            if (vo == null)
            {
                getFromLocal(i, id);
                continue;
            }
            nameTextList[i].text = vo.des1;
            costTextList[i].text = Functions.convertLongNum2ShortStr(vo.gold_cost, 5) + "积分\n能量兑换";
            // des2 must have at least two '|'-separated parts: the first is highlighted on the
            // first line and the second goes on the next line.
            var texts = vo.des2.Split('|');
            descTextList[i].text = "可获得 <color=#8BFF82>" + texts[0] + " </color>\n" + texts[1];

        }
    }
    void getFromLocal(int i, int id)
    {
        var cfg = AppSettings.GameConfigDtreeRedpackRewardSettings.Get(id);
        nameTextList[i].text = cfg.des1;
        costTextList[i].text = Functions.convertLongNum2ShortStr(cfg.gold_cost, 5) + "积分\n能量兑换";
        var texts = cfg.des2.Split('|');
        descTextList[i].text = "可获得 <color=#8BFF82>" + texts[0] + " </color>\n" + texts[1];
    }

    public void showTag()
    {
        if (tagObj.activeSelf == true)
        {
            tagObj.SetActive(false);
            FrameWork.Model<UserMagicTreeDataRedModel>.Self.saveTagLocal(1);
        }
        else
        {
            tagObj.SetActive(true);
            FrameWork.Model<UserMagicTreeDataRedModel>.Self.saveTagLocal(0);
        }
    }
}
