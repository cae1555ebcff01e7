/*
 * Loads the world note table into a dictionary keyed by the integer in column 0 and answers
 * lookups from it. The first call to any static accessor goes through GetInstance, which does the
 * initial load and fails on a repeated key. ReloadAll and ReloadAllWithString later merge rows
 * into the same dictionary: they update existing entries in place and add new ones, then bump
 * ReloadCount and invoke OnReload. Each row object parses its own columns by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AppSettings
{
	public class GameConfigWorldNoteSettings : KEngine.Modules.IReloadableSettings
	{
		public static int ReloadCount { get; private set; }

		public static Action OnReload;

		internal static GameConfigWorldNoteSettings _instance = new GameConfigWorldNoteSettings();
		
		public static GameConfigWorldNoteSettings GetInstance()
		{
			// ReloadCount stays 0 until a load finishes, so the first accessor to run performs the
			// load here.
			if (ReloadCount == 0)
				_instance._ReloadAll(true);
			return _instance;
		}

		public readonly static string[] TabFilePaths = { "GameConfig/world_note.k" };

		// ----------------------------------------------------------------------

		Dictionary<int, GameConfigWorldNoteSetting> _dict = new Dictionary<int, GameConfigWorldNoteSetting>();

		private GameConfigWorldNoteSettings()
		{ }


		/// <summary>
		/// the count of settings
		/// </summary>
		public int Count { get { return _dict.Count; } }
		
		// ----------------------------------------------------------------------

		public void ReloadAll() { _ReloadAll(false); }
			
		/// <summary>
		/// The string is parsed in place of each file in TabFilePaths, so with the single path here
		/// it stands for the whole table.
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
						var key = GameConfigWorldNoteSetting.ParsePrimaryKey(row);
						GameConfigWorldNoteSetting setting;
						if (!_dict.TryGetValue(key, out setting))
						{
							// insert
							setting = new GameConfigWorldNoteSetting(row);
							// setting.ID and key both come from column 0 read as int, so storing
							// under setting.ID matches the lookup above.
							_dict[setting.ID] = setting;
						}
						else
						{                        
							// update
							if (throwWhenDuplicatePrimaryKey)
								throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}",
									GetType().Name, tabfilePath, key));
							// Reload overwrites the existing object's fields, so references that
							// callers already hold see the new values. No code here removes
							// entries, so a key whose row is absent from a reload stays in the
							// dictionary.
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
        /// This is a deferred iterator: GetInstance, and therefore any first load, runs only when
        /// enumeration starts, not when GetAll is called.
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

		public static GameConfigWorldNoteSetting Get(int primaryKey)
		{
			GameConfigWorldNoteSetting ret;
			if (GetInstance()._dict.TryGetValue(primaryKey, out ret))
				return ret;

			// An unknown key returns null rather than throwing.
			return null;
		}
	}


	public class GameConfigWorldNoteSetting : TableML.TableRowFieldParser
	{
		internal GameConfigWorldNoteSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}
		
		public int ID { get; private set; }
		public string des { get; private set; }
		public string content { get; private set; }
		public int par { get; private set; }
		public string content2 { get; private set; }
	
		internal void Reload(TableML.TableFileRow row)
		{
			ID = row.Get_int(row.Values[0]);
			des = row.Get_string(row.Values[1]);
			content = row.Get_string(row.Values[2]);
			par = row.Get_int(row.Values[3]);
			content2 = row.Get_string(row.Values[4]);
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			var ret = row.Get_int(row.Values[0]);
			return ret;
		}

	}
}
