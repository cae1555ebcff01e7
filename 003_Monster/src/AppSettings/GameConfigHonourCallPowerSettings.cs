/*
 * Loads one table file into a dictionary of row objects keyed by column 0 and serves it from one
 * static instance. GetInstance loads on first use and treats a repeated key as an error. Later
 * reloads, from the setting module or from a string, update existing rows in place and add new
 * keys, never removing any. Each completed load increments ReloadCount, runs OnReload and logs.
 */
using KEngine.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using TableML;
using KEngine;

namespace AppSettings
{
	public class GameConfigHonourCallPowerSettings:IReloadableSettings
	{
		public readonly static string[] TabFilePaths = {"GameConfig/honour_call_power.k"};

		#region Singleton 
		internal static GameConfigHonourCallPowerSettings _instance = new GameConfigHonourCallPowerSettings();
		public static int ReloadCount
		{ 
			get;
			private set; 
		}

		private GameConfigHonourCallPowerSettings()
		{
			
		}
		
		public static GameConfigHonourCallPowerSettings GetInstance()
		{
			// If this first load throws, ReloadCount stays 0, OnReload does not run, and the next
			// call tries the load again.
			if (ReloadCount == 0)
			{
                _instance._ReloadAll(true);
			}

			return _instance;
		}
		#endregion 

		private Dictionary<int, GameConfigHonourCallPowerSetting> _dict = new Dictionary<int, GameConfigHonourCallPowerSetting>();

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
		/// Example: keys 2, 9, 2 make the first load throw "DuplicateKey ... Key: 2"; ReloadAll on
		/// the same rows gives Count 2, with the object under key 2 refilled from the last row, and
		/// rows dropped from a later file stay.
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
			        // A custom string stands in for the file at each path; with one path it is
			        // parsed once.
			        _tabFile = TableFile.LoadFromString(customContent);
			    }
				
					
				using (_tabFile)
				{
					foreach (TableFileRow _row in _tabFile)
					{
						int _primaryKey = GameConfigHonourCallPowerSetting.ParsePrimaryKey(_row);
                        GameConfigHonourCallPowerSetting _rowData;
						if (_dict.TryGetValue(_primaryKey, out _rowData) == false)
						{
							_rowData = new GameConfigHonourCallPowerSetting (_row);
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
		/// Deferred until enumeration starts, and a reload that adds a key meanwhile invalidates
		/// the enumeration.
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

		
		public static GameConfigHonourCallPowerSetting Get(int primaryKey)
		{
		    GameConfigHonourCallPowerSetting _rowData;
		    var _this = GetInstance();
		    if (_this._dict.TryGetValue(primaryKey, out _rowData))
		    {
		        return _rowData;
		    }

			return null;
		}
	}
}
