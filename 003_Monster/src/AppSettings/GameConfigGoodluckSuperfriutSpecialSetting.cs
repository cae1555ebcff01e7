/*
 * Wraps one row of the special table: column 0 is the integer key and column 1 is kept as the
 * string rate, filled by Reload both at construction and on later reloads.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckSuperfriutSpecialSetting : TableRowFieldParser
    {
        internal GameConfigGoodluckSuperfriutSpecialSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }
        public string rate
        {
            get;
            private set;
        }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], String.Empty);
            this.rate = row.Get_string(row.Values[1], String.Empty);
            
        }
        /// <summary>
        /// Reads the key alone so the collection can look up an existing item before building one.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
