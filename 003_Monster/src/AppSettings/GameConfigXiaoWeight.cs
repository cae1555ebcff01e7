/*
 * Loads the xiao_weight table into a dictionary keyed by the integer ID in column 0. Each row
 * holds a name, six float power values and two string columns, rate and icon. GetInstance performs
 * the first load on demand and throws on a duplicate key. Explicit reloads overwrite matching rows
 * in place and append new ones, then raise ReloadCount and notify OnReload.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AppSettings
{
	public class GameConfigXiaoWeightSettings : KEngine.Modules.IReloadableSettings
	{
		public static int ReloadCount { get; private set; }

		public static Action OnReload;

		internal static GameConfigXiaoWeightSettings _instance = new GameConfigXiaoWeightSettings();
		
		public static GameConfigXiaoWeightSettings GetInstance()
		{
			// Checking ReloadCount instead of the dictionary's size means that an empty table
			// still counts as loaded once a load finishes.
			if (ReloadCount == 0)
				_instance._ReloadAll(true);
			return _instance;
		}

		public readonly static string[] TabFilePaths = { "GameConfig/xiao_weight.k" };

		// ----------------------------------------------------------------------

		Dictionary<int, GameConfigXiaoWeightSetting> _dict = new Dictionary<int, GameConfigXiaoWeightSetting>();

		private GameConfigXiaoWeightSettings()
		{ }


		/// <summary>
		/// the count of settings
		/// </summary>
		public int Count { get { return _dict.Count; } }
		
		// ----------------------------------------------------------------------

		public void ReloadAll() { _ReloadAll(false); }
			
		/// <summary>
		/// The supplied text is used as the content for the single path in TabFilePaths.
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
						var key = GameConfigXiaoWeightSetting.ParsePrimaryKey(row);
						GameConfigXiaoWeightSetting setting;
						if (!_dict.TryGetValue(key, out setting))
						{
							// insert
							setting = new GameConfigXiaoWeightSetting(row);
							// Inserted under its own ID, which equals the parsed key.
							_dict[setting.ID] = setting;
						}
						else
						{                        
							// update
							if (throwWhenDuplicatePrimaryKey)
								throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}",
									GetType().Name, tabfilePath, key));
							// The same object is reloaded, so references to it obtained before the
							// reload remain valid and current.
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
        /// A typed, deferred sequence: GetInstance runs when iteration begins.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigXiaoWeightSetting> GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        public static IEnumerator GetEnumerator()
        {
            // GetInstance is called immediately here, unlike in GetAll.
            return GetInstance()._dict.Values.GetEnumerator();
        }

		public static GameConfigXiaoWeightSetting Get(int primaryKey)
		{
			GameConfigXiaoWeightSetting ret;
			if (GetInstance()._dict.TryGetValue(primaryKey, out ret))
				return ret;

			// Returns null for an ID with no row.
			return null;
		}
	}


	public class GameConfigXiaoWeightSetting : TableML.TableRowFieldParser
	{
		internal GameConfigXiaoWeightSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}
		
		public int ID { get; private set; }
		public string name { get; private set; }
		public float power3 { get; private set; }
		public float power4 { get; private set; }
		public float power5 { get; private set; }
		public float power6 { get; private set; }
		public float power7 { get; private set; }
		public float power8 { get; private set; }
		public string rate { get; private set; }
		public string icon { get; private set; }
	
		internal void Reload(TableML.TableFileRow row)
		{
			// rate and icon stay raw strings, and no further parsing of them happens here. A row
			// "1","fire","0.5",... gives ID 1, name "fire" and power3 0.5.
			ID = row.Get_int(row.Values[0]);
			name = row.Get_string(row.Values[1]);
			power3 = row.Get_float(row.Values[2]);
			power4 = row.Get_float(row.Values[3]);
			power5 = row.Get_float(row.Values[4]);
			power6 = row.Get_float(row.Values[5]);
			power7 = row.Get_float(row.Values[6]);
			power8 = row.Get_float(row.Values[7]);
			rate = row.Get_string(row.Values[8]);
			icon = row.Get_string(row.Values[9]);
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			var ret = row.Get_int(row.Values[0]);
			return ret;
		}

	}
}
