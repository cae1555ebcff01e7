/*
 * Same bet panel as YaochiBetInfo, without the reward list. Start fills the jackpot table from
 * config at once, then requests bet info and shows only the bet value when it arrives.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;

public class YaochiRuleInfo : MonoBehaviour {

    public Text betgoldText;//下注金额
    public List<GameObject> tabItemList;

    // Use this for initialization
    void Start()
    {
        // 初始化列表
        initTable();
        // The bet value appears only after this asynchronous request completes; until then only
        // the table is filled.
        Model<UserYaochiBetModel>.Self.getFruitBetInfo(delegate ()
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
            // Entries with gold_jackpot3 ≤ 0 are skipped without using a row, and once all rows
            // are filled the remaining entries are ignored.
            if (item.gold_jackpot3 <= 0 || i >= tabItemList.Count)
            {
                continue;
            }
            tabItemList[i].transform.Find("t1").Get<Text>().text = item.gold_bet.ToString();
            // Fractions are multiplied by 100 for display, so 0.5 shows "50%"; the last cell uses
            // gold_jackpot8.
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
        // Concatenating with an empty string turns the bet value into its text form.
        this.betgoldText.text = Model<UserYaochiBetModel>.Self.Vo.bet_val + "";
    }
}
