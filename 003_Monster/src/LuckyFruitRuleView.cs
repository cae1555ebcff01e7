/*
 * Shows a ten-tier bet table and switches between three guide pages. Each time the view is enabled
 * it sends a request for page 3 with type "2", which its own listener, registered in Awake,
 * answers by showing only that page. initView runs once in Awake, so the highlighting reflects the
 * VIP level and total spend at that moment.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using System.Collections.Generic;
using Monster;

public class LuckyFruitRuleView : View
{
	public GameObject infoPage1, infoPage2, infoPage3;
	public List<Text> lineNumList, vipNumList, goldNumList;
	public List<GameObject> tagList;
	public Text CurrentVipText, CurrentSpendText;

	protected override void Awake ()
	{
		base.Awake ();
		initEvent ();
		initView ();	
	}

	void OnEnable ()
	{
		sendEvent(E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 3, "2");
		sendEvent(E_Cmd.READ_NEW_MESSAGE, E_Cmd.OPEN_FRUIT_GUIDE_PAGE, 3);
	}

	private void initEvent ()
	{
		onEvent (E_Cmd.OPEN_FRUIT_GUIDE_PAGE, showPage);
	}

	private void showPage (object index, object type)
	{
		// Only type "2" is handled; any other type leaves the pages unchanged.
		if ((string)type == "2") {
			infoPage1.SetActive ((int)index == 1);
			infoPage2.SetActive ((int)index == 2);
			infoPage3.SetActive ((int)index == 3);
		}
	}

	private void initView ()
	{
		int currentVip = Model<PlayerModel>.Self.Vo.VipLv;
		long currentGold = Model<UserLuckyFruitDataRedModel>.Self.Vo.all_spend_gold;
		// Tiers are read by ids 1 to 10 and written to index i - 1, so each list needs at least
		// ten items.
		for (int i = 1; i <= 10; i++) {
			AppSettings.GameConfigLuckyFriutBetSetting csBetconfig = AppSettings.GameConfigLuckyFriutBetSettings.Get (i);
			if (csBetconfig.vip_lvl <= currentVip) {
				vipNumList [i - 1].text = "<color=#0DB400FF>" + csBetconfig.vip_lvl + " </color>";
			} else {
				vipNumList [i - 1].text = "<color=#F7F6F6FF>" + csBetconfig.vip_lvl + " </color>";
			}
			if (currentGold >= csBetconfig.total_gold) {
				goldNumList [i - 1].text = "<color=#0DB400FF>" + Functions.convertLongNum2ShortStr (csBetconfig.total_gold, 5) + " </color>";
			} else {
				goldNumList [i - 1].text = "<color=#F7F6F6FF>" + Functions.convertLongNum2ShortStr (csBetconfig.total_gold, 5) + " </color>";
			}
			// A tier's bet and tag count as unlocked when either condition is met. For example,
			// VIP 2 against a tier that needs VIP 3 still unlocks if the spend reaches total_gold.
			if (csBetconfig.vip_lvl <= currentVip || currentGold >= csBetconfig.total_gold) {
				lineNumList [i - 1].text = "<color=#0DB400FF>" + Functions.convertLongNum2ShortStr (csBetconfig.gold_bet, 5) + " </color>";
				tagList [i - 1].SetActive (true);
			} else {
				lineNumList [i - 1].text = "<color=#F7F6F6FF>" + Functions.convertLongNum2ShortStr (csBetconfig.gold_bet, 5) + " </color>";
				tagList [i - 1].SetActive (false);
			}
		}
		CurrentVipText.text = currentVip.ToString ();
		CurrentSpendText.text = Functions.convertLongNum2ShortStr (currentGold, 5);
	}
}
