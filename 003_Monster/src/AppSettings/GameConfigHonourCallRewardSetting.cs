/*
 * Turns one table row into six values read by fixed column: an int ID, text reward and weight, an
 * int gold_cost, and text des1 and des2. ParsePrimaryKey reads column 0 just as ID does.
 */
namespace AppSettings
{
    public class GameConfigHonourCallRewardSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallRewardSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public string reward { get; private set; }

        public string weight { get; private set; }

        public int gold_cost { get; private set; }

        public string des1 { get; private set; }

        public string des2 { get; private set; }

        /// <summary>
        /// Shared by the constructor and the loader, so a reload refills this same object rather
        /// than making a new one.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            reward = Get_string(row.Values[1]);
            weight = Get_string(row.Values[2]);
            gold_cost = Get_int(row.Values[3]);
            des1 = Get_string(row.Values[4]);
            des2 = Get_string(row.Values[5]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
