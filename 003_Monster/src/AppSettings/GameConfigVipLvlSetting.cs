/*
 * Holds one parsed row of the VIP level table. Reload copies seven columns by position into typed
 * properties, and ParsePrimaryKey reads column 0 exactly as ID does, so a collection keyed by it
 * stays consistent with ID.
 */
namespace AppSettings
{
	public class GameConfigVipLvlSetting : TableML.TableRowFieldParser
	{
		internal GameConfigVipLvlSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}
		
		public int ID { get; private set; }
		public int next_lv { get; private set; }
		public int need_gold { get; private set; }
		public string vip_lvl { get; private set; }
		public float drop_add { get; private set; }
		public int weapon_power { get; private set; }
		public string des { get; private set; }
	
		internal void Reload(TableML.TableFileRow row)
		{
			// Column order in the table must match these indices, because both construction and
			// later reloads go through here.
			ID = row.Get_int(row.Values[0]);
			next_lv = row.Get_int(row.Values[1]);
			need_gold = row.Get_int(row.Values[2]);
			vip_lvl = row.Get_string(row.Values[3]);
			drop_add = row.Get_float(row.Values[4]);
			weapon_power = row.Get_int(row.Values[5]);
			des = row.Get_string(row.Values[6]);
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			var ret = row.Get_int(row.Values[0]);
			return ret;
		}

	}
}
