/*
 * Wraps one shop_cost_par row as three integers read by column position; construction and every
 * later reload both go through Reload, so one object is reused across reloads.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopCostParSetting : TableRowFieldParser
    {
        internal GameConfigShopCostParSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public Int32 chance { get; private set; }

        public Int32 times { get; private set; }

        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.chance = row.Get_int(row.Values[1], string.Empty); 
			this.times = row.Get_int(row.Values[2], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Reads column 0 exactly as Reload fills ID, so the lookup key and the stored key
            // always match.
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
