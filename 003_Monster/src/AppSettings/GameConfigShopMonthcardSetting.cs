/*
 * Wraps one shop_monthcard row: an integer ID and two strings, all read by column position through
 * Reload, which the owning table also calls to refresh this same object.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopMonthcardSetting : TableRowFieldParser
    {
        internal GameConfigShopMonthcardSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public String des { get; private set; }

        public String reward { get; private set; }

        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.des = row.Get_string(row.Values[1], string.Empty); 
			this.reward = row.Get_string(row.Values[2], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Must read column 0 as Reload does, or dictionary keys drift away from ID.
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
