/*
 * Wraps one shop_wheel_cost row: three integers and a description string, read by column position.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopWheelCostSetting : TableRowFieldParser
    {
        internal GameConfigShopWheelCostSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public Int32 cost_item { get; private set; }

        public Int32 item_num { get; private set; }

        public String des { get; private set; }

        /// <summary>
        /// Fills columns 0 to 3; the owning table calls this again on a repeated ID, so the same
        /// object keeps its identity across reloads.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.cost_item = row.Get_int(row.Values[1], string.Empty); 
			this.item_num = row.Get_int(row.Values[2], string.Empty); 
			this.des = row.Get_string(row.Values[3], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
