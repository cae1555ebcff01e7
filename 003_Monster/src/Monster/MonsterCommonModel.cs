/*
 * Holds the monster-battle state for the session: the monster entries in BaseVos, a queue of
 * unreported kills, virtual gold and soul counters, and the current battle type, with its level
 * and weapon level kept in GamePlayerPrefs. Kills are recorded by monsterReward into killDatas.
 * The kill-reporting requests (refetching monsters, rewards, pets, heroes, weapons, red packets)
 * drain that queue into an "only_id:weapon_level," string, snapshot virtualAddSoulExt, reset the
 * virtual counters through clearVirtualGold and then call sendMsg. For the red and high battle
 * types, updateGetMonsterData refetches a batch once every entry has been handed out and none
 * remain in battle, and getCurrHightMonster and getCurrRedMonster hand out unspawned entries by
 * setting isMake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FrameWork;
using TableML;
using FrameWork.Core;
using System.Linq;

namespace  Monster
{

    public class MonsterCommonModel : FrameWork.Model<MonsterCommonModel>
    {
		/// <summary>
		/// IDs joined by HightMonsterIdStr and by updateGetHightMonster into the super_monster
		/// parameter of the high-type refetch.
		/// </summary>
		public List<int> SuperMonsterIdList = new List<int>();
		/// <summary>
		/// Sent to the server multiplied by 100, so the default 0.2999 goes out as about 29.99.
		/// </summary>
		public float HightMonsterRate = 0.2999f;
		public string MINIGAME_RESULT = string.Empty;
		/// <summary>
		/// Raw battle type; an empty value reads as MONSTER_TYPE_NORMAL through CurrCommonType, but
		/// code that reads this field directly sees the empty string.
		/// </summary>
		public string currCommonType = string.Empty;
		/// <summary>
		/// Kills recorded by monsterReward and not yet reported; each request method below turns
		/// them into its kill_monster_ids or only_ids string and then empties the list.
		/// </summary>
		public List<MonsterCommonKillData> killDatas = new List<MonsterCommonKillData>();

		/// <summary>
		/// Every ID is followed by a comma, so [3, 7] gives "3,7," and an empty list gives an empty
		/// string.
		/// </summary>
		public string HightMonsterIdStr
		{
			get
			{
				string str = string.Empty;
				foreach( int id in SuperMonsterIdList )
				{
					str += id + ",";
				}
				return str;

			}
		}

		/// <summary>
		/// Static, so the running total is shared by all instances and survives clearAllData; only
		/// resetFightRedMoneyGet sets it back to zero.
		/// </summary>
		private static long CurrFightRedMoney;

		public void resetFightRedMoneyGet()
		{
			CurrFightRedMoney = 0;
		}

		public long getFightRedMoney()
		{
			return CurrFightRedMoney;
		}

		public void addFightRedMoney(long red)
		{
			CurrFightRedMoney += red;
		}

		public MonsterCommonVo currTTRewardMonsterVo;


		public int KOWING = 0;

		public long REWARD_VIEW_GOLD;
		public long REWARD_REAL_GOLD;


        #region 基础信息
		

		public int currCommonLevel = 1;

		public int CurrCommonLevel
		{
			get
			{
				
				return currCommonLevel;
			}
			set
			{
				currCommonLevel = value;
			}
		}

		public const string MONSTER_TYPE_NORMAL = "MONSTER_TYPE_NORMAL";
		public const string MONSTER_TYPE_RED = "MONSTER_TYPE_RED";
		public const string MONSTER_TYPE_HIGHT = "MONSTER_TYPE_HIGHT";


		/// <summary>
		/// Falls back to MONSTER_TYPE_NORMAL when the stored type is empty; the setter stores the
		/// value as given.
		/// </summary>
		public string CurrCommonType
		{
			get
			{
				return currCommonType != string.Empty ? currCommonType : MONSTER_TYPE_NORMAL;
			}
			set
			{
				currCommonType = value;
			}
		}

		/// <summary>
		/// Static level passed as commonLevel when updateGetHightMonster and updateGetRedMonster
		/// request a new batch.
		/// </summary>
		public static int currLevel = 1;

		private string virtualAddSoul = "0";

		/// <summary>
		/// Shared busy flag for both the red and high refetches; it is set before the request and
		/// cleared only in the response callback, so while it is set further update calls return at
		/// once.
		/// </summary>
		private bool isGetHightMonsterIng = false;

		public string VirtualAddSoul
		{
			get
			{
				return virtualAddSoul;
			}
			set
			{
				virtualAddSoul = value;
			}
		}

		private long virtualAddGold = 0;

		public long VirtualAddGold
		{
			get
			{
				return virtualAddGold;
			}
			set
			{
				virtualAddGold = value;
			}
		}
		/// <summary>
		/// A snapshot of this value is sent with each kill-reporting request as virtualAddSoulExt,
		/// after which clearVirtualGold resets it to "0".
		/// </summary>
		private string virtualAddSoulExt = "0";
		
		public string VirtualAddSoulExt
		{
			get
			{
				return virtualAddSoulExt;
			}
			set
			{
				virtualAddSoulExt = value;
			}
		}

		//保存玩家数据
		public void saveUserWeaponLevel(int weaponLevel, string common_type)
		{
			
			// The argument is overwritten, so every weapon level is stored under the
			// MONSTER_TYPE_NORMAL key whatever type the caller passes.
			common_type = MONSTER_TYPE_NORMAL;
			int maxLevel = getMaxUserWeaponLevel();
			// Levels above the player's allowed maximum are dropped without saving, leaving the
			// previous stored value in place.
			if ( weaponLevel > maxLevel )
			{
				return;
			}
			string key = "MonsterCommonModel_saveUserWeaponLevel_t_" + common_type;
			GamePlayerPrefs.SetInt(key, weaponLevel);
		}

		//获取玩家武器等级
		public int getUserWeaponLevel(string common_type)
		{
			// As in saveUserWeaponLevel, the caller's type is replaced, so all battle types share
			// one stored weapon level.
			common_type = MONSTER_TYPE_NORMAL;
			string key = "MonsterCommonModel_saveUserWeaponLevel_t_" + common_type;
			int weaponLevel = GamePlayerPrefs.GetInt(key, 0);
			// A missing or non-positive entry becomes 100; that save only sticks if 100 is within
			// the allowed maximum.
			if (weaponLevel <= 0)
			{
				weaponLevel = 100;
				saveUserWeaponLevel(weaponLevel, common_type);
			}
			int maxLevel = getMaxUserWeaponLevel();

			// Clamps and persists the level. Example: stored 0 and maximum 50 gives 100, which
			// saveUserWeaponLevel refuses, then 50, which is saved and returned.
			if ( weaponLevel > maxLevel )
			{
				weaponLevel = maxLevel;
				saveUserWeaponLevel(weaponLevel, common_type);
			}
			return weaponLevel;
		}

		//获取玩家允许的武器最高等级
		public int getMaxUserWeaponLevel()
		{
			int maxLevel = 1;
			return FrameWork.Model<PlayerModel>.Self.Vo.allow_max_weapon_level;
		}

		//保存玩家数据
		public void saveCommonLevel(string common_type,  int common_level)
		{
			string key = "MonsterCommonModel" + common_type;
			// Only the red and high types are stored locally; saving any other type does nothing,
			// since getCommonLevel reads the normal level from PlayerModel.
			switch( common_type )
			{
				case MONSTER_TYPE_RED:
				case MONSTER_TYPE_HIGHT:
					GamePlayerPrefs.SetInt(key, common_level);
					break;
			}
			
		}

		public int getCommonLevel(string common_type)
		{
			string key = "MonsterCommonModel" + common_type;
			// Red and high levels default to 0 when never saved; every other type, including an
			// empty string, reads PlayerModel's common_level.
			switch( common_type )
			{
				case MONSTER_TYPE_RED:
				case MONSTER_TYPE_HIGHT:
					return GamePlayerPrefs.GetInt(key, 0);
			}
			return FrameWork.Model<PlayerModel>.Self.Vo.common_level;
		}

		/// <summary>
		/// Returns the zero-based position of the config entry whose ID matches, in the enumeration
		/// order of GameConfigGoldWeaponModel.BaseVos. Example: IDs enumerated as 1, 2, 5 give
		/// index 2 for level 5, and 3, one past the last, for an unknown level 9.
		/// </summary>
		public int getWeaponLevelIndex(int weaponLevel)
		{
			int index = 0;
			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in FrameWork.Model<GameConfigGoldWeaponModel>.Self.BaseVos )
			{
				GAME_CONFIG_GOLD_WEAPON_VO tempServerHashVo = hashObj.Value as GAME_CONFIG_GOLD_WEAPON_VO;
				if ( tempServerHashVo.ID == weaponLevel )
				{
					return index;
				}
				index++;
			}

			return index;
			
		}

		/// <summary>
		/// Resets the virtual counters and drops every monster entry; resetFightData below drops
		/// only the entries.
		/// </summary>
		public void clearAllData()
		{	
			clearVirtualGold();
			BaseVos.Clear();
		}

		public void resetFightData()
		{	
			BaseVos.Clear();
		}

		public void clearVirtualGold()
		{
			virtualAddGold = 0;
			// VirtualAddSoul is reset through the model singleton's property, while the other two
			// counters are reset on this instance.
			FrameWork.Model<MonsterCommonModel>.Self.VirtualAddSoul = "0";
			virtualAddSoulExt = "0";
		}

		#endregion

		#region 局部功能

		/// <summary>
		/// Counts every entry, whether or not it has been handed out yet.
		/// </summary>
		public int getCurrentMonsterAmount()
		{	
			return BaseVos.Count;
		}

		public bool isChildLevelLast(MonsterCommonVo mcVo)
		{
			if ( mcVo.is_child_level_last == 1 )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads UserModel's common_level, whereas getCommonLevel reads PlayerModel for the normal
		/// type.
		/// </summary>
		public int getCurrentLevel()
		{
			return FrameWork.Model<UserModel>.Self.Vo.common_level;
		}

		
		/// <summary>
		/// Removing an id that is absent does nothing; the red variant below behaves the same.
		/// </summary>
		public void deleteMonsterVo_Hight(int id)
		{
			if (BaseVos.ContainsKey(id))
			{
				BaseVos.Remove(id);
			}
		}

		public void deleteMonsterVo_Red(int id)
		{
			if (BaseVos.ContainsKey(id))
			{
				BaseVos.Remove(id);
			}
		}



		/// <summary>
		/// Switches on the raw field, so an empty or normal type triggers no refetch.
		/// </summary>
		public void updateGetMonsterData(int battleMonsterCount)
		{
			switch(FrameWork.Model<MonsterCommonModel>.Self.currCommonType)
			{
				case MONSTER_TYPE_RED:
					updateGetRedMonster(battleMonsterCount);
					break;
				case MONSTER_TYPE_HIGHT:
					updateGetHightMonster(battleMonsterCount);
					break;
			}
			
		}

		private void updateGetHightMonster(int battleMonsterCount)
		{
			if ( isGetHightMonsterIng == true )
			{
				return;
			}
			// With no monsters left in battle, the batch is discarded only when every entry has
			// already been handed out (isMake); if any entry is still unspawned the batch is kept.
			// An empty BaseVos also passes this check.
			if ( battleMonsterCount == 0 )
			{
				int isMackCount = 0;
				foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in BaseVos )
				{
					MonsterCommonVo tempMonsterCommonVo = hashObj.Value as MonsterCommonVo;
					if ( tempMonsterCommonVo.isMake == true )
					{
						isMackCount ++;
					}
				}
				if ( isMackCount == BaseVos.Count )
				{
					BaseVos.Clear();
				}
			}
			// A new batch is requested only when BaseVos is empty, either from the clear above or
			// from monsterReward removing killed entries.
			if ( BaseVos.Count <= 0 )
			{
				isGetHightMonsterIng = true;
				// Builds the same "id,id," string as HightMonsterIdStr.
				string superMonsterIdStr = string.Empty;
				foreach( int id in FrameWork.Model<MonsterCommonModel>.Self.SuperMonsterIdList )
				{
					superMonsterIdStr += id + ",";
				}
				// The callback clears the busy flag; getCommonDataHight also clears BaseVos itself
				// before sending.
				getCommonDataHight(superMonsterIdStr, FrameWork.Model<MonsterCommonModel>.Self.HightMonsterRate, currLevel, () => {
					isGetHightMonsterIng = false;
				});
			}
		}

		/// <summary>
		/// Same flow as updateGetHightMonster, but requests through getCommonDataRed and shares the
		/// same busy flag.
		/// </summary>
		private void updateGetRedMonster(int battleMonsterCount)
		{
			if ( isGetHightMonsterIng == true )
			{
				return;
			}
			if ( battleMonsterCount == 0 )
			{
				int isMackCount = 0;
				foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in BaseVos )
				{
					MonsterCommonVo tempMonsterCommonVo = hashObj.Value as MonsterCommonVo;
					if ( tempMonsterCommonVo.isMake == true )
					{
						isMackCount ++;
					}
				}
				if ( isMackCount == BaseVos.Count )
				{
					BaseVos.Clear();
				}
			}
			if ( BaseVos.Count <= 0 )
			{
				isGetHightMonsterIng = true;

				getCommonDataRed(currLevel, ()=>
				{
					isGetHightMonsterIng = false;
				});
			}
		}

		/// <summary>
		/// Hands out up to count entries not yet spawned and marks them with isMake, so later calls
		/// and the exhaustion check in the update methods treat them as used. Example: count 3 with
		/// five entries, one already marked, returns three and leaves one unspawned; count 0 or
		/// less returns an empty list. Order follows the enumeration of BaseVos.
		/// </summary>
		public List<MonsterCommonVo> getCurrHightMonster(int count)
		{	
			List<MonsterCommonVo> tempCC = new List<MonsterCommonVo>();
			if ( count <= 0 )
			{
				return tempCC;
			}
			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in BaseVos )
			{
				if ( count <= 0 )
				{
					break;
				}
				MonsterCommonVo tempMonsterCommonVo = hashObj.Value as MonsterCommonVo;
				if ( tempMonsterCommonVo.isMake == false )
				{
					tempMonsterCommonVo.isMake = true;
					tempCC.Add(tempMonsterCommonVo);
					count --;
				}
			}
			return tempCC;
		}


		/// <summary>
		/// Same selection as getCurrHightMonster, over the same BaseVos.
		/// </summary>
		public List<MonsterCommonVo> getCurrRedMonster(int count)
		{	
			List<MonsterCommonVo> tempCC = new List<MonsterCommonVo>();
			if ( count <= 0 )
			{
				return tempCC;
			}
			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in BaseVos )
			{
				if ( count <= 0 )
				{
					break;
				}
				MonsterCommonVo tempMonsterCommonVo = hashObj.Value as MonsterCommonVo;
				if ( tempMonsterCommonVo.isMake == false )
				{
					tempMonsterCommonVo.isMake = true;
					tempCC.Add(tempMonsterCommonVo);
					count --;
				}
			}
			return tempCC;
		}

		/// <summary>
		/// Selects entries scheduled for the given child level and second; unlike the methods above
		/// it neither checks nor sets isMake, so repeated calls return the same entries.
		/// </summary>
		public List<MonsterCommonVo> getCurrMonster(int childLevel, int currSecond)
		{
			List<MonsterCommonVo> tempCC = new List<MonsterCommonVo>();
			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in BaseVos )
			{
				MonsterCommonVo tempMonsterCommonVo = hashObj.Value as MonsterCommonVo;
				if (tempMonsterCommonVo.child_level == childLevel && tempMonsterCommonVo.second == currSecond)
				{
					tempCC.Add(tempMonsterCommonVo);
				}
			}
			return tempCC;
		}

		/// <summary>
		/// Cached in GamePlayerPrefs; when the stored value is empty it takes the first
		/// comma-separated entry of queue2 from stage monster setting 2 and stores that.
		/// </summary>
		public string  getCommonHightSuperMonster()
		{
			string key = "getCommonHightSuperMonster";
			string superMonsterIds = GamePlayerPrefs.GetString(key, string.Empty);
			if ( superMonsterIds == string.Empty )
			{
				string str = AppSettings.GameConfigStageMonsterSettings.Get(2).queue2;
				string[] monsterIds = str.Split(new char[] { ',' });
				superMonsterIds = monsterIds[0];
				GamePlayerPrefs.SetString(key, superMonsterIds);
			}
			return superMonsterIds;
		}

		private string checkCommonHightSuperMonster(string superMonsterIds)
		{
			string key = "getCommonHightSuperMonster";

			string str = AppSettings.GameConfigStageMonsterSettings.Get(2).queue2;
			string[] monsterIds = str.Split(new char[] { ',' });

			// Each id must appear in queue2; a trailing comma, as produced by HightMonsterIdStr,
			// yields an empty id that is checked as well.
			string[] ssIds = superMonsterIds.Split(new char[] { ',' });
			Dictionary<string, bool> checkIdsMap = new Dictionary<string, bool>();
			foreach( string monsterId in monsterIds )
			{
				checkIdsMap[monsterId] = true;
			}


			string currSuperMonsterIds = string.Empty;
			foreach( string superId in ssIds )
			{
				// One unknown id rejects the whole string: an empty string is returned and nothing
				// is stored.
				if ( checkIdsMap.ContainsKey(superId) == false )
				{
					return string.Empty;
				}
			}
			GamePlayerPrefs.SetString(key, superMonsterIds);
			return superMonsterIds;
		}

		/// <summary>
		/// Reports each monster as "only_id:defaultDieWeaponLevel," to reward_result; cb is invoked
		/// without a null check, so it must be provided.
		/// </summary>
		public void rate_resule( List<Monster.Core.MonsterAI> data, Action cb )
		{
			string idstring = string.Empty;
			foreach( Monster.Core.MonsterAI item in data )
			{
				idstring += item.monsterCommonVo.only_id + ":" + item.monsterCommonVo.defaultDieWeaponLevel + "," ;
			}
			sendMsg("Index/Common/reward_result", ()=>{ cb(); }, "idsdata", idstring);
		}

		public void getCommonDataHight(string superMonsterStr, float rate, int commonLevel, Action callback = null )
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			// The kill queue is emptied before the request, so kills recorded after this point go
			// into the next report.
			killDatas.Clear();
			// Clears the field right away so the view, refreshed by USER_INFO_UPDATE, shows no monsters
			// while the new batch is loading.
			BaseVos.Clear();
			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
			
			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			// The snapshot is taken before clearVirtualGold, which resets virtualAddSoulExt to
			// "0"; taking it afterwards would always send "0".
			string before_virtualAddSoulExt = this.virtualAddSoulExt;
			clearVirtualGold();

			// The rate goes out as a percentage, so 0.2999 becomes about 29.99.
			rate = rate * 100;
			// The response handler refreshes user info and runs the optional callback, which
			// updateGetHightMonster uses to clear its busy flag.
			sendMsg("Index/Common/commondata_hight", () => {
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if ( callback != null )
				{
					callback();
				}

				
			}, "super_monster", superMonsterStr, "rate", rate, "common_level", commonLevel, "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}

		/// <summary>
		/// Same kill report and snapshot steps as getCommonDataHight, without the super monster
		/// list and rate, and without clearing BaseVos before sending.
		/// </summary>
		public void getCommonDataRed(int commonLevel, Action callback = null)
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{	
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();

			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);


			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;

			clearVirtualGold();
			sendMsg("Index/Common/commondata_red", () => {			

				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if (callback != null)
				{
					callback();
				}
				



			}, "common_level", commonLevel, "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
			
		}

		/// <summary>
		/// Drops the local entries and requests monster data with no kill report or virtual
		/// counters.
		/// </summary>
		public void getCommonData(Action callback = null)
		{
			BaseVos.Clear();
			sendMsg("Index/Common/commondata", ()=>
			{
				if (callback != null)
				{
					callback();
				}
				
			});
		}
		
		public void deleteVisualItemTemp(List<MonsterCommonKillData> needCallBackDeleteList, long before_all_of_get_gold, long before_AllOfSpendGold, float before_stage_b, float before_stage_c)
		{
		}

		public bool isNoExistsMonster()
		{
			return BaseVos.Count <= 0;
		}

		#endregion

		#region 事件
		//出售仙子

		public void salePet(int petid, int seat, Action act = null)
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();
			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
			// The pet seat is removed locally before the sale request is sent, whatever its
			// result.
			PetsFormatModel.Self.deletePetSeat(seat);
			


			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;

			clearVirtualGold();
			sendMsg("Index/Pet/sale", () => {
		
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if ( act != null )
				{
					act();
				}
			}, "pet_id", petid, "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}

		//领取红包
		public void getCommonRedReward(int id, Action act)
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();
			
			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;

			clearVirtualGold();
			// The bag's record type is set to redPacket before sending; on error the pending
			// rewards are cleared instead of popped.
			FrameWork.Model<BagModel>.Self.Type = E_RecordRes.redPacket;
			// act runs on both outcomes, before the success or error handling.
			sendMsg("Index/Common/redpack", (bool isErr) =>
			{
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if ( act != null )
				{
					act();
				}
				if ( isErr == false )
				{
					FrameWork.Controller<WarRedPacketCtrl>.Self.MyView.refreshNum();
					FrameWork.Model<BagModel>.Self.popReward();
				}
				else
				{
					FrameWork.Model<BagModel>.Self.clearRewards();
					FrameWork.Singleton<UIManager>.Self.popTip("网络错误，战斗红包 领取失败");
				}
				
			}, "red_id", id, "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}


		//更新装备
		public void upEquipHero(int hero_id, int equit_type, int last_level = 0, Action cb = null)
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{	
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();
			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;

			clearVirtualGold();
			sendMsg("Index/Hero/upequip", () =>
			{
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if ( cb != null )
				{
					cb();
				}
			}, "hero_id", hero_id, "equip_type", equit_type , "last_level", last_level,"kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}

		//强化英雄
		public void strongHero(int hero_id, int last_level = 0, Action cb = null)
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();
			
			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;
			clearVirtualGold();
			sendMsg("Index/Hero/strong", () =>
			{
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if ( cb != null )
				{
					cb();
				}

			},"hero_id", hero_id, "last_level", last_level , "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}

		/// <summary>
		/// Passes no monster, so monsterReward either flushes the pending kills through
		/// sendGetRewards with extSpendGold or does nothing when the queue is empty.
		/// </summary>
		public void justSyncCommonKillData(long extSpendGold = 0)
		{
			monsterReward( FrameWork.Model<MonsterCommonModel>.Self.currCommonType, null, 0, null, extSpendGold );
		}
		//解锁武器
		public void unlockWeapon(int nextLv, Action cb)
		{
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();

			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;
			clearVirtualGold();
			// Unlike the other kill-reporting requests, this handler dispatches no
			// USER_INFO_UPDATE; cb runs only on success and must be non-null, and a failure shows
			// a dialog.
			sendMsg("Index/Common/unlock_weapon_level", (bool isErr) =>
			{
				if ( isErr == false )
				{
					cb();
				}
				else
				{
					FrameWork.Singleton<UIManager>.Self.popWin("提示", "武器升级失败", 0);
				}
				
			}, "unlock_weapon_level", nextLv, "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}

		//购买仙子
		public void buyPet(int pet_id, string typep, Action cb = null)
		{

			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
			foreach( MonsterCommonKillData data in killDatas )
			{	
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
			}
			killDatas.Clear();
			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt = this.virtualAddSoulExt;

			clearVirtualGold();
			sendMsg("Index/Pet/buy", () =>
			{
				
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);
				if ( cb != null )
				{
					cb();
				}

			}, () =>
			{
				EventManager.dispatchEvent("BUY_PET_SUCC");
			}, "pet_id", pet_id, "spend_type", typep, "kill_monster_ids", killMonsterStr, "common_type", FrameWork.Model<MonsterCommonModel>.Self.currCommonType, "virtualAddSoulExt", before_virtualAddSoulExt);
		}


	    /// <summary>
	    /// Flushes the kill queue to the reward endpoint, sending the given common_type rather than
	    /// currCommonType.
	    /// </summary>
	    private void sendGetRewards(Action callback = null, string common_type = "", long extSpendGold = 0)
		{	
			string killMonsterStr = string.Empty;
			List<MonsterCommonKillData> tempKillDatas = new List<MonsterCommonKillData>();
            foreach (MonsterCommonKillData data in killDatas)
            {
				killMonsterStr += data.only_id + ":" + data.weapon_level + ",";
				tempKillDatas.Add(data);
            }

			// With nothing queued no request is made: the callback runs at once and killDatas and
			// the virtual counters are left untouched.
			if ( killMonsterStr == string.Empty )
			{
				if ( callback != null )
				{
					callback();
				}
				return;
			}



			killDatas.Clear();

			EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

			long all_of_get_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_get_gold;
			long all_of_spend_gold = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.all_of_spend_gold;
			float currStage_b = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_b;
			float currStage_c = FrameWork.Model<UserCommonRcdInfoModel>.Self.Vo.stage_c;
			string before_virtualAddSoulExt  = this.virtualAddSoulExt;

			clearVirtualGold();

			sendMsg("Index/Common/reward", () =>
            {
                
				EventManager.dispatchEvent(EventID.USER_INFO_UPDATE);

				if ( callback != null )
				{
					callback();
				}
			}, "only_ids", killMonsterStr, "virtualAddSoulExt", before_virtualAddSoulExt, "common_type", common_type, "extSpendGold", extSpendGold);
		}


		/// <summary>
		/// Built once on first call; later changes to the weapon config are not reflected in the
		/// cache.
		/// </summary>
		private Dictionary<int, GAME_CONFIG_GOLD_WEAPON_VO> levelConfList;
		/// <summary>
		/// Keys are zero-based enumeration positions, not IDs, matching the index given by
		/// getWeaponLevelIndex.
		/// </summary>
		public Dictionary<int, GAME_CONFIG_GOLD_WEAPON_VO> getWeaponLevelCOnfList()
		{
			if ( levelConfList != null )
			{
				return levelConfList;
			}
			levelConfList = new Dictionary<int, GAME_CONFIG_GOLD_WEAPON_VO>();
			int index = 0;

			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in FrameWork.Model<GameConfigGoldWeaponModel>.Self.BaseVos )
			{
				GAME_CONFIG_GOLD_WEAPON_VO tempServerHashVo = hashObj.Value as GAME_CONFIG_GOLD_WEAPON_VO;
				levelConfList[index++] = tempServerHashVo;
			}
			return levelConfList;
		}
		
		/// <summary>
		/// Returns the ID of the last entry, in enumeration order, whose gold_value the player's
		/// Gold covers, or 0 if none. Example: Gold 500 with (ID 1, 100), (2, 400), (3, 800) gives
		/// 2.
		/// </summary>
		public int getMaxAllowWeoponLEvelWithUserGold()
		{
			int weapnLevel = 0;

			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in FrameWork.Model<GameConfigGoldWeaponModel>.Self.BaseVos )
			{
				GAME_CONFIG_GOLD_WEAPON_VO tempServerHashVo = hashObj.Value as GAME_CONFIG_GOLD_WEAPON_VO;
				if ( FrameWork.Model<PlayerModel>.Self.Vo.Gold >= tempServerHashVo.gold_value )
				{
					
					weapnLevel = tempServerHashVo.ID;
				}
				
			}

			return weapnLevel;
		}

		/// <summary>
		/// With justConf the configured cost of the matching ID is returned; otherwise it is
		/// returned only if the player's Gold covers it. 0 means no such ID or not affordable.
		/// Example: Gold 500 and level 3 costing 800 returns 0, or 800 with justConf.
		/// </summary>
		public long getWeaponLevelNeedGold(int currWeaponLevel, bool justConf = false)
		{
			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in FrameWork.Model<GameConfigGoldWeaponModel>.Self.BaseVos )
			{
				GAME_CONFIG_GOLD_WEAPON_VO tempServerHashVo = hashObj.Value as GAME_CONFIG_GOLD_WEAPON_VO;
				if ( justConf == true )
				{
					if ( currWeaponLevel == tempServerHashVo.ID ) 
					{
						return tempServerHashVo.gold_value;
					}
				}
				else
				{
					if ( FrameWork.Model<PlayerModel>.Self.Vo.Gold >= tempServerHashVo.gold_value && currWeaponLevel == tempServerHashVo.ID ) 
					{
						return tempServerHashVo.gold_value;
					}
				}
			}
			

			return 0L;
		}
		
		/// <summary>
		/// Returns 0 when baseSpendGold exceeds Gold. Otherwise affordability uses the full Gold:
		/// currWeaponLevel is returned as soon as it is reached among affordable entries, else the
		/// last affordable ID, or 1 if none. Example with the table above and Gold 500: level 1
		/// returns 1, level 3 returns 2.
		/// </summary>
		public int checkWeaponLevel(int currWeaponLevel, long baseSpendGold)
		{
			long serverTotalGold = FrameWork.Model<PlayerModel>.Self.Vo.Gold;
			if ( serverTotalGold - baseSpendGold < 0 )
			{
				return 0;
			}

			int maxWeaponLv = 1;
			foreach( KeyValuePair<int, FrameWork.BaseVo> hashObj in FrameWork.Model<GameConfigGoldWeaponModel>.Self.BaseVos )
			{
				GAME_CONFIG_GOLD_WEAPON_VO tempServerHashVo = hashObj.Value as GAME_CONFIG_GOLD_WEAPON_VO;
				if ( FrameWork.Model<PlayerModel>.Self.Vo.Gold >= tempServerHashVo.gold_value )
				{
					maxWeaponLv = tempServerHashVo.ID;
					if ( currWeaponLevel == maxWeaponLv )
					{
						return currWeaponLevel;
					}
				}
			}
			

			return maxWeaponLv;
		}

		/// <summary>
		/// With no monster it only flushes: pending kills go to sendGetRewards, and an empty queue
		/// just runs the callback.
		/// </summary>
		public void monsterReward(string common_type, MonsterCommonVo monsterCommonVo = null, int weapon_level = 0, Action callback = null, long extSpendGold = 0, bool isExtGetMonsterData = false)
		{
			if ( monsterCommonVo == null && killDatas.Count > 0 )
			{
				sendGetRewards(callback, common_type, extSpendGold );
				return;
			}
			if ( monsterCommonVo == null && killDatas.Count <= 0 )
			{
				if ( callback != null  )
				{
					callback();
				}
				return;
			}
			// A monster's defaultDieWeaponLevel overrides the weapon_level argument unless it is
			// -1.
			if (monsterCommonVo.defaultDieWeaponLevel != -1)
			{
				weapon_level = monsterCommonVo.defaultDieWeaponLevel;
			}
			killDatas.Add(new MonsterCommonKillData(monsterCommonVo, weapon_level, common_type));
			// Killed entries are removed from BaseVos for every type other than normal; the raw
			// field is compared, so an empty type also removes them, while normal entries stay.
			if ( FrameWork.Model<MonsterCommonModel>.Self.currCommonType != MonsterCommonModel.MONSTER_TYPE_NORMAL )
			{
				BaseVos.Remove(monsterCommonVo.id);
			}
			// For a recorded kill the callback runs right away, and the kill stays queued until a
			// later request reports it.
			if ( monsterCommonVo != null )
			{
				if (callback != null)
				{
					callback();
				}
				return;
			}
			if ( common_type == MonsterCommonModel.MONSTER_TYPE_HIGHT && killDatas.Count >= 12 )
			{
				sendGetRewards(callback, common_type);
			}
			else if ( common_type == MonsterCommonModel.MONSTER_TYPE_NORMAL && killDatas.Count >= 10 )
			{
				sendGetRewards(callback, common_type);
			}
			else if ( common_type == MonsterCommonModel.MONSTER_TYPE_RED && killDatas.Count >= 12 )
			{
				sendGetRewards(callback, common_type);
			}
			
		}

		/// <summary>
		/// Sends the stage-pass request without any kill report; the callback is optional.
		/// </summary>
		public void passCommon(Action callback = null)
		{
			sendMsg("Index/Common/passcommon", ()=>
			{
				if(callback != null )
				{
					callback();
				}
			});
		}
		#endregion
    }
}
