using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/call_power.k
	/// 	Output folder: GameConfig/call_power.k
	/// </summary>
	public class GameConfigCallPowerSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Listeners are notified only after the whole file is merged, and not when the load
		/// throws.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/call_power.k"
		};

		/// <summary>
		/// 	call_power.k => GameConfigCallPowerSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigCallPowerSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigCallPowerSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigCallPowerSettings()
		{
		}

		/// <summary>
		/// Stays 0 until a load finishes, which is what triggers the automatic first load.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigCallPowerSettings _instance = new GameConfigCallPowerSettings();

		public static GameConfigCallPowerSettings GetInstance()
		{
			// The first call loads in strict mode, so a repeated id aborts the load with an
			// exception.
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
			// Merging reload: ids are added or updated, never removed.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// Supplied text replaces the bundled file for every path in TabFilePaths.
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
						// call_power.k
						int primaryKey = GameConfigCallPowerSetting.ParsePrimaryKey(row);
						GameConfigCallPowerSetting record;
						// A hit updates the existing record in place instead of swapping the
						// dictionary entry.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigCallPowerSetting(row);
							// The key comes from record.ID, parsed from column 0 just as
							// primaryKey is.
							_dict[record.ID] = record;
						}
						else
						{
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
			// Lazy: nothing loads until iteration starts.
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// Live enumerator over _dict rather than a copy.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigCallPowerSetting Get(int primaryKey)
		{
			GameConfigCallPowerSetting row;
			// A missing id yields null rather than throwing.
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	call_power.k
	*/
	public class GameConfigCallPowerSetting : TableRowFieldParser
	{
		internal GameConfigCallPowerSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:power
		public float power { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			ID = row.Get_int(row.Values[0], "");
			// power is parsed as a float from column 1. Column order must stay pkey, power.
			power = row.Get_float(row.Values[1], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
