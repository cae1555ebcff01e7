/*
 * Keeps every row of one table file in a dictionary keyed by column 0, behind one shared instance.
 * The first GetInstance call, which Get, GetAll and GetEnumerator all go through, loads the table
 * and rejects repeated keys. ReloadAll and ReloadAllWithString later refill matching rows in place
 * and add new keys, so existing references see updates. Each finished load raises ReloadCount,
 * fires OnReload, then logs.
 */
using KEngine.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using TableML;
using KEngine;

namespace AppSettings
{
	public class GameConfigHonourCallRewardSettings:IReloadableSettings
	{
		public readonly static string[] TabFilePaths = {"GameConfig/honour_call_reward.k"};

		#region Singleton 
		internal static GameConfigHonourCallRewardSettings _instance = new GameConfigHonourCallRewardSettings();
		public static int ReloadCount
		{ 
			get;
			private set; 
		}

		private GameConfigHonourCallRewardSettings()
		{
			
		}
		
		public static GameConfigHonourCallRewardSettings GetInstance()
		{
			// A count of 0 means unloaded; if the strict load throws, the count stays 0 and
			// OnReload is skipped.
			if (ReloadCount == 0)
			{
                _instance._ReloadAll(true);
			}

			return _instance;
		}
		#endregion 

		private Dictionary<int, GameConfigHonourCallRewardSetting> _dict = new Dictionary<int, GameConfigHonourCallRewardSetting>();

		public int Count
		{
			get { return _dict.Count; }
		}

		public void ReloadAll()
		{
			_ReloadAll(false);
		}

        public void ReloadAllWithString(string context)
        {
            _ReloadAll(false, context);
        }

	    public static Action OnReload;
		
		/// <summary>
		/// Entries are never removed, so rows missing from a later file remain. Example: keys 1, 1
		/// make the first load throw "DuplicateKey ... Key: 1", while ReloadAll on them leaves
		/// Count 1 with the second row's values.
		/// </summary>
		private void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent=null)
		{
			int _tabCount = TabFilePaths.Length;
			
			for (int _tabIndex = 0; _tabIndex < _tabCount; _tabIndex++)
			{
				string _tabFilePath = TabFilePaths[_tabIndex];
				TableFile _tabFile;

			    if (customContent == null)
			    {
			        _tabFile = SettingModule.Get(_tabFilePath);
			    }
			    else
			    {
			        _tabFile = TableFile.LoadFromString(customContent);
			    }
				
					
				using (_tabFile)
				{
					foreach (TableFileRow _row in _tabFile)
					{
						int _primaryKey = GameConfigHonourCallRewardSetting.ParsePrimaryKey(_row);
                        GameConfigHonourCallRewardSetting _rowData;
						if (_dict.TryGetValue(_primaryKey, out _rowData) == false)
						{
							_rowData = new GameConfigHonourCallRewardSetting (_row);
							_dict[_rowData.ID] = _rowData;
						}
						else
						{
							if (throwWhenDuplicatePrimaryKey)
							{
								throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", GetType().Name, _tabFilePath, _primaryKey));
							}
							_rowData.Reload(_row);
						}
					}
				}
			}

		    // The count rises before the listeners run, so a listener that reads the table finds it loaded.
		    ReloadCount++;
		    if (OnReload != null)
		    {
                OnReload.Invoke();
		    }
            Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
		}
		
		/// <summary>
		/// Deferred: GetInstance runs at the start of enumeration; a reload adding keys meanwhile
		/// invalidates the enumeration.
		/// </summary>
		public static IEnumerable GetAll()
		{
		    var _this = GetInstance();
			foreach (var _row in _this._dict.Values)
			{
				yield return _row;
			}
		}
		public static IEnumerator GetEnumerator()
		{
		    var _this = GetInstance();
			return _this._dict.Values.GetEnumerator();
		}

		
		/// <summary>
		/// Missing keys give null rather than an exception.
		/// </summary>
		public static GameConfigHonourCallRewardSetting Get(int primaryKey)
		{
		    GameConfigHonourCallRewardSetting _rowData;
		    var _this = GetInstance();
		    if (_this._dict.TryGetValue(primaryKey, out _rowData))
		    {
		        return _rowData;
		    }

			return null;
		}
	}
}
