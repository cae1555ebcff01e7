/*
 * Holds one parsed row with an int ID from column 0 and two strings, reward and rate2, from
 * columns 1 and 2.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutEveryoneSetting : TableRowFieldParser
    {
        /// <summary>
        /// Filling is done by Reload, which also refreshes the row in place on later loads.
        /// </summary>
        internal GameConfigGoodluckSuperfriutEveryoneSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public string reward { get; private set; }

        public string rate2 { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.reward = row.Get_string(row.Values[1], string.Empty);
            this.rate2 = row.Get_string(row.Values[2], string.Empty);
        }

        /// <summary>
        /// Reads column 0 as Reload does for ID, so lookups and stored IDs agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
