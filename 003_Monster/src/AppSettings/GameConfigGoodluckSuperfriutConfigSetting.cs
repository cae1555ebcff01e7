/*
 * Holds one parsed row of a config table, read strictly by position. Columns 1 to 4 are floats
 * (rate1 to rate3, then par_x). Columns 5 to 9 are ints in the order par_a, par_z, par_y,
 * start_value, end_value.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutConfigSetting : TableRowFieldParser
    {
        /// <summary>
        /// Uses Reload for the initial fill, so construction and in-place refresh set the same
        /// properties.
        /// </summary>
        internal GameConfigGoodluckSuperfriutConfigSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public float rate1 { get; private set; }

        public float rate2 { get; private set; }

        public float rate3 { get; private set; }

        public float par_x { get; private set; }

        public int par_a { get; private set; }

        public int par_z { get; private set; }

        public int par_y { get; private set; }

        public int start_value { get; private set; }

        public int end_value { get; private set; }

        /// <summary>
        /// par_z is read from column 6 before par_y from column 7, so swapping those columns in the
        /// data swaps these two properties silently. par_x is the only par_ value parsed as float.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.rate1 = row.Get_float(row.Values[1], string.Empty);
            this.rate2 = row.Get_float(row.Values[2], string.Empty);
            this.rate3 = row.Get_float(row.Values[3], string.Empty);
            this.par_x = row.Get_float(row.Values[4], string.Empty);
            this.par_a = row.Get_int(row.Values[5], string.Empty);
            this.par_z = row.Get_int(row.Values[6], string.Empty);
            this.par_y = row.Get_int(row.Values[7], string.Empty);
            this.start_value = row.Get_int(row.Values[8], string.Empty);
            this.end_value = row.Get_int(row.Values[9], string.Empty);
        }

        /// <summary>
        /// Matches Reload's ID assignment, so the key found by the owning table equals the ID of
        /// the row it builds.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
