using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/call_config.k
	/// 	Output folder: GameConfig/call_config.k
	/// </summary>
	public class GameConfigCallConfigSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Invoked after the merge and after ReloadCount rises, so during the first load
		/// ReloadCount is already 1 inside these handlers.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/call_config.k"
		};

		/// <summary>
		/// 	call_config.k => GameConfigCallConfigSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigCallConfigSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigCallConfigSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigCallConfigSettings()
		{
		}

		/// <summary>
		/// Static per table class; it becomes 1 only once a strict first load has completed without
		/// throwing.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigCallConfigSettings _instance = new GameConfigCallConfigSettings();

		public static GameConfigCallConfigSettings GetInstance()
		{
			// A strict first load stops at the first repeated id. Later reloads through ReloadAll
			// accept repeats.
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
			// Lenient merge: existing records are updated in place, new ids are added, and absent
			// ids stay.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// Parses the supplied text rather than a bundled file. Non-null content replaces every
			// entry of TabFilePaths.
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
						// call_config.k
						int primaryKey = GameConfigCallConfigSetting.ParsePrimaryKey(row);
						GameConfigCallConfigSetting record;
						// An existing record is reused rather than replaced, so references handed
						// out earlier stay valid across reloads.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigCallConfigSetting(row);
							// Keyed by record.ID, which Reload parses from the same column 0 as
							// ParsePrimaryKey.
							_dict[record.ID] = record;
						}
						else
						{
							// Throws only on the first automatic load. Rows merged before the
							// throw remain in _dict.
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
			// Enumerates the live dictionary values, not a snapshot.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigCallConfigSetting Get(int primaryKey)
		{
			GameConfigCallConfigSetting row;
			// Returns null for an unknown id, so callers must check before use.
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	call_config.k
	*/
	public class GameConfigCallConfigSetting : TableRowFieldParser
	{
		internal GameConfigCallConfigSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:pot
		public int pot { get; private set; }
		// Indexer By Header Key:pot_start
		public int pot_start { get; private set; }
		// Indexer By Header Key:rate1
		public string rate1 { get; private set; }
		// Indexer By Header Key:rate2
		public string rate2 { get; private set; }
		// Indexer By Header Key:par_x
		public string par_x { get; private set; }
		// Indexer By Header Key:par_a
		public int par_a { get; private set; }
		// Indexer By Header Key:par_b
		public int par_b { get; private set; }
		// Indexer By Header Key:par_c
		public int par_c { get; private set; }
		// Indexer By Header Key:par_d
		public int par_d { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			// Ten columns are read by position. The header order must stay pkey, pot, pot_start,
			// rate1, rate2, par_x, par_a, par_b, par_c, par_d.
			ID = row.Get_int(row.Values[0], "");
			pot = row.Get_int(row.Values[1], "");
			pot_start = row.Get_int(row.Values[2], "");
			// rate1, rate2 and par_x are kept as raw strings. Any further parsing is left to
			// callers.
			rate1 = row.Get_string(row.Values[3], "");
			rate2 = row.Get_string(row.Values[4], "");
			par_x = row.Get_string(row.Values[5], "");
			par_a = row.Get_int(row.Values[6], "");
			par_b = row.Get_int(row.Values[7], "");
			par_c = row.Get_int(row.Values[8], "");
			par_d = row.Get_int(row.Values[9], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
