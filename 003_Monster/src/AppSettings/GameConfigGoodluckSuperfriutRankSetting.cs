/*
 * Holds one parsed row: an int ID from column 0 and the item_reward string from column 1.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutRankSetting : TableRowFieldParser
    {
        /// <summary>
        /// Construction and later refresh both go through Reload.
        /// </summary>
        internal GameConfigGoodluckSuperfriutRankSetting(TableFileRow row)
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
        /// Same column-0 read as Reload's ID, so lookup key and ID agree.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
