/*
 * Holds one parsed row of a config table, read by position. The columns are ID, an int gold_bet,
 * three float rates, and an int vip_lvl in column 5.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutBetSetting : TableRowFieldParser
    {
        /// <summary>
        /// Filling goes through Reload, so building a row and refreshing an existing one share one
        /// code path.
        /// </summary>
        internal GameConfigGoodluckSuperfriutBetSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public int gold_bet { get; private set; }

        public float rate1 { get; private set; }

        public float rate2 { get; private set; }

        public float rate3 { get; private set; }

        public int vip_lvl { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.gold_bet = row.Get_int(row.Values[1], string.Empty);
            this.rate1 = row.Get_float(row.Values[2], string.Empty);
            this.rate2 = row.Get_float(row.Values[3], string.Empty);
            this.rate3 = row.Get_float(row.Values[4], string.Empty);
            this.vip_lvl = row.Get_int(row.Values[5], string.Empty);
        }

        /// <summary>
        /// Returns the same column-0 value that Reload stores in ID, so the owning table can look a
        /// row up before building it.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
