/*
 * Represents one shop_store row, twelve values read by position, with construction and later
 * refreshes both going through Reload so the table can update the object it already holds.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopStoreSetting : TableRowFieldParser
    {
        internal GameConfigShopStoreSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public String name { get; private set; }

        public Int32 item_id { get; private set; }

        public Int32 num { get; private set; }

        public Int32 flag { get; private set; }

        public Int32 item_num { get; private set; }

        public Int32 day_stock { get; private set; }

        public Int32 day_buying_time { get; private set; }

        public Int32 life_buying_time { get; private set; }

        public Int32 vip_lvl { get; private set; }

        public String icon { get; private set; }

        public String des { get; private set; }

        /// <summary>
        /// Indexes 0 to 11 in order; name, icon and des at 1, 10 and 11 are strings, the other nine
        /// integers. A column inserted in the table shifts every later index, which must then be
        /// changed here to match.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.name = row.Get_string(row.Values[1], string.Empty); 
			this.item_id = row.Get_int(row.Values[2], string.Empty); 
			this.num = row.Get_int(row.Values[3], string.Empty); 
			this.flag = row.Get_int(row.Values[4], string.Empty); 
			this.item_num = row.Get_int(row.Values[5], string.Empty); 
			this.day_stock = row.Get_int(row.Values[6], string.Empty); 
			this.day_buying_time = row.Get_int(row.Values[7], string.Empty); 
			this.life_buying_time = row.Get_int(row.Values[8], string.Empty); 
			this.vip_lvl = row.Get_int(row.Values[9], string.Empty); 
			this.icon = row.Get_string(row.Values[10], string.Empty); 
			this.des = row.Get_string(row.Values[11], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Kept identical to the ID read in Reload; if the two differ, the lookup key and the
            // storage key split apart.
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
