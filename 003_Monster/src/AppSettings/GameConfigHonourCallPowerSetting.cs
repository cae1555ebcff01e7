/*
 * Turns one table row into an int ID from column 0 and a power parsed as a float from column 1.
 * The constructor reuses Reload, and ParsePrimaryKey reads the same column as ID.
 */
namespace AppSettings
{
    public class GameConfigHonourCallPowerSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallPowerSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public float power { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            power = Get_float(row.Values[1]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
