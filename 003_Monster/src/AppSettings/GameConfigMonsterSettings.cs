/*
 * Holds the GameConfig/monster.k table as a shared dictionary of monster rows keyed by the integer
 * in each row's first column. GetInstance performs the first load on demand and fails on a
 * repeated key; every static accessor reaches the data through it. ReloadAll re-reads the file,
 * and ReloadAllWithString parses supplied text instead; both refresh rows already present and add
 * new ones. After each load ReloadCount rises, the OnReload listeners run and the row count is
 * logged. Each row object maps 35 columns by position onto typed properties with private setters.
 */
namespace AppSettings
{
    using System;
    using System.Collections.Generic;
    using KEngine;
    using KEngine.Modules;
    using KSFramework;
    using TableML;

    public class GameConfigMonsterSettings : IReloadableSettings
    {
        public static readonly string[] TabFilePaths = new[] { @"GameConfig/monster.k" };

        public static Action OnReload;
        
        /// <summary>
        /// Created once with the class. Because the constructor is private, this is the only
        /// instance, and all static members share its dictionary.
        /// </summary>
        internal static GameConfigMonsterSettings _instance = new GameConfigMonsterSettings();

        private GameConfigMonsterSettings() { }

        /// <summary>
        /// Counts completed loads of any kind; GetInstance reads 0 as never loaded.
        /// </summary>
        public static int ReloadCount { get; private set; }

        public static GameConfigMonsterSettings GetInstance()
        {
            // A load started by ReloadAll or ReloadAllWithString also counts, so once either has
            // run, no duplicate-key check happens here.
            if (ReloadCount == 0)
            {
                _instance._ReloadAll(true);
            }
            return _instance;
        }

        /// <summary>
        /// Only the loader adds to it and nothing removes from it, so Count after a reload is the
        /// number of distinct keys ever loaded.
        /// </summary>
        private Dictionary<int, GameConfigMonsterSetting> _dict
            = new Dictionary<int, GameConfigMonsterSetting>();

        public int Count
        {
            get { return _dict.Count; }
        }

        /// <summary>
        /// Re-reads from SettingModule; a repeated key updates the existing row instead of
        /// throwing.
        /// </summary>
        public void ReloadAll()
        {
            _ReloadAll(false);
        }

        /// <summary>
        /// The context text is parsed as table content in place of the file, passed on as
        /// customContent.
        /// </summary>
        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

