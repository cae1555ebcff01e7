/*
 * Wraps one row of the honour_call_boss table, which carries only the integer key from column 0;
 * Reload and ParsePrimaryKey read that same cell.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigHonourCallBossSetting : TableRowFieldParser
    {
        internal GameConfigHonourCallBossSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }

        /// <summary>
        /// Only ID is refilled, and a known key matches by that same value, so reloading an
        /// existing row changes nothing visible.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], String.Empty);
            
        }
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
