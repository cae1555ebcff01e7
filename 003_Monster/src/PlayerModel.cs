/*
 * Holds the player's profile in a lazily created PlayerVo and answers the checks other models run
 * before spending. The gold, diamond, VIP and soul checks each return false when short, usually
 * with a tip or dialog and a shortfall sound. It also derives total power from the hero and pet
 * models, resolves avatar and frame images from index strings or a remote URL, and reports the
 * channel.
 */
using UnityEngine;
using FrameWork;
using AppSettings;
using System;
using UnityEngine.UI;
namespace Monster {
public class PlayerModel : Model<PlayerModel> {
	public string playerParent = string.Empty;
    public PlayerModel() {}
    /// 升级玩家等级
    public void upPlayer()
    {
        // Increments the cached level only; nothing is sent.
        int level = Vo.level;
        Vo.level = ++level;
    }

	/// <summary>
	/// 获取玩家总战力 领主战力+4*宠物战力
	/// </summary>
	/// <returns>The power.</returns>
	public long allPower()
	{
		// When pets add power, the loop adds it four times: hero power 100 and pet power 50 give
		// 300. With no pet power, the hero value is returned directly.
		long heroPower = Model<HeroModel>.Self.getAllHeroPower();

		long all = heroPower;
		long allPetPower = Model<PetModel>.Self.getAllPetPower();
        if (allPetPower == 0) {
            return heroPower;
        }
		for (int i = 1; i < 5; i++) {
			all = all + allPetPower;
		}
		return all;
	}

    public PlayerVo Vo {
		get {
			if (_firstVo == null) {
				_firstVo = new PlayerVo ();
			}
			return _firstVo as PlayerVo;
		}
	}

    public void getUserIcon(Image img,string avatarIndex,string iconUrl)
    {
        int index = 0;
        // TryParse leaves 0 for unparseable text. An empty, non-numeric or zero index therefore
        // uses the remote URL when one is given, otherwise icon 1.
        int.TryParse(avatarIndex, out index);
        if (string.IsNullOrEmpty(avatarIndex) || index == 0)
        {
            if (string.IsNullOrEmpty(iconUrl))
            {
                GameResManager.Self.getPlayerIconByName(img, Controller<PlayerInfoCtrl>.Self.getIconStr(1));
            }
            else
            {
                ResManager.Self.loadRemoteImage(img, iconUrl);
            }
        }
        else
        {
            GameResManager.Self.getPlayerIconByName(img, Controller<PlayerInfoCtrl>.Self.getIconStr(index));
        }
    }

    public void getUserIconBorder(Image img,string frameIndex)
    {
        int index = 0;
        // Frames follow the same rule without a URL option: an empty, non-numeric or zero index
        // uses frame 1.
        int.TryParse(frameIndex,out index);
        if (string.IsNullOrEmpty(frameIndex) || index == 0)
        {
            GameResManager.Self.getPlayerFrameByName(img, Controller<PlayerInfoCtrl>.Self.getFrameStr(1));
        }
        else
        {
            GameResManager.Self.getPlayerFrameByName(img, Controller<PlayerInfoCtrl>.Self.getFrameStr(index));
        }

    }

    public string Channel {
		get {
			if (Vo == null) {
				return string.Empty;
			}
			return Vo.channel;
		}
	}

	public bool IsLocal {
		// Local only for the three listed channel strings; an empty channel is not local.
		get { return Channel == "10000" || Channel == "20000" || Channel == "local"; }
	}

	public bool isCoinEnough(long coin,int extra = 0, bool needPopUp = true)
	{
		// Extra counts as a reserve on top of the cost: with Gold 1000, coin 950 and extra 100,
		// the 1050 needed exceeds it. A positive extra gets its own message. Otherwise, when
		// popups are wanted, the save module opens if ShopCountModel allows it and Gold is below
		// 500; if not, a recharge confirm appears. The sound plays even when needPopUp is false.
		if (coin + extra > Vo.Gold) {
			if(extra > 0)
			{
				UIManager.Self.popWin("金币不足","购买物品身上金币需要保留10W", 0);
			}
			else 
			{ 
                if (needPopUp) {
                    if (Model<ShopCountModel>.Self.canPopSave() && Vo.Gold < 500) {
                        sendEvent(E_Cmd.openModule, "Save");
                    } else {
                        UIManager.Self.popConfirm("金币不足", "金币不足请前往充值", coinNotEnoughCallback);
                    }
                }
			}
			FrameWork.Singleton<AudioManager>.Self.playSound(E_SoundId.not_enough);
			return false;
		}

		return true;
	}

    public bool isDiamondEnough(int diamond, bool needPopUp = true)
    {
        // needPopUp only suppresses the tip; the sound still plays.
        if (diamond > Vo.diamonds)
        {
            if (needPopUp)
            {
                UIManager.Self.popTip("石油不足，可以前往商店购买");

            }
            FrameWork.Singleton<AudioManager>.Self.playSound(E_SoundId.not_enough);
            return false;
        }
        return true;
    }

    public bool isVipEnough(int vipLv)
    {
        if (vipLv > Vo.VipLv)
        {
            // Confirming opens the DailySale module.
            UIManager.Self.popConfirm("VIP等级不足","拍卖行交易需要VIP" + vipLv,()=> { UIManager.Self.openModule("DailySale"); });
            FrameWork.Singleton<AudioManager>.Self.playSound(E_SoundId.not_enough);
            return false;
        }
        return true;
    }

    //判断当前零件是否充足
    public bool isSoulEnough(string soul,bool showTip = true)
    {
        // Soul is compared as big-number text, and a result containing a minus sign means the
        // balance is short, as with Soul "100" and cost "250" giving "-150". Unlike the other
        // checks, here the sound is tied to showTip.
        string result = BigInteger.eSubtraction(Vo.Soul, soul);
        if(result.IndexOf("-") >= 0)
        {
            if (showTip)
            {
                UIManager.Self.popTip("零件不足");
                FrameWork.Singleton<AudioManager>.Self.playSound(E_SoundId.not_enough);
            }
            return false;
        }
        return true;
    }

    private void coinNotEnoughCallback()
    {
        // The first-charge module opens only if ShopCountModel still allows buying 300001.
        if (Model<ShopCountModel>.Self.checkCanBuy(300001))
            sendEvent(E_Cmd.openModule, "FirstCharge");
    }
}
}
