/*
 * Fills an info panel once on Start from two config tables. Bet rows with a positive gold_jackpot
 * fill betDescList and betNumList in table order. Each power row fills the next entry of
 * normalRateList. Rows beyond a list's length are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
using System;
public class GodInfoView : View
{
    public List<Text> normalRateList;
    public List<Text> betNumList;
    public List<Text> betDescList;
	
	// Use this for initialization
	void Start () {
        initView();
	}

    private void initView()
    {
        int i = 0;
        var betList = GameConfigCallBetSettings.GetAll();
        foreach (GameConfigCallBetSetting conf in betList)
        {
            // Rows whose jackpot value is zero or negative are skipped and use no slot. A
            // non-numeric value makes float.Parse throw.
            float iFunctionflag = float.Parse(conf.gold_jackpot);
            if (iFunctionflag > 0)
            {
                long coinNum = conf.gold_bet;
                if (i < betDescList.Count)
                {
                    // Integer division shows the bet in units of 10,000, dropping any remainder:
                    // 150000 gives "15万". betNumList is indexed by the same i, so it must be at
                    // least as long as betDescList.
                    betDescList[i].text = (coinNum / 10000) + "万";
                    betNumList[i].text = iFunctionflag + "%";
                    i++;
                }
            }
        }
        var rateList = GameConfigCallPowerSettings.GetAll();
        int k = 0;
        foreach (GameConfigCallPowerSetting rateConf in rateList)
        {
            if (k < normalRateList.Count)
            {
                normalRateList[k].text = rateConf.power.ToString();
                k++;
            }
        }
    }
}
