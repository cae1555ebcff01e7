/*
 * Fills three reward rows from the reward config model, using the local settings table for any id
 * the model does not return, and lets the player toggle a tag object whose state is written back
 * to the red-dot model. Each row shows a name, a cost and a two-part description.
 */
using FrameWork;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Monster;
using AppSettings;

public class HonorFruitInfoView : View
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
        // The tag is visible only while the stored flag is 0.
        tagObj.SetActive(Model<UserHonorFruitDataRedModel>.Self.showHonorFruitInfo == 0);
        for (int i = 0; i < 3; i++)
        {
            // Row i uses id 100801 + i, so row 2 reads 100803. Each of the three text lists needs
            // at least three entries.
            int id = i + 100801;
            ConfigHonorFruitRewardVo mdata = Model<ConfigHonorFruitRewardModel>.Self.getDataById(id);
            if (mdata == null)
            {
                getFromLocal(i, id);
                continue;
            }
            nameTextList[i].text = mdata.des1;
            costTextList[i].text = Functions.convertLongNum2ShortStr(mdata.gold_cost, 5) + "积分\n能量兑换";
            // des2 is expected to hold two parts split by '|'. The first part is shown in green
            // after "可获得", and the second goes on the next line. If there is no '|', str[1] is out
            // of range.
            string[] str = mdata.des2.Split('|');
            descTextList[i].text = "可获得 " + "<color=#8BFF82>" + str[0] + " </color>\n" + str[1];
        }
    }

    private void getFromLocal(int i,int id)
    {
        GameConfigHonourFriutRewardSetting data = GameConfigHonourFriutRewardSettings.Get(id);
        nameTextList[i].text = data.des1;
        costTextList[i].text = Functions.convertLongNum2ShortStr(data.gold_cost, 5) + "积分\n能量兑换";
        string[] str = data.des2.Split('|');
        descTextList[i].text = "可获得 " + "<color=#8BFF82>" + str[0] + " </color>\n" + str[1];
    }


    /// <summary>
    /// Hiding the tag saves 1 and showing it saves 0, which matches the rule used in initView.
    /// </summary>
    public void showTag()
    {
        if (tagObj.activeSelf)
        {
            tagObj.SetActive(false);
            Model<UserHonorFruitDataRedModel>.Self.saveTagLocal(1);
        }
        else
        {
            tagObj.SetActive(true);
            Model<UserHonorFruitDataRedModel>.Self.saveTagLocal(0);
        }
    }

}
