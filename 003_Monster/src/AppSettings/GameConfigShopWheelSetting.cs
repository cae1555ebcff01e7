/*
 * Holds one shop_wheel row: integers ID, type and par followed by three strings, all taken by
 * column position.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopWheelSetting : TableRowFieldParser
    {
        internal GameConfigShopWheelSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public Int32 type { get; private set; }

        public Int32 par { get; private set; }

        public String des { get; private set; }

        public String reward { get; private set; }

        public String reward2 { get; private set; }

        /// <summary>
        /// Indexes 0 to 5 must follow the table's column order; since the owning table refreshes
        /// existing objects through this method, each reload rewrites all six properties.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.type = row.Get_int(row.Values[1], string.Empty); 
			this.par = row.Get_int(row.Values[2], string.Empty); 
			this.des = row.Get_string(row.Values[3], string.Empty); 
			this.reward = row.Get_string(row.Values[4], string.Empty); 
			this.reward2 = row.Get_string(row.Values[5], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Must match how Reload reads ID.
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
