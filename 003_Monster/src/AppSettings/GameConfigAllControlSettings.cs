/*
 * Holds the all-control table as one lazily loaded instance that maps the integer in column 0 to a
 * row object of five integer fields. Reads go through the static GetInstance, Get and GetAll; the
 * first of these runs a strict load that rejects repeated keys. ReloadAll and ReloadAllWithString
 * refill the same dictionary leniently and then raise OnReload.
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
	public class GameConfigAllControlSettings : KEngine.Modules.IReloadableSettings
	{
		public static readonly string[] TabFilePaths = new string[] {"GameConfig/all_control.k"};
		private Dictionary<int, GameConfigAllControlSetting> _dict = new Dictionary<int, GameConfigAllControlSetting>();
		public static int ReloadCount{get; private set;}
		internal static GameConfigAllControlSettings _instance = new GameConfigAllControlSettings();
		private GameConfigAllControlSettings()
		{
		}

		public static GameConfigAllControlSettings GetInstance()
		{
			// 延迟装载配置文件
			if (ReloadCount == 0)
			{
				_instance._ReloadAll(true, null);
			}
			return _instance;
		}

		/// <summary>
		/// Reads the dictionary without calling GetInstance, so it is 0 for an instance that was
		/// never loaded. SettingsManager uses this to skip such tables.
		/// </summary>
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
		/// When customContent is null, the table comes from SettingModule by path; otherwise the
		/// given text is parsed as the table.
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
					data = TableFile.LoadFromString(customContent);
				}

				using (data)
				{
					foreach (var row in data)
					{
						var primaryKey = GameConfigAllControlSetting.ParsePrimaryKey(row);
						GameConfigAllControlSetting prevRow;
						// For a new key a row object is built. For a known key the load either
						// throws (first load) or reparses in place, so objects returned by earlier
						// Get calls stay current.
						if (!_dict.TryGetValue(primaryKey, out prevRow))
						{
							prevRow = new GameConfigAllControlSetting(row);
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

		public static IEnumerable GetAll()
		{
			foreach (var row in GetInstance()._dict.Values)
			{
				yield return row;
			}
		}

		public static IEnumerator GetEnumerator()
		{
			return GetInstance()._dict.Values.GetEnumerator();
		}

		/// <summary>
		/// Returns null instead of throwing. For example, Get(7) with no row whose first column
		/// parses to 7 gives null.
		/// </summary>
		public static GameConfigAllControlSetting Get(int primaryKey)
		{
			GameConfigAllControlSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			{
				return row;
			}
			return null;
		}
		/// <summary>
		/// A public static field, so any code can add, replace or clear handlers. It is invoked
		/// once per completed _ReloadAll, after every row is stored.
		/// </summary>
		public static Action OnReload;
	}

	public class GameConfigAllControlSetting : TableRowFieldParser
	{
		internal GameConfigAllControlSetting(TableFileRow row)
		{
			Reload(row);
		}

		public int ID { get; private set; }
		public int reward { get; private set; }
		public int money_lost { get; private set; }
		public int do_again { get; private set; }
		public int des { get; private set; }

		/// <summary>
		/// All five columns, positions 0 to 4, are parsed with Get_int in order.
		/// </summary>
		internal void Reload(TableFileRow row)
		{
			ID = Get_int(row.Values[0]);
			reward = Get_int(row.Values[1]);
			money_lost = Get_int(row.Values[2]);
			do_again = Get_int(row.Values[3]);
			des = Get_int(row.Values[4]);
		}
		public static int ParsePrimaryKey(TableFileRow row)
		{
			var ID = Get_int(row.Values[0]);
			return ID;
		}
	}
}
