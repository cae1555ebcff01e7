using TableML;

namespace AppSettings
{

	/// <summary>
	/// 	GameConfig/call_icon.k
	/// 	Output folder: GameConfig/call_icon.k
	/// </summary>
	public class GameConfigCallIconSettings : KEngine.Modules.IReloadableSettings
	{
		/// <summary>
		/// Runs after each merge, whether the rows came from a file or from supplied text.
		/// </summary>
		public static System.Action OnReload = null;

		public static readonly string[] TabFilePaths = new string[]
		{
			"GameConfig/call_icon.k"
		};

		/// <summary>
		/// 	call_icon.k => GameConfigCallIconSettings
		/// </summary>
		readonly System.Collections.Generic.Dictionary<int, GameConfigCallIconSetting> _dict
			 = new System.Collections.Generic.Dictionary<int, GameConfigCallIconSetting>();

		#region Template

		// Do not use constructor to initialize member field,
		// - Because GetInstance() will overwrite it
		// Do not use GetInstance() before Excel Config Reload complete.
		GameConfigCallIconSettings()
		{
		}

		/// <summary>
		/// Set only at the end of _ReloadAll, so an exception leaves it unchanged.
		/// </summary>
		public static int ReloadCount { get; private set; }

		internal static GameConfigCallIconSettings _instance = new GameConfigCallIconSettings();

		public static GameConfigCallIconSettings GetInstance()
		{
			// Lazy strict load on first use: a repeated id in the file throws here.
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
			// Lenient reload: ids absent from the new content keep their old records, and nothing
			// is removed.
			_ReloadAll(throwWhenDuplicatePrimaryKey: false);
		}

		public void ReloadAllWithString(string context)
		{
			// The same text is used for each path in TabFilePaths.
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
						// call_icon.k
						int primaryKey = GameConfigCallIconSetting.ParsePrimaryKey(row);
						GameConfigCallIconSetting record;
						// Known ids reuse the existing object, so records already handed out see
						// updated fields.
						if (!_dict.TryGetValue(primaryKey, out record))
						{
							record = new GameConfigCallIconSetting(row);
							// Stored under record.ID, which is parsed from the same column 0 as
							// primaryKey.
							_dict[record.ID] = record;
						}
						else
						{
							// Strict mode applies only to the first automatic load through
							// GetInstance.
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
			// GetInstance is deferred until enumeration begins.
			foreach (var row in GetInstance()._dict.Values)
				yield return row;
		}

		public static System.Collections.IEnumerator GetEnumerator()
		{
			// Enumerates _dict directly, so adding ids during iteration invalidates the
			// enumerator.
			return GetInstance()._dict.Values.GetEnumerator();
		}
		#endregion
		/// <summary>
		/// Get record by PrimaryKey:[ID], if failed return null
		/// </summary>
		public static GameConfigCallIconSetting Get(int primaryKey)
		{
			GameConfigCallIconSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
				return row;
			return null;
		}
	}

	/*	call_icon.k
	*/
	public class GameConfigCallIconSetting : TableRowFieldParser
	{
		internal GameConfigCallIconSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}

		// Indexer By Header Key:pkey
		public int ID { get; private set; }
		// Indexer By Header Key:name
		public string name { get; private set; }
		// Indexer By Header Key:icon
		public string icon { get; private set; }

		internal void Reload(TableML.TableFileRow row)
		{
			// Columns are positional: pkey, name, icon.
			ID = row.Get_int(row.Values[0], "");
			name = row.Get_string(row.Values[1], "");
			icon = row.Get_string(row.Values[2], "");
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			int primaryKey = row.Get_int(row.Values[0], "");
			return primaryKey;
		}
	}

}
