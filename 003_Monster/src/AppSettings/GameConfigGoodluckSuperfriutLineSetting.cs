/*
 * Holds one parsed row: an int ID from column 0 and the line_rule string from column 1.
 */
namespace AppSettings
{
    using TableML;

    public class GameConfigGoodluckSuperfriutLineSetting : TableRowFieldParser
    {
        /// <summary>
        /// Construction runs Reload, the same method used to refresh this row later.
        /// </summary>
        internal GameConfigGoodluckSuperfriutLineSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public string line_rule { get; private set; }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.line_rule = row.Get_string(row.Values[1], string.Empty);
        }

        /// <summary>
        /// Matches Reload's reading of column 0, so the table's key equals the row's ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
