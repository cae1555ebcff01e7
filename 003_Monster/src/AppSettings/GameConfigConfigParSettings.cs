using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/config_par.k
	/// 	Output folder: GameConfig/config_par.k
	/// </summary>
	public class GameConfigConfigParSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Runs after every completed merge, including the automatic first load.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/config_par.k"
		};

		/// <summary>
		/// 	config_par.k => GameConfigConfigParSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigConfigParSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigConfigParSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigConfigParSettings()
		{
		}

		/// <summary>
		/// Remains 0 until a load completes, and GetInstance keys its automatic load on that.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigConfigParSettings _instance = new GameConfigConfigParSettings();

		public static GameConfigConfigParSettings GetInstance()
		{
			// The strict first load throws on a repeated id. A failed attempt is retried on the
			// next call.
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
			// Lenient merge: repeated ids update records in place, and absent ids are kept.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// Text content is used for every path in TabFilePaths.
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
						// config_par.k
						int primaryKey = GameConfigConfigParSetting.ParsePrimaryKey(row);
						GameConfigConfigParSetting record;
						// Existing records are reused, so earlier references see reloaded values.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigConfigParSetting(row);
							// Stored under record.ID, parsed from column 0 like primaryKey.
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
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// Enumerates the live dictionary, not a snapshot.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigConfigParSetting Get(int primaryKey)
		{
			GameConfigConfigParSetting row;
			// Returns null when the id is absent.
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	config_par.k
	*/
	public class GameConfigConfigParParaSetting : TableRowFieldParser
	{
		internal GameConfigConfigParParaSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:id
		public int ID { get; private set; }
		// Indexer By Header Key:para1
		public int para1 { get; private set; }
		// Indexer By Header Key:para2
		public string para2 { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			// Read by position, so the column headed id, not pkey, must stay first, followed by
			// para1 and para2.
			ID = row.Get_int(row.Values[0], "");
			para1 = row.Get_int(row.Values[1], "");
			para2 = row.Get_string(row.Values[2], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
