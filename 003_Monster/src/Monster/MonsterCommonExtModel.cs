/*
 * Filters the stored MonsterCommonVo records by parent monster id, and MonsterCommonKillData
 * bundles one such record with a weapon level and a type string.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    /// <summary>
    /// 小怪的额外处理
    /// </summary>
    public class MonsterCommonExtModel : Model<MonsterCommonExtModel>
    {
        public MonsterCommonExtModel() : base()
        {

        }

        /// <summary>
        /// Matches parent_monster_id by string equality and returns a new list on each call, empty
        /// when nothing matches.
        /// </summary>
        public List<MonsterCommonVo> getChildMonsterList(string parent_moid)
        {
            List<MonsterCommonVo> list = new List<MonsterCommonVo>();
            foreach (var temp in BaseVos)
            {
                var item = temp.Value as MonsterCommonVo;
                if (item.parent_monster_id == parent_moid)
                {
                    list.Add(item);
                }
            }
            return list;
        }
    }

    public class MonsterCommonKillData
    {
        public MonsterCommonVo monsterCommonVo;
        public string only_id = "";
        public int weapon_level = 1;
        public string common_type = "";
        public MonsterCommonKillData(MonsterCommonVo _monsterCommonVo, int _weapon_level, string _common_type)
        {
            // only_id is copied from the record, so the record passed in must not be null.
            only_id = _monsterCommonVo.only_id;
            monsterCommonVo = _monsterCommonVo;
            weapon_level = _weapon_level;
            common_type = _common_type;
        }
    }
}
