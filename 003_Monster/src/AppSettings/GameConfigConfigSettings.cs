using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/config.k
	/// 	Output folder: GameConfig/config.k
	/// </summary>
	public class GameConfigConfigSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Handlers fire once per completed reload, after all rows are merged.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/config.k"
		};

		/// <summary>
		/// 	config.k => GameConfigConfigSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigConfigSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigConfigSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigConfigSettings()
		{
		}

		/// <summary>
		/// Becomes non-zero only after a full load. An exception keeps it at 0.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigConfigSettings _instance = new GameConfigConfigSettings();

		public static GameConfigConfigSettings GetInstance()
		{
			// The automatic first load is strict and throws on a repeated id.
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
			// Merging reload that never removes ids missing from the new file.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// The supplied string is parsed for each path in TabFilePaths.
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

				using (file)
				{
					foreach (TableFileRow row in file)
					{
						// config.k
						int primaryKey = GameConfigConfigSetting.ParsePrimaryKey(row);
						GameConfigConfigSetting record;
						// A known id keeps its object and only its fields are reloaded.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigConfigSetting(row);
							// record.ID matches primaryKey because both come from column 0.
							_dict[record.ID] = record;
						}
						else
						{
							// Only the first automatic load throws here. Partially merged rows
							// remain.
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
			// Deferred: loading, if needed, happens at first iteration.
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// Live enumerator; adding ids during iteration invalidates it.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigConfigSetting Get(int primaryKey)
		{
			GameConfigConfigSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	config.k
	*/
	public class GameConfigConfigSetting : TableRowFieldParser
	{
		internal GameConfigConfigSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:value
		public int value { get; private set; }
		// Indexer By Header Key:value1
		public float value1 { get; private set; }
		// Indexer By Header Key:desc
		public string desc { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			ID = row.Get_int(row.Values[0], "");
			// Positional columns: pkey, value as int, value1 as float, desc as string.
			value = row.Get_int(row.Values[1], "");
			value1 = row.Get_float(row.Values[2], "");
			desc = row.Get_string(row.Values[3], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
