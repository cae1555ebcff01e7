/*
 * Holds one shop_recharge row as eighteen typed properties filled by column position, with ID in
 * column 0 doubling as the table key.
 */
using System;
using KEngine.Modules;
using TableML;
namespace AppSettings {
    public class GameConfigShopRechargeSetting : TableRowFieldParser
    {
        internal GameConfigShopRechargeSetting(TableFileRow row)
        {
            Reload(row);
        }

        public Int32 ID { get; private set; }

        public String name { get; private set; }

        public Int32 type { get; private set; }

        public Int32 pay_type { get; private set; }

        public Int32 money { get; private set; }

        public Int32 money2 { get; private set; }

        public Int32 cost_coin { get; private set; }

        public Int32 cost_diamond { get; private set; }

        public String reward { get; private set; }

        public String reward2 { get; private set; }

        public String des { get; private set; }

        public Int32 vipexp { get; private set; }

        public String img { get; private set; }

        public Int32 channel { get; private set; }

        public Int32 mark { get; private set; }

        public Int32 need_vip { get; private set; }

        public Int32 day_buying_time { get; private set; }

        public Int32 total_time { get; private set; }

        /// <summary>
        /// Every property is set by fixed index 0 to 17, strings at 1, 8, 9, 10 and 12 and integers
        /// elsewhere, so adding or moving a column in the table means shifting each later index
        /// here. Because the owning table calls this again on a duplicate ID, each reload
        /// overwrites all eighteen properties of the existing object.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
			this.ID = row.Get_int(row.Values[0], string.Empty); 
			this.name = row.Get_string(row.Values[1], string.Empty); 
			this.type = row.Get_int(row.Values[2], string.Empty); 
			this.pay_type = row.Get_int(row.Values[3], string.Empty); 
			this.money = row.Get_int(row.Values[4], string.Empty); 
			this.money2 = row.Get_int(row.Values[5], string.Empty); 
			this.cost_coin = row.Get_int(row.Values[6], string.Empty); 
			this.cost_diamond = row.Get_int(row.Values[7], string.Empty); 
			this.reward = row.Get_string(row.Values[8], string.Empty); 
			this.reward2 = row.Get_string(row.Values[9], string.Empty); 
			this.des = row.Get_string(row.Values[10], string.Empty); 
			this.vipexp = row.Get_int(row.Values[11], string.Empty); 
			this.img = row.Get_string(row.Values[12], string.Empty); 
			this.channel = row.Get_int(row.Values[13], string.Empty); 
			this.mark = row.Get_int(row.Values[14], string.Empty); 
			this.need_vip = row.Get_int(row.Values[15], string.Empty); 
			this.day_buying_time = row.Get_int(row.Values[16], string.Empty); 
			this.total_time = row.Get_int(row.Values[17], string.Empty); 
        }

        public static int ParsePrimaryKey(TableFileRow row)
        {
            // Reads column 0 the same way Reload sets ID, letting the table find an existing entry
            // before deciding whether to build a new object.
            return row.Get_int(row.Values[0], string.Empty);
        }
    }
}
