/*
 * Fills three reward panels with name, cost and description text, and lets the player toggle a tag
 * marker whose state is saved. Reward data comes from the config model, and the local settings
 * table is used when a lookup returns null. The saved value is 0 when the marker is shown and 1
 * when it is hidden.
 */
using FrameWork;
using Monster;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LuckyFruitInfoView : View {
	public List<Text> nameTextList;
	public List<Text> costTextList;
	public List<Text> descTextList;
	public GameObject tagObj;

	protected override void Awake () {
		base.Awake ();
		initView ();
	}

	private void initView ()
	{
		tagObj.SetActive (Model<UserLuckyFruitDataRedModel>.Self.showLuckyFruitInfo == 0);
		for (int i = 0; i < 3; i++) {
			// Ids run from 100801 to 100803, and index i picks the matching entry in each text
			// list, so every list needs at least three items.
			int id = i + 100801;
			ConfigLuckyFruitRewardVo vo = Model<ConfigLuckyFruitRewardModel>.Self.getDataById (id);
			if (vo == null) {
				getFromLocal (i, id);
				continue;
			}
			nameTextList [i].text = vo.des1;
			costTextList [i].text = Functions.convertLongNum2ShortStr (vo.gold_cost, 5) + "积分\n能量兑换";
			// des2 must contain at least one '|': the part before it is colour-highlighted, and
			// the part after it goes on the next line.
			string[] strArr = vo.des2.Split ('|');
			descTextList [i].text = "可获得 <color=#8BFF82>" + strArr [0] + " </color>\n" + strArr [1];
		}
	}

	private void getFromLocal (int i, int id)
	{
		AppSettings.GameConfigLucyFriutRewardSetting csRewardSetting = AppSettings.GameConfigLucyFriutRewardSettings.Get (id);
		nameTextList [i].text = csRewardSetting.des1;
		costTextList [i].text = Functions.convertLongNum2ShortStr (csRewardSetting.gold_cost, 5) + "积分\n能量兑换";
		string[] strArr = csRewardSetting.des2.Split ('|');
		descTextList [i].text = "可获得 <color=#8BFF82>" + strArr [0] + " </color>\n" + strArr [1];
	}

	public void showTag ()
	{
		if (tagObj.activeSelf) {
			tagObj.SetActive (false);
			Model<UserLuckyFruitDataRedModel>.Self.saveTagLocal (1);
		} else {
			tagObj.SetActive (true);
			Model<UserLuckyFruitDataRedModel>.Self.saveTagLocal (0);
		}
	}
}
