/*
 * Holds one row of the guide table as typed properties read from ten columns by position. The
 * constructor delegates to Reload, so a new item and a refilled one go through the same steps.
 * ParsePrimaryKey reads column 0 alone for the collection's lookup.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigGuideSetting : TableRowFieldParser
    {
        internal GameConfigGuideSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }
        public string name
        {
            get;
            private set;
        }
        public string path
        {
            get;
            private set;
        }
        public string anim
        {
            get;
            private set;
        }
        public float delay
        {
            get;
            private set;
        }
        public int repeatNum
        {
            get;
            private set;
        }
        public int skipPosX
        {
            get;
            private set;
        }
        public int skipPosY
        {
            get;
            private set;
        }
        /// <summary>
        /// Stored as an int as read from column 8; nothing here turns it into a bool.
        /// </summary>
        public int isModal
        {
            get;
            private set;
        }
        public string tip
        {
            get;
            private set;
        }

        /// <summary>
        /// Column positions are fixed at 0 to 9, so the guide table's column order must match this
        /// sequence. A new column inserted in the file shifts every later read.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], String.Empty);
            this.name = row.Get_string(row.Values[1], String.Empty);
            this.path = row.Get_string(row.Values[2], String.Empty);
            this.anim = row.Get_string(row.Values[3], String.Empty);
            // Read as float, unlike the int columns around it.
            this.delay = row.Get_float(row.Values[4], String.Empty);
            this.repeatNum = row.Get_int(row.Values[5], String.Empty);
            this.skipPosX = row.Get_int(row.Values[6], String.Empty);
            this.skipPosY = row.Get_int(row.Values[7], String.Empty);
            this.isModal = row.Get_int(row.Values[8], String.Empty);
            this.tip = row.Get_string(row.Values[9], String.Empty);
            
        }
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
