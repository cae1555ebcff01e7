/*
 * Keeps the call-bet table as a single shared dictionary from column-0 integer keys to row objects
 * holding a bet amount, a jackpot string and a level. The first read through GetInstance loads it
 * strictly. Reloads reuse existing row objects for known keys, then bump ReloadCount and fire
 * OnReload. GetAll here yields typed rows.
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
	public class GameConfigCallBetSettings : KEngine.Modules.IReloadableSettings
	{
		public static readonly string[] TabFilePaths = new string[] {"GameConfig/call_bet.k"};
		private Dictionary<int, GameConfigCallBetSetting> _dict = new Dictionary<int, GameConfigCallBetSetting>();
		public static int ReloadCount{get; private set;}
		internal static GameConfigCallBetSettings _instance = new GameConfigCallBetSettings();
		private GameConfigCallBetSettings()
		{
		}

		/// <summary>
		/// Only checks ReloadCount == 0. Once any load has completed, including a lenient
		/// ReloadAll, the strict duplicate-key load never runs again.
		/// </summary>
		public static GameConfigCallBetSettings GetInstance()
		{
			// 延迟装载配置文件
			if (ReloadCount == 0)
			{
				_instance._ReloadAll(true, null);
			}
			return _instance;
		}

		public int Count => _dict.Count;

		/// <summary>
		/// Called before any read, this still counts as the first load: ReloadCount becomes 1, so
		/// GetInstance later skips its strict load.
		/// </summary>
		public void ReloadAll()
		{
			_ReloadAll(false, null);
		}

		public void ReloadAllWithString(string context)
		{
			_ReloadAll(false, context);
		}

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

				// The TableFile is disposed once its rows are copied; the row objects keep only
				// the parsed values.
				using (data)
				{
					foreach (var row in data)
					{
						var primaryKey = GameConfigCallBetSetting.ParsePrimaryKey(row);
						GameConfigCallBetSetting prevRow;
						if (!_dict.TryGetValue(primaryKey, out prevRow))
						{
							prevRow = new GameConfigCallBetSetting(row);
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
		/// Declared as the generic IEnumerable, so a foreach gets GameConfigCallBetSetting rows
		/// without casting. The load check still waits until enumeration starts.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<GameConfigCallBetSetting> GetAll()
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

		public static GameConfigCallBetSetting Get(int primaryKey)
		{
			GameConfigCallBetSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			{
				return row;
			}
			return null;
		}
		public static Action OnReload;
	}

	public class GameConfigCallBetSetting : TableRowFieldParser
	{
		internal GameConfigCallBetSetting(TableFileRow row)
		{
			Reload(row);
		}

		public int ID { get; private set; }
		public int gold_bet { get; private set; }
		public string gold_jackpot { get; private set; }
		public int vip_lvl { get; private set; }

		/// <summary>
		/// gold_jackpot is kept as the raw string from column 2 and is not parsed further here.
		/// </summary>
		internal void Reload(TableFileRow row)
		{
			ID = Get_int(row.Values[0]);
			gold_bet = Get_int(row.Values[1]);
			gold_jackpot = Get_string(row.Values[2]);
			vip_lvl = Get_int(row.Values[3]);
		}
		public static int ParsePrimaryKey(TableFileRow row)
		{
			var ID = Get_int(row.Values[0]);
			return ID;
		}
	}
}
