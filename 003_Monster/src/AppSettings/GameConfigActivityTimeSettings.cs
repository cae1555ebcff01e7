/*
 * Loads the activity-time table into a dictionary keyed by the integer in each row's first column,
 * and serves lookups from one shared instance. The first call to GetInstance, Get or GetAll runs a
 * strict load that throws on a repeated key. Later reloads through ReloadAll or
 * ReloadAllWithString are lenient: they parse a repeated key into the existing row object again,
 * so rows callers already hold show the new values. After every load the static ReloadCount goes
 * up and the static OnReload listeners run.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.Modules;
using TableML;

namespace AppSettings
{
	public class GameConfigActivityTimeSettings : KEngine.Modules.IReloadableSettings
	{
		public static readonly string[] TabFilePaths = new string[] {"GameConfig/activity_time.k"};
		private Dictionary<int, GameConfigActivityTimeSetting> _dict = new Dictionary<int, GameConfigActivityTimeSetting>();
		public static int ReloadCount{get; private set;}
		/// <summary>
		/// Created by the static initializer without reading any data. SettingsManager reads this
		/// field directly, so listing the table does not force a file load.
		/// </summary>
		internal static GameConfigActivityTimeSettings _instance = new GameConfigActivityTimeSettings();
		private GameConfigActivityTimeSettings()
		{
		}

		public static GameConfigActivityTimeSettings GetInstance()
		{
			// 延迟装载配置文件
			if (ReloadCount == 0)
			{
				_instance._ReloadAll(true, null);
			}
			return _instance;
		}

		public int Count => _dict.Count;

		public void ReloadAll()
		{
			_ReloadAll(false, null);
		}

		public void ReloadAllWithString(string context)
		{
			_ReloadAll(false, context);
		}

		/// <summary>
		/// Only the lazy first load passes true. If a key then appears twice, this throws, the
		/// increment below is never reached, and ReloadCount stays 0. On later reloads a key that
		/// is already present is reparsed into the same object. Keys that are absent from the new
		/// data stay in the dictionary.
		/// </summary>
		private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
		{
			for (var fileIndex = 0; fileIndex < TabFilePaths.Length; fileIndex++)
			{
				var path = TabFilePaths[fileIndex];
				TableFile data;
				if (customContent == null)
				{
					data = KEngine.Modules.SettingModule.Get(path);
				}
				else
				{
					// The same text is parsed once for each entry of TabFilePaths and replaces the
					// content read from that path. With the single path here it is parsed once.
					data = TableFile.LoadFromString(customContent);
				}

				using (data)
				{
					foreach (var row in data)
					{
						var primaryKey = GameConfigActivityTimeSetting.ParsePrimaryKey(row);
						GameConfigActivityTimeSetting prevRow;
						if (!_dict.TryGetValue(primaryKey, out prevRow))
						{
							prevRow = new GameConfigActivityTimeSetting(row);
							// prevRow.ID comes from the same column-0 parse as primaryKey, so the
							// insertion key matches the lookup key.
							_dict[prevRow.ID] = prevRow;
						}
						else
						{
							if (throwWhenDuplicatePrimaryKey)
							{
								throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}",
									GetType().Name, path, primaryKey));
							}
							else
							{
								prevRow.Reload(row);
							}
						}
					}
				}
			}

			// The count rises before the listeners run, so a listener that reads the table finds it loaded.
			ReloadCount++;
			if (OnReload != null)
			{
				OnReload();
			}
			KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
		}

		/// <summary>
		/// Because this method uses yield, GetInstance and its first-load check run when
		/// enumeration starts, not when GetAll is called.
		/// </summary>
		public static IEnumerable GetAll()
		{
			foreach (var row in GetInstance()._dict.Values)
			{
				yield return row;
			}
		}

		/// <summary>
		/// Unlike GetAll, this touches the dictionary at once. A reload that adds a new key while
		/// the enumerator is in use makes its next MoveNext throw InvalidOperationException.
		/// </summary>
		public static IEnumerator GetEnumerator()
		{
			return GetInstance()._dict.Values.GetEnumerator();
		}

		public static GameConfigActivityTimeSetting Get(int primaryKey)
		{
			GameConfigActivityTimeSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			{
				return row;
			}
			return null;
		}
		public static Action OnReload;
	}

	public class GameConfigActivityTimeSetting : TableRowFieldParser
	{
		internal GameConfigActivityTimeSetting(TableFileRow row)
		{
			Reload(row);
		}

		public int ID { get; private set; }
		public int is_open { get; private set; }
		public int is_showing { get; private set; }
		public int startweek { get; private set; }
		public string time1 { get; private set; }
		public int endweek { get; private set; }
		public string time2 { get; private set; }
		public string des { get; private set; }
		public int login_showing { get; private set; }

		/// <summary>
		/// Columns are read by position, from Values[0] as ID to Values[8] as login_showing. If a
		/// column cannot be read, the exception leaves the fields before it already overwritten.
		/// </summary>
		internal void Reload(TableFileRow row)
		{
			ID = Get_int(row.Values[0]);
			is_open = Get_int(row.Values[1]);
			is_showing = Get_int(row.Values[2]);
			startweek = Get_int(row.Values[3]);
			time1 = Get_string(row.Values[4]);
			endweek = Get_int(row.Values[5]);
			time2 = Get_string(row.Values[6]);
			des = Get_string(row.Values[7]);
			login_showing = Get_int(row.Values[8]);
		}
		/// <summary>
		/// Parses only column 0, the value that Reload stores in ID.
		/// </summary>
		public static int ParsePrimaryKey(TableFileRow row)
		{
			var ID = Get_int(row.Values[0]);
			return ID;
		}
	}
}
