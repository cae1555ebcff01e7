/*
 * Holds one row of the goodluck_superfriut time table: an integer key in column 0, and starttime
 * and endtime as strings from columns 1 and 2, with no date parsing here.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckSuperfriutTimeSetting : TableRowFieldParser
    {
        internal GameConfigGoodluckSuperfriutTimeSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }
        public string starttime
        {
            get;
            private set;
        }
        public string endtime
        {
            get;
            private set;
        }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], String.Empty);
            this.starttime = row.Get_string(row.Values[1], String.Empty);
            this.endtime = row.Get_string(row.Values[2], String.Empty);
            
        }
        /// <summary>
        /// Parses only the key column so the owning collection can check for an existing item
        /// before constructing one.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
