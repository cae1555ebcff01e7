/*
 * Turns one table row into four ints read by fixed column: ID, gold_bet, total_gold and vip_lvl.
 * ParsePrimaryKey reads column 0 just as ID does.
 */
namespace AppSettings
{
    public class GameConfigHonourFriutBetSetting : TableML.TableRowFieldParser
    {
        internal GameConfigHonourFriutBetSetting(TableML.TableFileRow row)
        {
            Reload(row);
        }

        public int ID { get; private set; }

        public int gold_bet { get; private set; }

        public int total_gold { get; private set; }

        public int vip_lvl { get; private set; }

        /// <summary>
        /// Shared by the constructor and reloads, so reloading refills this same object.
        /// </summary>
        internal void Reload(TableML.TableFileRow row)
        {
            ID = Get_int(row.Values[0]);
            gold_bet = Get_int(row.Values[1]);
            total_gold = Get_int(row.Values[2]);
            vip_lvl = Get_int(row.Values[3]);
        }
        public static int ParsePrimaryKey(TableML.TableFileRow row)
        {
            var ID = Get_int(row.Values[0]);
            return ID;
        }
    }
}
