/*
 * Loads the call-boss table, with an integer key from column 0 and a weight string from column 1,
 * into one shared dictionary. The first lookup loads it strictly. Reloads overwrite matching rows
 * in place and then notify OnReload.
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
	public class GameConfigCallBossSettings : KEngine.Modules.IReloadableSettings
	{
		public static readonly string[] TabFilePaths = new string[] {"GameConfig/call_boss.k"};
		private Dictionary<int, GameConfigCallBossSetting> _dict = new Dictionary<int, GameConfigCallBossSetting>();
		public static int ReloadCount{get; private set;}
		internal static GameConfigCallBossSettings _instance = new GameConfigCallBossSettings();
		private GameConfigCallBossSettings()
		{
		}

		/// <summary>
		/// Every static accessor passes through here, so the first Get or GetAll is the call that
		/// pays for reading the file.
		/// </summary>
		public static GameConfigCallBossSettings GetInstance()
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
		/// If an exception stops the loop midway, the rows read before it remain in the dictionary.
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
						var primaryKey = GameConfigCallBossSetting.ParsePrimaryKey(row);
						GameConfigCallBossSetting prevRow;
						if (!_dict.TryGetValue(primaryKey, out prevRow))
						{
							prevRow = new GameConfigCallBossSetting(row);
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
		/// Yields rows as object; callers cast each to GameConfigCallBossSetting.
		/// </summary>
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

		public static GameConfigCallBossSetting Get(int primaryKey)
		{
			GameConfigCallBossSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			{
				return row;
			}
			return null;
		}
		public static Action OnReload;
	}

	public class GameConfigCallBossSetting : TableRowFieldParser
	{
		internal GameConfigCallBossSetting(TableFileRow row)
		{
			Reload(row);
		}

		public int ID { get; private set; }
		/// <summary>
		/// Kept as the unparsed column-1 string.
		/// </summary>
		public string weight { get; private set; }

		/// <summary>
		/// Values[0] and Values[1] are the only columns read; any further columns in a row are
		/// ignored.
		/// </summary>
		internal void Reload(TableFileRow row)
		{
			ID = Get_int(row.Values[0]);
			weight = Get_string(row.Values[1]);
		}
		public static int ParsePrimaryKey(TableFileRow row)
		{
			var ID = Get_int(row.Values[0]);
			return ID;
		}
	}
}
