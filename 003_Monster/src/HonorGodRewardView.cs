/*
 * Shows four face-down cards and reacts to two global events. GET_REWARD ends the first reward.
 * GET_NEXT_REWARD takes a card number from 1 to 4, asks the model for the next reward, flips that
 * card with the boss-icon config, and after one second hides the view. Both paths hide the view
 * and send GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT, with 0 after the first reward and 1 after a
 * flipped card. isChoose accepts only the first choice until showRewardInfoView clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.Core;
using Monster;
using AppSettings;

public class HonorGodRewardView : View
{
	//信徒积分
	public Text rewardViewGold;

	public HonorGodCardItem card1;
	
	public HonorGodCardItem card2;
	
	public HonorGodCardItem card3;
	
	public HonorGodCardItem card4;

	HonorGodCardItem curr_card = null;
	bool isGotoNextReward = false;
	bool isChoose = false;
	bool isGotoNextRewardFinish = false;
	
	private List<HonorGodCardItem> cardList = new List<HonorGodCardItem>();

	void Start()
	{
		initEvent();
		initComponents();
	}

	void initComponents()
	{
		// The list order matches the card numbers 1 to 4 used by GET_NEXT_REWARD.
		cardList.Add(card1);
		cardList.Add(card2);
		cardList.Add(card3);
		cardList.Add(card4);
	}
	
	public void showRewardInfoView(long rewardGold)
	{
		isChoose = false;
		resetAllCard();
		gameObject.SetActive(true);
		rewardViewGold.text = rewardGold+"";
	}

	//重置卡片所有状态
	void resetAllCard()
	{
		curr_card = null;
		isGotoNextReward = false;
		foreach (HonorGodCardItem item in cardList)
		{
			item.resetCard();
		}
	}

	void OnDestroy()
	{
		base.OnDestroy();
		
		EventManager.removeAction("GAME_HONOR_GOD_GET_REWARD", GAME_HONOR_GOD_GET_REWARD);
		EventManager.removeAction("GAME_HONOR_GOD_GET_NEXT_REWARD", GAME_HONOR_GOD_GET_NEXT_REWARD);
	}

	void initEvent()
	{
		EventManager.addAction("GAME_HONOR_GOD_GET_REWARD", GAME_HONOR_GOD_GET_REWARD);
		EventManager.addAction("GAME_HONOR_GOD_GET_NEXT_REWARD", GAME_HONOR_GOD_GET_NEXT_REWARD);
	}

	void GAME_HONOR_GOD_GET_REWARD(object obj)
	{
		if (isChoose)
		{
			return;
		}
		
		isChoose = true;
		
		Model<UserHonorGodFirstRewardResultModel>.Self.endFirstReward(() =>
		{
			gotoNextRewardView();
		});
	}
	
	void GAME_HONOR_GOD_GET_NEXT_REWARD(object obj)
	{
		// obj has to be a boxed int, otherwise the cast throws InvalidCastException. A value of 3
		// selects card3, and anything outside 1 to 4 leaves no card.
		int moeny1 = (int)obj;

		HonorGodCardItem prevCard = curr_card;
		curr_card = null;
		switch (moeny1)
		{
			case 1:
				curr_card = card1;
				break;
			case 2:
				curr_card = card2;
				break;
			case 3:
				curr_card = card3;
				break;
			case 4:
				curr_card = card4;
				break;
		}

		if (curr_card != null)
		{
			isGotoNextReward = true;
			isGotoNextRewardFinish = false;
			// If a choice was already made, the previous card is restored and the event is
			// ignored.
			if (isChoose)
			{
				curr_card = prevCard;
				return;
			}
			isChoose = true;
			// The card flips only after the model's callback, using the reward_item it returns as
			// the boss-icon key.
			Model<UserHonorGodNextRewardModel>.Self.sendToGetNextReward(()=>
			{
				isGotoNextRewardFinish = true;
				int sp_key = Model<UserHonorGodNextRewardModel>.Self.Vo.reward_item;
				curr_card.startTurnAnimator(0.2f, sp_key, true);
				//等待至显示下一个神盘
				StartCoroutine(waitToShowNextGodRewardView());
			});
		}
		else
		{
			// With no matching card, the view skips the flip and moves on with type 0.
			if (isChoose)
			{
				curr_card = prevCard;
				return;
			}
			isChoose = true;
			//隐藏当前神域奖励，显示信徒积分
			gotoNextRewardView();
		}
	}

	void gotoNextRewardView(int type = 0)
	{
		gameObject.SetActive(false);
		EventManager.dispatchMsg("GAME_HONOR_GOD_SHOW_NEXT_REWARD_RESULT", type);
	}
	
	System.Collections.IEnumerator waitToShowNextGodRewardView()
	{
		yield return new WaitForSeconds(1f);
		
		gotoNextRewardView(1);
	}
}
