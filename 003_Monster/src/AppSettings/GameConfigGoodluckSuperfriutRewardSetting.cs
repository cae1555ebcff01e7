/*
 * Holds one parsed row: an int ID read from column 0 and the item_reward string from column 1.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutRewardSetting : TableRowFieldParser
    {
        /// <summary>
        /// Filled through Reload, the same method used when the row is refreshed.
        /// </summary>
        internal GameConfigGoodluckSuperfriutRewardSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public string item_reward { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.item_reward = row.Get_string(row.Values[1], string.Empty);
        }

        /// <summary>
        /// Reads column 0 the same way Reload assigns ID, so keys and IDs always match.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
