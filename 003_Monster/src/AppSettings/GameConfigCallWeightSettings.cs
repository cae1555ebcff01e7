using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/call_weight.k
	/// 	Output folder: GameConfig/call_weight.k
	/// </summary>
	public class GameConfigCallWeightSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Called after each completed merge. During the first load ReloadCount is already 1 at that
		/// point.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/call_weight.k"
		};

		/// <summary>
		/// 	call_weight.k => GameConfigCallWeightSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigCallWeightSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigCallWeightSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigCallWeightSettings()
		{
		}

		/// <summary>
		/// Per-class static count, incremented only when _ReloadAll completes.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigCallWeightSettings _instance = new GameConfigCallWeightSettings();

		public static GameConfigCallWeightSettings GetInstance()
		{
			// A strict first load means a repeated id throws. Rows already read stay in _dict and
			// the next call retries.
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
			// Non-strict merge: a later row with the same id overwrites the earlier one's fields.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// One string feeds every path in TabFilePaths.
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
						// call_weight.k
						int primaryKey = GameConfigCallWeightSetting.ParsePrimaryKey(row);
						GameConfigCallWeightSetting record;
						// An existing id is updated in place, so references held elsewhere change
						// with it.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigCallWeightSetting(row);
							// Indexed by record.ID, which equals primaryKey because both read
							// column 0.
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
			// GetInstance runs lazily, when enumeration starts.
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// Returns an enumerator on the live dictionary, which a reload adding ids invalidates.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigCallWeightSetting Get(int primaryKey)
		{
			GameConfigCallWeightSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	call_weight.k
	*/
	public class GameConfigCallWeightSetting : TableRowFieldParser
	{
		internal GameConfigCallWeightSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:weight1
		public string weight1 { get; private set; }
		// Indexer By Header Key:weight2
		public string weight2 { get; private set; }
		// Indexer By Header Key:weight3
		public string weight3 { get; private set; }
		// Indexer By Header Key:weight4
		public string weight4 { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			ID = row.Get_int(row.Values[0], "");
			// The four weight columns are kept as raw strings. Order is positional: pkey, weight1
			// to weight4.
			weight1 = row.Get_string(row.Values[1], "");
			weight2 = row.Get_string(row.Values[2], "");
			weight3 = row.Get_string(row.Values[3], "");
			weight4 = row.Get_string(row.Values[4], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
