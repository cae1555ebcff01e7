/*
 * Holds one shuangfan_head row: an integer ID, name and icon strings, an integer monster_id and a
 * des string, read by column position.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShuangfanHeadSetting : TableRowFieldParser
    {
        internal GameConfigShuangfanHeadSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public String name { get; private set; }

        public String icon { get; private set; }

        public Int32 monster_id { get; private set; }

        public String des { get; private set; }

        /// <summary>
        /// Columns 0 to 4 in order; repeated IDs call this on the existing object, so its fields
        /// change under anyone holding it.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.name = row.Get_string(row.Values[1], string.Empty); 
			this.icon = row.Get_string(row.Values[2], string.Empty); 
			this.monster_id = row.Get_int(row.Values[3], string.Empty); 
			this.des = row.Get_string(row.Values[4], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
