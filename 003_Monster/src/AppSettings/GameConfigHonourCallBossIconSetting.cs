/*
 * Turns one table row into an object holding an int ID, text name and icon, an int power and text
 * des, each read from a fixed column.
 */
namespace AppSettings
{
    public class GameConfigHonourCallBossIconSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallBossIconSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public string name { get; private set; }

        public string icon { get; private set; }

        public int power { get; private set; }

        public string des { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            name = Get_string(row.Values[1]);
            icon = Get_string(row.Values[2]);
            power = Get_int(row.Values[3]);
            des = Get_string(row.Values[4]);
        }
        /// <summary>
        /// Reads column 0 just as Reload does for ID, so a key taken from a raw row matches the ID
        /// of the object later built from it.
        /// </summary>
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
