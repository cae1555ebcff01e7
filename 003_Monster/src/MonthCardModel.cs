/*
 * Tracks the two month cards through a lazily created MonthCardVo, comparing its expiry and
 * last-reward days with today's day number from server time. A reward claim arrives as an event
 * and is refused locally if that card's reward day is today or later. Otherwise it goes to the
 * server: on error pending bag rewards are cleared, and on success the card's reward is shown.
 */
using UnityEngine;
using FrameWork;
using AppSettings;
namespace Monster {
public class MonthCardModel:Model<MonthCardModel>
{
	public MonthCardModel()
	{
		onEvent (E_Cmd.getMonthCardReward, getMonthCardReward);
	}

	public bool isInValid(bool isNormal)
	{
		// A card counts as invalid only once its expiry day is strictly before today, so it is
		// still valid on the expiry day itself.
		int today = Functions.time2Day (GameContext.getServerTime ());
		if(isNormal)
		{
            return Vo.card1ExpireDay < today;
		}
		else
		{
			return Vo.card2ExpireDay < today;
		}
	}

	protected override void recvDataSuccess ()
	{
		base.recvDataSuccess ();
		sendEvent (E_Cmd.refreshMonthCard);
	}

	private void getMonthCardReward (int id)
	{
		int today = Functions.time2Day (GameContext.getServerTime ());
		// 判断是否已经领取
		if (id == 310001 && Vo.card1GetRewardDay >= today) {
			UIManager.Self.popTip ("您已经领取过今天的奖励");
			return;
		}
		if (id == 310002 && Vo.card2GetRewardDay >= today) {
			UIManager.Self.popTip ("您已经领取过今天的奖励");
			return;
		}
		sendMsg ("Index/Event/yk_reward", (bool isErr) => {
			if (isErr) {
				Model<BagModel>.Self.clearRewards ();
			} else {
                Model<BagModel>.Self.showRewardItem(id,GameConfigShopMonthcardSettings.Get(id), 1);
			}
		}, "yk_id", id);
	}

    public MonthCardVo Vo
    {
        get
        {
            if (_firstVo == null)
            {
                _firstVo = new MonthCardVo();
            }
            return _firstVo as MonthCardVo;
        }
    }
}
}
