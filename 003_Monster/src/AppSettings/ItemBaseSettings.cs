/*
 * Loads the item table, thirteen columns per row, into a single dictionary keyed by the integer in
 * column 0. The path has no folder prefix, so SettingModule resolves "item_base.k" as given. As
 * with the other tables, the first lookup triggers a strict load. Reloads update rows in place and
 * raise OnReload.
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
	public class ItemBaseSettings : KEngine.Modules.IReloadableSettings
	{
		public static readonly string[] TabFilePaths = new string[] {"item_base.k"};
		private Dictionary<int, ItemBaseSetting> _dict = new Dictionary<int, ItemBaseSetting>();
		public static int ReloadCount{get; private set;}
		internal static ItemBaseSettings _instance = new ItemBaseSettings();
		private ItemBaseSettings()
		{
		}

		/// <summary>
		/// Returns the same instance every time. Only the ReloadCount check decides whether to load
		/// before returning.
		/// </summary>
		public static ItemBaseSettings GetInstance()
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
		/// A key repeated within one load is rejected only while throwWhenDuplicatePrimaryKey is
		/// true. Otherwise the later row's values overwrite the earlier ones.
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
						// The key is parsed before any object is built, so a known key can be
						// handled without allocating.
						var primaryKey = ItemBaseSetting.ParsePrimaryKey(row);
						ItemBaseSetting prevRow;
						if (!_dict.TryGetValue(primaryKey, out prevRow))
						{
							prevRow = new ItemBaseSetting(row);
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
			// Runs after the OnReload listeners, so a listener that throws also stops this log
			// line.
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
		/// For example, if the file holds IDs 1001 and 1002, Get(1002) returns that row and
		/// Get(1003) returns null.
		/// </summary>
		public static ItemBaseSetting Get(int primaryKey)
		{
			ItemBaseSetting row;
			if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			{
				return row;
			}
			return null;
		}
		public static Action OnReload;
	}

	public class ItemBaseSetting : TableRowFieldParser
	{
		internal ItemBaseSetting(TableFileRow row)
		{
			Reload(row);
		}

		public int ID { get; private set; }
		public string name { get; private set; }
		public string desc { get; private set; }
		public string icon { get; private set; }
		public int phase { get; private set; }
		public int cls { get; private set; }
		public int price { get; private set; }
		public int max_count { get; private set; }
		public string tips { get; private set; }
		public int sort_num { get; private set; }
		public int skill { get; private set; }
		public int par { get; private set; }
		public int cost_diamond { get; private set; }

		/// <summary>
		/// Thirteen fixed positions: name, desc, icon and tips are strings at 1, 2, 3 and 8, and
		/// the rest are integers. Inserting a column in the file shifts every later field.
		/// </summary>
		internal void Reload(TableFileRow row)
		{
			ID = Get_int(row.Values[0]);
			name = Get_string(row.Values[1]);
			desc = Get_string(row.Values[2]);
			icon = Get_string(row.Values[3]);
			phase = Get_int(row.Values[4]);
			cls = Get_int(row.Values[5]);
			price = Get_int(row.Values[6]);
			max_count = Get_int(row.Values[7]);
			tips = Get_string(row.Values[8]);
			sort_num = Get_int(row.Values[9]);
			skill = Get_int(row.Values[10]);
			par = Get_int(row.Values[11]);
			cost_diamond = Get_int(row.Values[12]);
		}
		/// <summary>
		/// Reads the same column as ID, so the key and ID always agree.
		/// </summary>
		public static int ParsePrimaryKey(TableFileRow row)
		{
			var ID = Get_int(row.Values[0]);
			return ID;
		}
	}
}