        private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
        {
            for (int i = 0; i < TabFilePaths.Length; ++i)
            {
                var tabFilePath = TabFilePaths[i];
                // The using block disposes each table after its rows are read, whichever source
                // produced it.
                using (var tabFile = null == customContent ? SettingModule.Get(tabFilePath) : TableFile.LoadFromString(customContent))
                {
                    foreach (TableFileRow row in tabFile)
                    {
                        int primaryKey = GameConfigMonsterSetting.ParsePrimaryKey(row);
                        GameConfigMonsterSetting setting;
                        // The lookup decides between building a new row object and refreshing the
                        // one already stored under the same key.
                        if (!_dict.TryGetValue(primaryKey, out setting))
                        {
                            setting = new GameConfigMonsterSetting(row);
                            _dict[setting.ID] = setting;
                        }
                        else
                        {
                            if (throwWhenDuplicatePrimaryKey)
                            {
                                // Example message for key 7 repeated in the file: DuplicateKey,
                                // Class: GameConfigMonsterSettings, File: GameConfig/monster.k,
                                // Key: 7. Rows read before it remain in the dictionary.
                                throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, tabFilePath, primaryKey));
                            }
                            else
                            {
                                setting.Reload(row);
                            }
                        }
                    }
                }
            }
            // The count rises before the listeners run, so a listener that reads the table finds it loaded.
            ReloadCount++;
            // Listeners run after every load, including the first one triggered inside
            // GetInstance, so a listener added later misses loads that already happened.
            if (OnReload != null) OnReload();
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
        }

        /// <summary>
        /// Yields elements typed as object through the non-generic interface, so callers cast each
        /// one to GameConfigMonsterSetting.
        /// </summary>
        public static System.Collections.IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
            {
                yield return row;
            }
        }

        /// <summary>
        /// Returns the dictionary's own enumerator over its values. Adding a key while it is in use
        /// makes the next MoveNext throw.
        /// </summary>
        public static System.Collections.IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

        /// <summary>
        /// A missing key gives null. A key that is present yields the same object every time, even
        /// across reloads.
        /// </summary>
        public static GameConfigMonsterSetting Get(int primaryKey)
        {
            GameConfigMonsterSetting setting;
            if (GetInstance()._dict.TryGetValue(primaryKey, out setting))
            {
                return setting;
            }
            return null;
        }
    }

    /// <summary>
    /// One monster row. The 35 properties have private setters and change only in Reload, so they
    /// are read-only to the rest of the program but not fixed over time.
    /// </summary>
    public class GameConfigMonsterSetting : TableRowFieldParser
    {
        /// <summary>
        /// Delegates to Reload, so building a row and refreshing one share a single column mapping.
        /// </summary>
        internal GameConfigMonsterSetting(TableFileRow row)
        {
            Reload(row);
        }
        // 文件: GameConfig/monster.txt
        // 配置ID<int><PrimaryKey> 
        public int ID { get; private set; }
        // 名字<string> 
        public string name { get; private set; }
        // 模型ID<string> 
        public string mode_id { get; private set; }
        // 模型比例<float> 
        public float mode_power { get; private set; }
        // 是否掉落金币<int> 
        public int is_gold_drop { get; private set; }
        // 归属<int> 
        public int kowning { get; private set; }
        // 类型<int> 
        public int type { get; private set; }
        // 子类型<int> 
        public int type2 { get; private set; }
        // 击杀金币<int> 
        public int gold { get; private set; }
        // npcatk<int> 
        public int npc_atk { get; private set; }
        // 速度等级<float>表格中70代表7米 
        public float speed { get; private set; }
        // 速度<float> 
        public float speed2 { get; private set; }
        // 攻击方式<int>0近战 1远程 2 范围 
        public int atk_type { get; private set; }
        // 攻击距离<float> 
        public float atk_distance { get; private set; }
        // 跑到destination的速度<float> 
        public float move_speed { get; private set; }
        // 技能<int> 
        public int skill { get; private set; }
        // 被击杀掉落金币<int> 
        public int dead_gold { get; private set; }
        // 血量修正<int> 
        public int hp_bet { get; private set; }
        // 攻击奖励系数<int> 
        public int drop_bet { get; private set; }
        // 被击杀音效<int> 
        public int dead_sound { get; private set; }
        // 技能触发时间<string> 
        public string skill_trig_hurt_time { get; private set; }
        // 死亡特效<string> 
        public string die_effect { get; private set; }
        // 攻击特效<string> 
        public string atk_effect { get; private set; }
        // 被击中特效<string> 
        public string attacked_effect { get; private set; }
        // 技能释放特效_自身<string> 
        public string skill_effect_self { get; private set; }
        // 特效高度<float> 
        public float effect_hight { get; private set; }
        // 指示灯绑定信息<string> 
        public string bind { get; private set; }
        // 指示灯高度<float> 
        public float high { get; private set; }
        // 掉落数量diamond<string> 
        public string drop_number66 { get; private set; }
        // 掉落数量watermelon<string> 
        public string drop_number1 { get; private set; }
        // 掉落数量carrot<string> 
        public string drop_number2 { get; private set; }
        // 掉落数量candy<string> 
        public string drop_number3 { get; private set; }
        // 掉落数量bread<string> 
        public string drop_number4 { get; private set; }
        // 掉落数量lollipop<string> 
        public string drop_number5 { get; private set; }
        // 掉落数量gemstone<string> 
        public string drop_number6 { get; private set; }

        /// <summary>
        /// 注意：赋值属性时，请不要配置此表后端自动生成的只读属性，否则生成代码时会被覆盖
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Columns are read by fixed position 0 to 34, so a row must carry at least 35 values
            // in the order the properties are assigned. Inserting a column shifts every later
            // field.
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.name = row.Get_string(row.Values[1], string.Empty);
            this.mode_id = row.Get_string(row.Values[2], string.Empty);
            // Each getter's type matches the property type; changing a column's type means
            // changing both the property and this call.
            this.mode_power = row.Get_float(row.Values[3], string.Empty);
            this.is_gold_drop = row.Get_int(row.Values[4], string.Empty);
            this.kowning = row.Get_int(row.Values[5], string.Empty);
            this.type = row.Get_int(row.Values[6], string.Empty);
            this.type2 = row.Get_int(row.Values[7], string.Empty);
            this.gold = row.Get_int(row.Values[8], string.Empty);
            this.npc_atk = row.Get_int(row.Values[9], string.Empty);
            this.speed = row.Get_float(row.Values[10], string.Empty);
            this.speed2 = row.Get_float(row.Values[11], string.Empty);
            this.atk_type = row.Get_int(row.Values[12], string.Empty);
            this.atk_distance = row.Get_float(row.Values[13], string.Empty);
            this.move_speed = row.Get_float(row.Values[14], string.Empty);
            this.skill = row.Get_int(row.Values[15], string.Empty);
            this.dead_gold = row.Get_int(row.Values[16], string.Empty);
            this.hp_bet = row.Get_int(row.Values[17], string.Empty);
            this.drop_bet = row.Get_int(row.Values[18], string.Empty);
            this.dead_sound = row.Get_int(row.Values[19], string.Empty);
            this.skill_trig_hurt_time = row.Get_string(row.Values[20], string.Empty);
            this.die_effect = row.Get_string(row.Values[21], string.Empty);
            this.atk_effect = row.Get_string(row.Values[22], string.Empty);
            this.attacked_effect = row.Get_string(row.Values[23], string.Empty);
            this.skill_effect_self = row.Get_string(row.Values[24], string.Empty);
            this.effect_hight = row.Get_float(row.Values[25], string.Empty);
            this.bind = row.Get_string(row.Values[26], string.Empty);
            this.high = row.Get_float(row.Values[27], string.Empty);
            // Property names do not follow the index: drop_number66 reads index 28, and
            // drop_number1 to drop_number6 read indexes 29 to 34.
            this.drop_number66 = row.Get_string(row.Values[28], string.Empty);
            this.drop_number1 = row.Get_string(row.Values[29], string.Empty);
            this.drop_number2 = row.Get_string(row.Values[30], string.Empty);
            this.drop_number3 = row.Get_string(row.Values[31], string.Empty);
            this.drop_number4 = row.Get_string(row.Values[32], string.Empty);
            this.drop_number5 = row.Get_string(row.Values[33], string.Empty);
            this.drop_number6 = row.Get_string(row.Values[34], string.Empty);
        }

        /// <summary>
        /// Reads index 0 just as Reload does for ID, so the dictionary key and the row's ID agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var key = row.Get_int(row.Values[0], string.Empty);
            return key;
        }
    }
}
