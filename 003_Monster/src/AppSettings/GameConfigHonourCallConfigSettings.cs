/*
 * Loads one table file into a dictionary of row objects keyed by column 0, shared through one
 * static instance. GetInstance loads on first use and throws on a repeated key. The public reload
 * methods instead update existing rows in place, so held references change too, and add unseen
 * keys. After every completed load ReloadCount goes up, OnReload listeners run, and the row count
 * is logged.
 */
using KEngine.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using TableML;
using KEngine;

namespace AppSettings
{
	public class GameConfigHonourCallConfigSettings:IReloadableSettings
	{
		public readonly static string[] TabFilePaths = {"GameConfig/honour_call_config.k"};

		#region Singleton 
		internal static GameConfigHonourCallConfigSettings _instance = new GameConfigHonourCallConfigSettings();
		public static int ReloadCount
		{ 
			get;
			private set; 
		}

		private GameConfigHonourCallConfigSettings()
		{
			
		}
		
		public static GameConfigHonourCallConfigSettings GetInstance()
		{
			// Only the first call loads; if that load throws, ReloadCount stays 0, OnReload is
			// skipped, and the next call loads again.
			if (ReloadCount == 0)
			{
                _instance._ReloadAll(true);
			}

			return _instance;
		}
		#endregion 

		private Dictionary<int, GameConfigHonourCallConfigSetting> _dict = new Dictionary<int, GameConfigHonourCallConfigSetting>();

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
		/// Rows gone from a later file are kept, since entries are never removed. Example: keys 5,
		/// 7, 5 make the first load throw "DuplicateKey ... Key: 5", while ReloadAll on the same
		/// rows leaves Count at 2 with key 5 holding the last row's values.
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
			        // With customContent set, the string stands in for each path's file; here
			        // there is only one path, so it is parsed once.
			        _tabFile = TableFile.LoadFromString(customContent);
			    }
				
					
				using (_tabFile)
				{
					foreach (TableFileRow _row in _tabFile)
					{
						int _primaryKey = GameConfigHonourCallConfigSetting.ParsePrimaryKey(_row);
                        GameConfigHonourCallConfigSetting _rowData;
						if (_dict.TryGetValue(_primaryKey, out _rowData) == false)
						{
							_rowData = new GameConfigHonourCallConfigSetting (_row);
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
		
		public static IEnumerable GetAll()
		{
		    var _this = GetInstance();
			foreach (var _row in _this._dict.Values)
			{
				yield return _row;
			}
		}
		/// <summary>
		/// Unlike GetAll, this is not deferred: GetInstance, and any first load, runs at the call.
		/// </summary>
		public static IEnumerator GetEnumerator()
		{
		    var _this = GetInstance();
			return _this._dict.Values.GetEnumerator();
		}

		
		public static GameConfigHonourCallConfigSetting Get(int primaryKey)
		{
		    GameConfigHonourCallConfigSetting _rowData;
		    var _this = GetInstance();
		    if (_this._dict.TryGetValue(primaryKey, out _rowData))
		    {
		        return _rowData;
		    }

			return null;
		}
	}
}
