/*
 * Collects the shared instance of every settings table into one array and reloads the tables that
 * already hold rows. The array is built on the first access of SettingsList and reused after that.
 * It reads each class's _instance field, so building it runs those classes' static initializers
 * but loads no table data. AllSettingsReload walks the array in its declared order and calls the
 * lenient ReloadAll on each non-empty table, so the OnReload listeners fire table by table in that
 * order. Tables not yet read stay unloaded until their own GetInstance runs.
 */
using KEngine;
using UnityEngine;

namespace AppSettings
{
	/// <summary>
	/// All members are static; the class keeps no per-object state.
	/// </summary>
	public class SettingsManager
	{
		/// <summary>
		/// Null until SettingsList is first read; after that it holds the same array for the rest
		/// of the run.
		/// </summary>
		private static KEngine.Modules.IReloadableSettings[] _settingsList;
		/// <summary>
		/// Returns the array itself, not a copy, so a caller that overwrites an element changes
		/// what later AllSettingsReload calls visit.
		/// </summary>
		public static KEngine.Modules.IReloadableSettings[] SettingsList
		{
			get
			{
				// Only the first access builds the array; every later access returns the cached
				// one.
				if (_settingsList == null)
				{
					// The order here is the order AllSettingsReload visits the tables, starting
					// with ItemBaseSettings. A table class left out of this list is never reloaded
					// by AllSettingsReload, even if it has been loaded through its own
					// GetInstance. Each entry is the raw _instance field, so no GetInstance call
					// and no file read happens while the list is built.
					_settingsList = new KEngine.Modules.IReloadableSettings[]{
						ItemBaseSettings._instance,
						GameConfigActivityTimeSettings._instance,
						GameConfigAllControlSettings._instance,
						GameConfigCallBetSettings._instance,
						GameConfigCallBossSettings._instance,
						GameConfigCallBossIconSettings._instance,
						GameConfigCallConfigSettings._instance,
						GameConfigCallControlSettings._instance,
						GameConfigCallIconSettings._instance,
						GameConfigCallPowerSettings._instance,
						GameConfigCallWeightSettings._instance,
						GameConfigConfigSettings._instance,
						GameConfigConfigParSettings._instance,
						GameConfigDtreeChipSettings._instance,
						GameConfigDtreeConfigSettings._instance,
						GameConfigDtreeEggWeightSettings._instance,
						GameConfigDtreeRedpackRewardSettings._instance,
						GameConfigDtreeWeightSettings._instance,
						GameConfigEmailDateSettings._instance,
						GameConfigEqptLvlSettings._instance,
						GameConfigEqptPartsSettings._instance,
						GameConfigEqptQcSettings._instance,
						GameConfigFriutBetSettings._instance,
						GameConfigFriutConfigSettings._instance,
						GameConfigFriutControlSettings._instance,
						GameConfigFriutLineSettings._instance,
						GameConfigFriutPowerSettings._instance,
						GameConfigFriutSpecialSettings._instance,
						GameConfigFriutSuperBetSettings._instance,
						GameConfigFriutSuperConfigSettings._instance,
						GameConfigFriutSuperPowerSettings._instance,
						GameConfigGameNoteSettings._instance,
						GameConfigGlodFateSettings._instance,
						GameConfigGoldConfigSettings._instance,
						GameConfigGoldControlSettings._instance,
						GameConfigGoldFangpaiSettings._instance,
						GameConfigGoldLaohuSettings._instance,
						GameConfigGoldRechargeSettings._instance,
						GameConfigGoldRedpackSettings._instance,
						GameConfigGoldShowingSettings._instance,
						GameConfigGoldWeaponSettings._instance,
						GameConfigGoodluckChickfriutBetSettings._instance,
						GameConfigGoodluckChickfriutConfigSettings._instance,
						GameConfigGoodluckChickfriutLineSettings._instance,
						GameConfigGoodluckChickfriutPowerSettings._instance,
						GameConfigGoodluckChickfriutRankSettings._instance,
						GameConfigGoodluckChickfriutRewardSettings._instance,
						GameConfigGoodluckChickfriutSpecialSettings._instance,
						GameConfigGoodluckDtreeBetSettings._instance,
						GameConfigGoodluckDtreeChipSettings._instance,
						GameConfigGoodluckDtreeConfigSettings._instance,
						GameConfigGoodluckDtreeEggWeightSettings._instance,
						GameConfigGoodluckDtreeRechargeSettings._instance,
						GameConfigGoodluckDtreeRedpackRewardSettings._instance,
						GameConfigGoodluckDtreeWeightSettings._instance,
						GameConfigGoodluckSuperfriutBetSettings._instance,
						GameConfigGoodluckSuperfriutConfigSettings._instance,
						GameConfigGoodluckSuperfriutEveryoneSettings._instance,
						GameConfigGoodluckSuperfriutLineSettings._instance,
						GameConfigGoodluckSuperfriutPowerSettings._instance,
						GameConfigGoodluckSuperfriutRankSettings._instance,
						GameConfigGoodluckSuperfriutRewardSettings._instance,
						GameConfigGoodluckSuperfriutSpecialSettings._instance,
						GameConfigGoodluckSuperfriutTimeSettings._instance,
						GameConfigGuideSettings._instance,
						GameConfigHeroSettings._instance,
						GameConfigHonourCallBetSettings._instance,
						GameConfigHonourCallBossSettings._instance,
						GameConfigHonourCallBossIconSettings._instance,
						GameConfigHonourCallConfigSettings._instance,
						GameConfigHonourCallIconSettings._instance,
						GameConfigHonourCallPowerSettings._instance,
						GameConfigHonourCallRewardSettings._instance,
						GameConfigHonourCallWeightSettings._instance,
						GameConfigHonourFriutBetSettings._instance,
						GameConfigHonourFriutConfigSettings._instance,
						GameConfigHonourFriutLineSettings._instance,
						GameConfigHonourFriutPowerSettings._instance,
						GameConfigHonourFriutRewardSettings._instance,
						GameConfigHonourFriutSpecialSettings._instance,
						GameConfigItemBaseSettings._instance,
						GameConfigLuckyFriutBetSettings._instance,
						GameConfigLuckyFriutConfigSettings._instance,
						GameConfigLuckyFriutLineSettings._instance,
						GameConfigLuckyFriutPowerSettings._instance,
						GameConfigLuckyFriutSpecialSettings._instance,
						GameConfigLuckyFriutSuperConfigSettings._instance,
						GameConfigLuckyFriutSuperPowerSettings._instance,
						GameConfigLucyFriutRewardSettings._instance,
						GameConfigMonsterSettings._instance,
						GameConfigMonsterHeadSettings._instance,
						GameConfigPetSettings._instance,
						GameConfigPetDropSettings._instance,
						GameConfigPetDropWeightSettings._instance,
						GameConfigPlayerExpSettings._instance,
						GameConfigPlayerFrameSettings._instance,
						GameConfigPlayerHeadSettings._instance,
						GameConfigPlayerRenameSettings._instance,
						GameConfigRankChickRedpackSettings._instance,
						GameConfigRankGoodluckDaySettings._instance,
						GameConfigRankGoodluckMonthSettings._instance,
						GameConfigRankGoodluckWeekSettings._instance,
						GameConfigRankPlayDaySettings._instance,
						GameConfigRankPlayHappySettings._instance,
						GameConfigRankPlayMonthSettings._instance,
						GameConfigRankPlayTimesSettings._instance,
						GameConfigRankPlayTimingSettings._instance,
						GameConfigRankPlayWeekSettings._instance,
						GameConfigRankPlayWeekHonourSettings._instance,
						GameConfigRankPlayWeekLuckySettings._instance,
						GameConfigRankRedpackWeekSettings._instance,
						GameConfigRefDurableSettings._instance,
						GameConfigRefDurableDateSettings._instance,
						GameConfigRuleDesSettings._instance,
						GameConfigShareSettings._instance,
						GameConfigShareChenjiuSettings._instance,
						GameConfigShareContentSettings._instance,
						GameConfigShareNewgiftSettings._instance,
						GameConfigShareRobotSettings._instance,
						GameConfigShopCostParSettings._instance,
						GameConfigShopMonthcardSettings._instance,
						GameConfigShopRechargeSettings._instance,
						GameConfigShopStoreSettings._instance,
						GameConfigShopWheelSettings._instance,
						GameConfigShopWheelCostSettings._instance,
						GameConfigShuangfanHeadSettings._instance,
						GameConfigSkillBaseSettings._instance,
						GameConfigSkillEffectSettings._instance,
						GameConfigSoundSettings._instance,
						GameConfigStageCommonSettings._instance,
						GameConfigStageFightSettings._instance,
						GameConfigStageLimitSettings._instance,
						GameConfigStageMonsterSettings._instance,
						GameConfigStageRedSettings._instance,
						GameConfigTaskChengjiuSettings._instance,
						GameConfigTaskDaySettings._instance,
						GameConfigTaskDayRewardSettings._instance,
						GameConfigTaskGoodluckDaySettings._instance,
						GameConfigTaskGoodluckMonthSettings._instance,
						GameConfigTaskHonourDaySettings._instance,
						GameConfigTaskHonourMonthSettings._instance,
						GameConfigTaskNewSettings._instance,
						GameConfigTaskNewhappySettings._instance,
						GameConfigTaskNewrewardSettings._instance,
						GameConfigTaskRechargeSettings._instance,
						GameConfigTaskRedpacketSettings._instance,
						GameConfigTaskRedpacketDaySettings._instance,
						GameConfigTaskRedpacketDayLuckySettings._instance,
						GameConfigTaskRedpacketLuckySettings._instance,
						GameConfigTaskRedsuangfangDaySettings._instance,
						GameConfigTaskRedsuangfangMonthSettings._instance,
						GameConfigVipLvlSettings._instance,
						GameConfigWorldNoteSettings._instance,
						GameConfigXiaoChipSettings._instance,
						GameConfigXiaoControlSettings._instance,
						GameConfigXiaoJackpotSettings._instance,
						GameConfigXiaoWeightSettings._instance,
					};
				}
				return _settingsList;
			}
		}

		/// <summary>
		/// Only tables whose Count is above zero are reloaded, and each reload goes through the
		/// lenient path that updates rows in place. For example, if only ItemBaseSettings and
		/// GameConfigCallBetSettings have been read once, exactly those two reload, and each
		/// ReloadCount goes from 1 to 2. A table that loaded but had zero rows is skipped as well.
		/// There is no try block, so if one table's ReloadAll throws, the tables after it in the
		/// list are not reloaded.
		/// </summary>
		public static void AllSettingsReload()
		{
			// SettingsList is read again on each pass, but after the first access it returns the
			// cached array, so the length stays fixed during the loop.
			for (int i = 0; i < SettingsList.Length; i++)
			{
				var singleSettings = SettingsList[i];
				// Count reads the instance's dictionary without calling GetInstance, so this check
				// never triggers a load.
				if (singleSettings.Count > 0)
				{
					// 表未加载则无视
					singleSettings.ReloadAll();
				}
			}
		}
	}
}
