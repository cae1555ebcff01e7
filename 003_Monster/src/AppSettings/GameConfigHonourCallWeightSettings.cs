/*
 * Loads one table file into a dictionary of row objects keyed by column 0, shared through one
 * static instance. The first GetInstance call loads the table strictly, throwing on a repeated
 * key. Later reloads update existing rows in place and add unseen keys but remove none. After each
 * completed load ReloadCount goes up, OnReload listeners run, and the row count is logged.
 */
using KEngine.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using TableML;
using KEngine;

namespace AppSettings
{
	public class GameConfigHonourCallWeightSettings:IReloadableSettings
	{
		public readonly static string[] TabFilePaths = {"GameConfig/honour_call_weight.k"};

		#region Singleton 
		internal static GameConfigHonourCallWeightSettings _instance = new GameConfigHonourCallWeightSettings();
		public static int ReloadCount
		{ 
			get;
			private set; 
		}

		private GameConfigHonourCallWeightSettings()
		{
			
		}
		
		public static GameConfigHonourCallWeightSettings GetInstance()
		{
			// If this load throws, ReloadCount stays 0 and OnReload is not run, so a later call
			// loads again.
			if (ReloadCount == 0)
			{
                _instance._ReloadAll(true);
			}

			return _instance;
		}
		#endregion 

		private Dictionary<int, GameConfigHonourCallWeightSetting> _dict = new Dictionary<int, GameConfigHonourCallWeightSetting>();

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
		/// Example: keys 6, 8, 6 make the first load throw "DuplicateKey ... Key: 6"; ReloadAll on
		/// the same rows gives Count 2, with the existing object under key 6 refilled from the
		/// third row.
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
			        // The string replaces the file at each path; with one path it is parsed once.
			        _tabFile = TableFile.LoadFromString(customContent);
			    }
				
					
				using (_tabFile)
				{
					foreach (TableFileRow _row in _tabFile)
					{
						int _primaryKey = GameConfigHonourCallWeightSetting.ParsePrimaryKey(_row);
                        GameConfigHonourCallWeightSetting _rowData;
						if (_dict.TryGetValue(_primaryKey, out _rowData) == false)
						{
							_rowData = new GameConfigHonourCallWeightSetting (_row);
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
		/// Not deferred: GetInstance, and any first load, runs at this call.
		/// </summary>
		public static IEnumerator GetEnumerator()
		{
		    var _this = GetInstance();
			return _this._dict.Values.GetEnumerator();
		}

		
		/// <summary>
		/// Returns null for an absent key.
		/// </summary>
		public static GameConfigHonourCallWeightSetting Get(int primaryKey)
		{
		    GameConfigHonourCallWeightSetting _rowData;
		    var _this = GetInstance();
		    if (_this._dict.TryGetValue(primaryKey, out _rowData))
		    {
		        return _rowData;
		    }

			return null;
		}
	}
}
