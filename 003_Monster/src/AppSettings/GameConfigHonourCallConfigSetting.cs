/*
 * Turns one table row into ten values read by fixed column, an int ID first. The constructor
 * reuses Reload, so a reload refills the same object. ParsePrimaryKey reads column 0 just as ID
 * does.
 */
namespace AppSettings
{
    public class GameConfigHonourCallConfigSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallConfigSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public int pot { get; private set; }

        public int pot_start { get; private set; }

        public string rate1 { get; private set; }

        public string rate2 { get; private set; }

        public string par_x { get; private set; }

        public int par_a { get; private set; }

        public int par_b { get; private set; }

        public int par_c { get; private set; }

        public int par_d { get; private set; }

        /// <summary>
        /// Column order is fixed: 0 ID, 1 pot, 2 pot_start, 3 and 4 rate1 and rate2 and 5 par_x as
        /// text, 6 to 9 par_a to par_d as ints; a change to the table's column layout needs these
        /// indexes changed.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            pot = Get_int(row.Values[1]);
            pot_start = Get_int(row.Values[2]);
            rate1 = Get_string(row.Values[3]);
            rate2 = Get_string(row.Values[4]);
            par_x = Get_string(row.Values[5]);
            par_a = Get_int(row.Values[6]);
            par_b = Get_int(row.Values[7]);
            par_c = Get_int(row.Values[8]);
            par_d = Get_int(row.Values[9]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
