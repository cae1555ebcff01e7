/*
 * Turns one table row into an int ID from column 0 and four weights, weight1 to weight4, kept as
 * raw text from columns 1 to 4. The constructor reuses Reload, and ParsePrimaryKey reads the same
 * column as ID.
 */
namespace AppSettings
{
    public class GameConfigHonourCallWeightSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallWeightSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public string weight1 { get; private set; }

        public string weight2 { get; private set; }

        public string weight3 { get; private set; }

        public string weight4 { get; private set; }

        /// <summary>
        /// Called again on reload, so the same object is refilled in place.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            weight1 = Get_string(row.Values[1]);
            weight2 = Get_string(row.Values[2]);
            weight3 = Get_string(row.Values[3]);
            weight4 = Get_string(row.Values[4]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
