using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/call_control.k
	/// 	Output folder: GameConfig/call_control.k
	/// </summary>
	public class GameConfigCallControlSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Static handler shared by all users of this table. It fires once per completed reload.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/call_control.k"
		};

		/// <summary>
		/// 	call_control.k => GameConfigCallControlSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigCallControlSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigCallControlSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigCallControlSettings()
		{
		}

		/// <summary>
		/// Also guards GetInstance. A value of 0 means no reload has completed yet.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigCallControlSettings _instance = new GameConfigCallControlSettings();

		public static GameConfigCallControlSettings GetInstance()
		{
			// The first access triggers a strict load that throws on a repeated id. If it throws,
			// the count stays 0 and the next access retries.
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
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// Every entry of TabFilePaths is filled from this one string instead of from bundled
			// files.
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

				// Disposal happens even if the duplicate-key exception leaves the loop early.
				using (file)
				{
					foreach (TableFileRow row in file)
					{
						// call_control.k
						int primaryKey = GameConfigCallControlSetting.ParsePrimaryKey(row);
						GameConfigCallControlSetting record;
						// A new id creates a record. A known id is updated in place or, in strict
						// mode, rejected.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigCallControlSetting(row);
							// record.ID equals primaryKey because both are parsed from column 0.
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
			// Deferred: GetInstance runs only when the caller starts iterating.
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// Live view of _dict. A reload that adds ids during iteration invalidates this
			// enumerator.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigCallControlSetting Get(int primaryKey)
		{
			GameConfigCallControlSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	call_control.k
	*/
	public class GameConfigCallControlSetting : TableRowFieldParser
	{
		internal GameConfigCallControlSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:reward
		public int reward { get; private set; }
		// Indexer By Header Key:multiple
		public string multiple { get; private set; }
		// Indexer By Header Key:do_again
		public string do_again { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			// Positional read: columns must be ordered pkey, reward, multiple, do_again.
			ID = row.Get_int(row.Values[0], "");
			reward = row.Get_int(row.Values[1], "");
			// multiple and do_again stay unparsed strings.
			multiple = row.Get_string(row.Values[2], "");
			do_again = row.Get_string(row.Values[3], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
