/*
 * Writes each honour-call power value, in settings order, into the matching text.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using AppSettings;
using FrameWork;
using Monster;

public class HonorGodRuleView : View
{
	public List<Text> normalRateList;
	
	void Start()
	{
		initView();
	}

	void initView()
	{
		int index = 0;
		foreach (GameConfigHonourCallPowerSetting vo in AppSettings.GameConfigHonourCallPowerSettings.GetAll())
		{
			// Extra settings are skipped, and extra texts keep their current content.
			if (index < normalRateList.Count)
			{
				normalRateList[index].text = vo.power.ToString();
				index += 1;
			}
		}
	}
}
