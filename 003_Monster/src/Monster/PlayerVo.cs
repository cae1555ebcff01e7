/*
 * Holds the logged-in player's profile, currencies, VIP state, piggy bank, boost rates and limits,
 * all filled by read. Gold and Soul add MonsterCommonModel's virtual amounts on top of the stored
 * values. VipLv's setter clamps the level and, once boot is ready, unlocks weapon power and resets
 * the avatar frame. After parsing, read raises resource refresh events and writes gold, soul,
 * diamonds and red gold into BagModel.
 */
using FrameWork;
using System;
using System.Collections.Generic;

namespace Monster
{
	public class PlayerVo : BaseVo
	{
		public string head_url=string.Empty;
		public string userName;
		public string realName;
		public string uniqueId;
		public string longId;
		public string idCode;
		public int smsVerify;
		public string sign;
		public string avatar;
		public string avatarBorder;

		private long gold;

		public long Gold {
			// Adds VirtualAddGold to the stored gold; stored 1000 with virtual 50 gives 1050. read
			// and the bag use the raw field instead.
			get{ return gold + Model<MonsterCommonModel>.Self.VirtualAddGold;}
		}

		public long diamonds;
		public long exp;
		public int level;
		public long power;

		private string soul;

		public string Soul {
			get { 
				// The two virtual soul values are summed first, then the stored soul is added. All
				// of this is string arithmetic through BigInteger.eAddition.
				string ss = BigInteger.eAddition (Model<MonsterCommonModel>.Self.VirtualAddSoulExt, Model<MonsterCommonModel>.Self.VirtualAddSoul);
				return BigInteger.eAddition (soul, ss); 
			}
			set { soul = value;}
		}

		public long redGold;

		public bool isGotoNextCommonLevel;
		public float f_time = 0.5f;

		public int common_level;

		private int vip_lv;

		public int VipLv {
			get { return vip_lv;}
			set{ 
				// An unchanged value skips everything, so repeated reads of the same vip do not
				// resend the unlock request or reset the frame.
				if (vip_lv != value) {
					vip_lv = value;
					// Levels above maxVipLv are clamped. With a max of 10, setting 12 stores 10
					// and looks up the level-10 config.
					if (vip_lv > Controller<VipCtrl>.Self.maxVipLv) {
						vip_lv = Controller<VipCtrl>.Self.maxVipLv;
					}
					int weapon_power = Controller<VipCtrl>.Self.getVipConf (vip_lv).weapon_power;

					// Before Boot.I.isReady the level is only stored, so login data does not start
					// server calls.
					if (Boot.I.isReady) {
						unlockWeaponRate (weapon_power);

						changePlayerFrame (vip_lv);//自动改变头像框
					}
				}
			}
		}

		private void unlockWeaponRate (int unlockWeaponLv)
		{
			// Sends unlock_weapon_level with the config's weapon_power. Success raises
			// refreshWeapon; an error shows a popup.
			sendMsg ("Index/Common/unlock_weapon_level", (bool isErr)=> {
				if (!isErr) {
					sendEvent (E_Cmd.refreshWeapon);
				} else {
					Singleton<UIManager>.Self.popWin ("提示", "解锁VIP升级武器失败");
				}
			}, "unlock_weapon_level",unlockWeaponLv);
		}

		private void changePlayerFrame (int vip)
		{
			Controller<PlayerInfoCtrl>.Self.currentFrameIndex = 0;
			// The last frame whose need_vip equals the level exactly wins; with no match the index
			// stays 0.
			for (int i = 0; i < Controller<PlayerInfoCtrl>.Self.FrameList ().Count; i++) {
				if (Controller<PlayerInfoCtrl>.Self.FrameList () [i].need_vip == vip) {
					Controller<PlayerInfoCtrl>.Self.currentFrameIndex = Controller<PlayerInfoCtrl>.Self.FrameList () [i].ID;
				}
			}

			Model<UserInfoModel>.Self.editFrame ();
		}

		public long vip_exp;
		public long piggyBank;
		public int piggyBuy;
		public string piggyDate;
		public int swapPower;  //每日兑换红包功能次数
		public long all_of_pay;  //系统生成的玩家最大付费额度

		public float ext_higtrg_rate; //提高大奖比例
		public float ext_attack_rate; //增加命中概率
		public float ext_highurt_rate; //降低伤害
		public float ext_all_atk_rate; //提高攻击力

		public int allow_max_weapon_level = 100; ///玩家可登陆最大等级

		public string channel;
		public int player_reward;
		public int is_deny_change;
		public string oaid;
		private int _guideIndex;

