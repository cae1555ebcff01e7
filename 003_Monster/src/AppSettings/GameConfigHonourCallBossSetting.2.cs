/*
 * Turns one table row into an int ID from column 0 and a weight kept as raw text from column 1.
 * The constructor reuses Reload. ParsePrimaryKey reads the same column as ID, so a key taken from
 * a raw row matches the built object's ID.
 */
namespace AppSettings
{
    public class GameConfigHonourCallBossSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallBossSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public string weight { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            weight = Get_string(row.Values[1]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
