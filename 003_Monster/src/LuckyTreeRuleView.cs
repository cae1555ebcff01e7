/*
 * Fills the odds rule tables from the tree weight settings on Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

public class LuckyTreeRuleView : View
{
    // 概率详情
    public List<GameObject> normalList;
    public List<GameObject> specialList;

    
    protected override void Awake()
    {
        base.Awake();

        //概率详情
        this.initTabelView();
    }

    void initTabelView()
    {
        var gcsList = AppSettings.GameConfigGoodluckDtreeWeightSettings.GetAll();
        int al = 0;
        foreach (var item in gcsList)
        {
            
            // Rows with ID up to 105 fill normalList in settings order, up to its count. ID 107
            // fills the single special row. Any other ID, such as 106, is skipped.
            if (item.ID <= 105)
            {
                if (al < this.normalList.Count)
                {
                    // Cells t1 to t4 take power2 to power5, each followed by the multiplier
                    // suffix.
                    this.normalList[al].transform.Find("t1").Get<Text>().text = item.power2 + "倍";
                    this.normalList[al].transform.Find("t2").Get<Text>().text = item.power3 + "倍";
                    this.normalList[al].transform.Find("t3").Get<Text>().text = item.power4 + "倍";
                    this.normalList[al].transform.Find("t4").Get<Text>().text = item.power5 + "倍";
                    al++;
                }
            }
            else if (item.ID == 107)
            {
                //传奇宝箱特殊处理，只有3 4 5钥匙的概率配置
                this.specialList[0].transform.Find("t1").Get<Text>().text = item.power3 + "倍";
                this.specialList[0].transform.Find("t2").Get<Text>().text = item.power4 + "倍";
                this.specialList[0].transform.Find("t3").Get<Text>().text = item.power5 + "倍";
            }
        }

    }
}
