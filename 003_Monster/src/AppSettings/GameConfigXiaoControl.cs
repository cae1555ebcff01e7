/*
 * Loads the xiao_control table, which has four integer columns per row, into a dictionary keyed by
 * column 0. The first access through GetInstance loads the table and throws on a repeated key.
 * Explicit reloads update matching entries in place and insert any new keys. Every completed load
 * increments ReloadCount, then calls OnReload and logs the row count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AppSettings
{
	public class GameConfigXiaoControlSettings : KEngine.Modules.IReloadableSettings
	{
		public static int ReloadCount { get; private set; }

		public static Action OnReload;

		internal static GameConfigXiaoControlSettings _instance = new GameConfigXiaoControlSettings();
		
		public static GameConfigXiaoControlSettings GetInstance()
		{
			// This guard makes loading lazy: nothing is read until some accessor first needs the
			// data.
			if (ReloadCount == 0)
				_instance._ReloadAll(true);
			return _instance;
		}

		public readonly static string[] TabFilePaths = { "GameConfig/xiao_control.k" };

		// ----------------------------------------------------------------------

		Dictionary<int, GameConfigXiaoControlSetting> _dict = new Dictionary<int, GameConfigXiaoControlSetting>();

		private GameConfigXiaoControlSettings()
		{ }


		/// <summary>
		/// the count of settings
		/// </summary>
		public int Count { get { return _dict.Count; } }
		
		// ----------------------------------------------------------------------

		public void ReloadAll() { _ReloadAll(false); }
			
		/// <summary>
		/// The string goes to TableFile.LoadFromString and is read once for each entry in
		/// TabFilePaths.
		/// </summary>
		public void ReloadAllWithString(string context) { _ReloadAll(false, context); }

		void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
		{
			for (int iTabFile = 0; iTabFile < TabFilePaths.Length; ++iTabFile)
			{
				var tabfilePath = TabFilePaths[iTabFile];
				using (TableML.TableFile file = customContent == null ? 
					KEngine.Modules.SettingModule.Get(tabfilePath) : 
					TableML.TableFile.LoadFromString(customContent))
				{
					foreach (TableML.TableFileRow row in file)
					{
						var key = GameConfigXiaoControlSetting.ParsePrimaryKey(row);
						GameConfigXiaoControlSetting setting;
						if (!_dict.TryGetValue(key, out setting))
						{
							// insert
							setting = new GameConfigXiaoControlSetting(row);
							// Only keys not yet present reach this branch, so each key maps to
							// exactly one object for the life of the instance.
							_dict[setting.ID] = setting;
						}
						else
						{                        
							// update
							if (throwWhenDuplicatePrimaryKey)
								throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}",
									GetType().Name, tabfilePath, key));
							// Updating the existing object, rather than replacing it, keeps
							// earlier Get results pointing at current data.
							setting.Reload(row);
						}
					}
				}
			}
			
			// The count rises before the listeners run, so a listener that reads the table finds it loaded.
			ReloadCount++;
			if (OnReload != null)
				OnReload();

            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
		}

        /// <summary>
        /// Yields the stored rows as untyped objects, so callers cast to
        /// GameConfigXiaoControlSetting.
        /// </summary>
        public static IEnumerable GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        public static IEnumerator GetEnumerator()
        {
            return GetInstance()._dict.Values.GetEnumerator();
        }

		public static GameConfigXiaoControlSetting Get(int primaryKey)
		{
			GameConfigXiaoControlSetting ret;
			// Any call here before the first load triggers that load through GetInstance.
			if (GetInstance()._dict.TryGetValue(primaryKey, out ret))
				return ret;

			return null;
		}
	}


	public class GameConfigXiaoControlSetting : TableML.TableRowFieldParser
	{
		internal GameConfigXiaoControlSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}
		
		public int ID { get; private set; }
		public int reward { get; private set; }
		public int power { get; private set; }
		public int do_again { get; private set; }
	
		internal void Reload(TableML.TableFileRow row)
		{
			// A row "2","10","3","1" gives ID 2, reward 10, power 3 and do_again 1.
			ID = row.Get_int(row.Values[0]);
			reward = row.Get_int(row.Values[1]);
			power = row.Get_int(row.Values[2]);
			do_again = row.Get_int(row.Values[3]);
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			var ret = row.Get_int(row.Values[0]);
			return ret;
		}

	}
}
