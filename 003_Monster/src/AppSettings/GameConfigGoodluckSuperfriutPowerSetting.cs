/*
 * Holds one parsed row of a config table by column position. Column 0 is ID and column 1 is name.
 * Columns 2 to 5 are the int values power2 to power5, columns 6 and 7 are the strings rate1 and
 * rate2, and column 8 is icon.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutPowerSetting : TableRowFieldParser
    {
        /// <summary>
        /// Delegates to Reload so that first fill and later refresh set every property the same
        /// way.
        /// </summary>
        internal GameConfigGoodluckSuperfriutPowerSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public string name { get; private set; }

        public int power2 { get; private set; }

        public int power3 { get; private set; }

        public int power4 { get; private set; }

        public int power5 { get; private set; }

        public string rate1 { get; private set; }

        public string rate2 { get; private set; }

        public string icon { get; private set; }

        /// <summary>
        /// Each property depends on its fixed column index, so inserting a column in the data
        /// shifts every value after it into the wrong property.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.name = row.Get_string(row.Values[1], string.Empty);
            this.power2 = row.Get_int(row.Values[2], string.Empty);
            this.power3 = row.Get_int(row.Values[3], string.Empty);
            this.power4 = row.Get_int(row.Values[4], string.Empty);
            this.power5 = row.Get_int(row.Values[5], string.Empty);
            this.rate1 = row.Get_string(row.Values[6], string.Empty);
            this.rate2 = row.Get_string(row.Values[7], string.Empty);
            this.icon = row.Get_string(row.Values[8], string.Empty);
        }

        /// <summary>
        /// Reads column 0 just as Reload fills ID, so the table's lookup key and the row's ID
        /// match.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
