/*
 * Fills the three reward-info panels from the configs with ids 100901 to 100903 and shows or hides
 * a tag according to a stored flag. Entries missing from ConfigHonorGodRewardModel are read from
 * the local settings table. showTag toggles the tag and saves the new state.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using FrameWork;
using Monster;

public class HonorGodInfoView : View
{
	//召唤神祉的名称
	public List<Text> nameTextList;
	//花费此馈
	public List<Text> costTextList;
	//描述文本
	public List<Text> descTextList;
	
	public GameObject tagObj;

	protected override void Awake()
	{
		base.Awake();
		initView();
	}

	void initView()
	{
		// The tag is visible only while showHonorGodInfo is 0.
		tagObj.SetActive(Model<UserHonorGodDataRedModel>.Self.showHonorGodInfo == 0);
		for (int i = 0; i < 3; i++)
		{
			// The index maps straight to an id, so i=2 reads 100903. All three text lists need at
			// least three entries.
			int id = (i + 100901);
			
			ConfigHonorGodRewardVo vo = Model<ConfigHonorGodRewardModel>.Self.getDataById(id);
			if (vo == null)
			{
				getFromLocal(i, id);
			}
			else
			{
				nameTextList[i].text = vo.des1;
				costTextList[i].text = Functions.convertLongNum2ShortStr(vo.gold_cost, 5) + "积分\n能量兑换";
			
				// des2 has to contain a '|'. With no '|', arr has one element and arr[1] throws
				// IndexOutOfRangeException.
				string[] arr = vo.des2.Split('|');
				descTextList[i].text = "可获得 <color=#FFDC1C>" + arr[0] + " </color>" + "\n"+arr[1];
			}
		}
	}

	void getFromLocal(int i, int id)
	{
		AppSettings.GameConfigHonourCallRewardSetting vo = AppSettings.GameConfigHonourCallRewardSettings.Get(id);
		nameTextList[i].text = vo.des1;
		costTextList[i].text = Functions.convertLongNum2ShortStr(vo.gold_cost, 5) + "积分\n能量兑换";
			
		string[] arr = vo.des2.Split('|');
		descTextList[i].text = "可获得 <color=#FFDC1C>" + arr[0] + " </color>" + "\n"+arr[1];
	}

	public void showTag()
	{
		if (tagObj.activeSelf)
		{
			tagObj.SetActive(false);
			// Saves 1 when the tag is hidden and 0 when it is shown.
			Model<UserHonorGodDataRedModel>.Self.saveTagLocal(1);
		}
		else
		{
			tagObj.SetActive(true);
			Model<UserHonorGodDataRedModel>.Self.saveTagLocal(0);
		}
	}
}
