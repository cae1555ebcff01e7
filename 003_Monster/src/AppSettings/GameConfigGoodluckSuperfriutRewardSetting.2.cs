/*
 * Holds one row of the goodluck_superfriut reward table as typed properties, filled by reading the
 * row's columns by position. The constructor and Reload share one filling path. ParsePrimaryKey
 * reads only column 0, so a caller can find the key before any object is built.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGoodluckSuperfriutRewardSetting : TableRowFieldParser
    {
        internal GameConfigGoodluckSuperfriutRewardSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }
        public string reward
        {
            get;
            private set;
        }
        public string weight
        {
            get;
            private set;
        }
        public int gold_cost
        {
            get;
            private set;
        }
        public string des1
        {
            get;
            private set;
        }
        public string des2
        {
            get;
            private set;
        }

        /// <summary>
        /// Columns 0 to 5 are read in declaration order, so the table's column order must match it.
        /// reward and weight stay strings; nothing here parses them.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], String.Empty);
            this.reward = row.Get_string(row.Values[1], String.Empty);
            this.weight = row.Get_string(row.Values[2], String.Empty);
            this.gold_cost = row.Get_int(row.Values[3], String.Empty);
            this.des1 = row.Get_string(row.Values[4], String.Empty);
            this.des2 = row.Get_string(row.Values[5], String.Empty);
            
        }
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
