using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/call_boss_icon.k
	/// 	Output folder: GameConfig/call_boss_icon.k
	/// </summary>
	public class GameConfigCallBossIconSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Listeners run after every reload, including the first automatic one, and only after all
		/// rows have been merged.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/call_boss_icon.k"
		};

		/// <summary>
		/// 	call_boss_icon.k => GameConfigCallBossIconSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigCallBossIconSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigCallBossIconSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigCallBossIconSettings()
		{
		}

		/// <summary>
		/// Counts finished reloads for this table only. It stays 0 until the first _ReloadAll
		/// reaches its end, so a load that throws is retried on the next GetInstance call.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigCallBossIconSettings _instance = new GameConfigCallBossIconSettings();

		public static GameConfigCallBossIconSettings GetInstance()
		{
			// The first access loads the table in strict mode, where a duplicate key throws
			// instead of overwriting an earlier row.
			if (ReloadCount == 0)
			{
				// Auto Reload once
				_instance._ReloadAll(throwWhenDuplicatePrimaryKey: true);
			}
			return _instance;
		}

		/// <summary>
		/// Record Count
		/// </summary>
		public int Count { get { return _dict.Count; } }

		/// <summary>
		/// Ignore Duplicate-PrimaryKey
		/// Can Hot-Reload if(local file exist)
		/// </summary>
		public void ReloadAll()
		{
			// Rows are merged into the existing table and never removed. An id missing from the
			// new file keeps its old record.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// The given text stands in for every path in TabFilePaths. With a single path it is
			// parsed once.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false, customContent: context);
		}

		void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
		{
			// load&merge multi-tabfile
			for (int fileNameIndex = 0; fileNameIndex < TabFilePaths.Length; ++fileNameIndex)
			{
				string tabFileName = TabFilePaths[fileNameIndex];
				TableFile file;
				if (customContent == null)
					file = KEngine.Modules.SettingModule.Get(tabFileName, logError: false);
				else
					file = TableFile.LoadFromString(customContent);

				// The table file is disposed even when a duplicate key throws partway through, but
				// rows already added stay in _dict.
				using (file)
				{
					foreach (TableFileRow row in file)
					{
						// call_boss_icon.k
						int primaryKey = GameConfigCallBossIconSetting.ParsePrimaryKey(row);
						GameConfigCallBossIconSetting record;
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigCallBossIconSetting(row);
							// ID and primaryKey both come from column 0, so this key matches the
							// key used in the lookup above.
							_dict[record.ID] = record;
						}
						else
						{
							// In lenient mode a repeated id updates the existing object in place.
							// Callers holding that record see the new values.
							if (throwWhenDuplicatePrimaryKey)
								throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, tabFileName, primaryKey));

							// setup new value: Hot-Reload
							record.Reload(row);
						}
					}
				}
			}

			// reload count
			ReloadCount++;
			// notify all reload
			if (OnReload != null)
				OnReload();

			KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}",
				 this.GetType(), this.Count, ReloadCount);
		}

		public static System.Collections.IEnumerable GetAll()
		{
			// The iterator is lazy: GetInstance, and any first load, runs only when enumeration
			// starts.
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// This is a live enumerator over _dict. A reload that adds a new id while it is in use
			// invalidates it.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigCallBossIconSetting Get(int primaryKey)
		{
			GameConfigCallBossIconSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	call_boss_icon.k
	*/
	public class GameConfigCallBossIconSetting : TableRowFieldParser
	{
		internal GameConfigCallBossIconSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:name
		public string name { get; private set; }
		// Indexer By Header Key:icon
		public string icon { get; private set; }
		// Indexer By Header Key:power
		public int power { get; private set; }
		// Indexer By Header Key:des
		public string des { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			// Columns are read by position, not by header name, so the file's column order must
			// stay pkey, name, icon, power, des.
			ID = row.Get_int(row.Values[0], "");
			name = row.Get_string(row.Values[1], "");
			icon = row.Get_string(row.Values[2], "");
			power = row.Get_int(row.Values[3], "");
			des = row.Get_string(row.Values[4], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
