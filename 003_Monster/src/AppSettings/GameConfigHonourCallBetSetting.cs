/*
 * Holds one row of the honour_call_bet table, read from columns 0 to 3 in declaration order: the
 * key, gold_bet and vip_lvl as ints and gold_jackpot as a string.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigHonourCallBetSetting : TableRowFieldParser
    {
        internal GameConfigHonourCallBetSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }
        public int gold_bet
        {
            get;
            private set;
        }
        public string gold_jackpot
        {
            get;
            private set;
        }
        public int vip_lvl
        {
            get;
            private set;
        }

        internal void Reload(TableFileRow row)
        {
            this.ID = row.Get_int(row.Values[0], String.Empty);
            this.gold_bet = row.Get_int(row.Values[1], String.Empty);
            // gold_jackpot stays a string while the neighbouring columns are ints; nothing here
            // parses it.
            this.gold_jackpot = row.Get_string(row.Values[2], String.Empty);
            this.vip_lvl = row.Get_int(row.Values[3], String.Empty);
            
        }
        /// <summary>
        /// Reads just column 0 so the collection can check for the key before constructing.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
