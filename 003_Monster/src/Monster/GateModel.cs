using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	/// <summary>
	/// 关卡数据
	/// </summary>
	public class GateModel : Model<GateModel>
	{
		public GateModel()
		{
		}
		/// <summary>
		/// 获取关卡怪物队列
		/// </summary>
		/// <returns>The stage monster.</returns>
		/// <param name="stage_level">Stage level.</param>
		/// <param name="type">关卡类型 nomalBattle 普通战斗</param>
		private List<int> getStageMonster(int stage_level, E_Gate type = E_Gate.nomalBattle)
		{
			// The settings row is looked up by the gate type, not by stage_level, which is unused.
			AppSettings.GameConfigStageMonsterSetting monsterConf = AppSettings.GameConfigStageMonsterSettings.Get((int)type);
			List<int> outMonsters = getOutMonsterQueue(monsterConf);
			return outMonsters;
		}
		/// <summary>
		/// 初始化，每波野怪生成情况队列
		/// </summary>
		/// <returns>The out monster queue.</returns>
		/// <param name="monsterSetting">Monster setting.</param>
		private List<int> getOutMonsterQueue(AppSettings.GameConfigStageMonsterSetting monsterSetting)
		{
			// The setting is ignored and the queue is always the same two ids.
			return new List<int>{11001,11002};
		}
	}
}
