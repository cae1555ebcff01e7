/*
 * Holds one parsed row of a config table. The constructor passes the row to Reload, which sets ID
 * from column 0, the four float values from columns 1 to 4, and the two strings from columns 5 and
 * 6.
 */
namespace AppSettings
{
    using TableML;
    using UnityEngine;

    public class GameConfigGoodluckDtreeWeightSetting : TableRowFieldParser
    {
        /// <summary>
        /// Delegates to Reload, so a new object is filled by the same code that later refreshes it.
        /// </summary>
        internal GameConfigGoodluckDtreeWeightSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID { get; private set; }

        public float power2 { get; private set; }

        public float power3 { get; private set; }

        public float power4 { get; private set; }

        public float power5 { get; private set; }

        public string rate1 { get; private set; }

        public string rate2 { get; private set; }

        /// <summary>
        /// Reload is internal and every setter is private, so only code inside this assembly can
        /// change a row after it is built.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], string.Empty);
            this.power2 = row.Get_float(row.Values[1], string.Empty);
            this.power3 = row.Get_float(row.Values[2], string.Empty);
            this.power4 = row.Get_float(row.Values[3], string.Empty);
            this.power5 = row.Get_float(row.Values[4], string.Empty);
            this.rate1 = row.Get_string(row.Values[5], string.Empty);
            this.rate2 = row.Get_string(row.Values[6], string.Empty);
        }

        /// <summary>
        /// Reads column 0 the same way Reload sets ID, so a key taken before the object exists
        /// equals its later ID.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            int num = row.Get_int(row.Values[0], string.Empty);
            return num;
        }
    }
}
