/*
 * Turns one table row into an int ID from column 0 and a name and icon as text from columns 1 and
 * 2. The constructor reuses Reload so a reload refills the same object, and ParsePrimaryKey reads
 * the same column as ID.
 */
namespace AppSettings
{
    public class GameConfigHonourCallIconSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourCallIconSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public string name { get; private set; }

        public string icon { get; private set; }

        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            name = Get_string(row.Values[1]);
            icon = Get_string(row.Values[2]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