		public PlayerVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			userName = getStr ("user_name", userName);
			realName = getStr ("real_name", realName);
			uniqueId = getStr ("uniqid", uniqueId);
			longId = getStr ("long_user_id",longId);
			idCode = getStr ("id_number", idCode);
			smsVerify = getInt ("sms_verify", smsVerify);

			avatar = getStr ("avatar", avatar);
			avatarBorder = getStr ("avatar_border", avatarBorder);
			sign = getStr ("mark", sign);

			gold = getLong ("gold", gold);
			channel = getStr ("channel", channel);
			try{
				// If reading f_time throws, f_time becomes 0, not the 0.5 default.
				f_time = getFloat ("f_time", f_time);
			}catch(Exception){
				f_time = 0f;
			}
		

			diamonds = getLong ("diamonds", diamonds);

			exp = getLong ("exp", exp);
			level = getInt ("level", level);
			soul = getStr ("soul", soul);

			// Only an increase is forwarded. A change from 200 to 350 passes 150 to
			// addFightRedMoney; a drop or no change passes nothing.
			long redTmp = redGold;
			redGold = getLong ("red_gold", redGold);
			//红包金额改变后赋值
			if (redGold - redTmp > 0) {
				Model<MonsterCommonModel>.Self.addFightRedMoney (redGold - redTmp);
			}

			int levelTmp=common_level;
			common_level = getInt ("common_level", common_level);
			// The flag is reset on every read, so it is true only for the read where common_level
			// rose.
			isGotoNextCommonLevel = false;
			if (common_level > levelTmp) {
				isGotoNextCommonLevel = true;
			}

			// This goes through the VipLv setter, not the field, so the clamping and unlock logic
			// apply.
			VipLv = getInt ("vip", vip_lv);
			vip_exp = getLong ("vip_exp", vip_exp);
			power = getLong ("power", power);

			piggyBank = getLong ("piggy_bank", piggyBank);
			piggyBuy = getInt ("piggy_buy", piggyBuy);
			piggyDate = getStr ("piggy_date", piggyDate);
			swapPower = getInt ("swap_rpower", swapPower);

			head_url = getStr ("head_url",head_url);
			oaid = getStr ("oaid",oaid);
			try {
				is_deny_change = getInt ("is_deny_change",is_deny_change);
			} catch (Exception) {
				is_deny_change = 1;
				UnityEngine.Debug.Log ("no use session");
			}

			all_of_pay = getInt64 ("all_of_pay", all_of_pay);
			// A missing guide_index keeps the current guide progress.
			if (data.ContainsKey ("guide_index")) {
				Singleton<GuideMgr>.Self.GuideIndex = getInt ("guide_index", 0);
			}

			ext_higtrg_rate = getFloat ("ext_higtrg_rate", ext_higtrg_rate);
			ext_attack_rate = getFloat ("ext_attack_rate", ext_attack_rate);
			ext_highurt_rate = getFloat ("ext_highurt_rate", ext_highurt_rate);
			ext_all_atk_rate = getFloat ("ext_all_atk_rate", ext_all_atk_rate);

			allow_max_weapon_level = getInt ("allow_max_weapon_level", allow_max_weapon_level);

			// player_reward is taken only while the stored value is 0 or less; once it is
			// positive, later responses leave it alone.
			if (data.ContainsKey ("player_reward") && player_reward <= 0) {
				player_reward = getInt ("player_reward", player_reward);
			}

			// These events carry the raw gold and soul, not the Gold and Soul properties with
			// virtual amounts added.
			sendEvent (E_Cmd.refreshRes, E_ResType.gold, gold);
			sendEvent (E_Cmd.refreshRes, E_ResType.diamond, diamonds);
			sendEvent (E_Cmd.refreshRes, E_ResType.soul, soul);
			sendEvent (E_Cmd.refreshRes, E_ResType.redGold, redGold);

			Model<BagModel>.Self.addItem2Dict (101, gold);
			// soul is added to the bag only when it parses as a long. A big-number string beyond
			// the long range is skipped.
			long soulNum;
			if (long.TryParse (soul, out soulNum)) {
				Model<BagModel>.Self.addItem2Dict (102, soulNum);
			}
			Model<BagModel>.Self.addItem2Dict (103, diamonds);
			Model<BagModel>.Self.addItem2Dict (112, redGold);
		}

		/// <summary>
		/// Returns the stored soul string without the virtual additions that Soul applies.
		/// </summary>
		public string getSoul(){
			return soul;
		}
	}
}
