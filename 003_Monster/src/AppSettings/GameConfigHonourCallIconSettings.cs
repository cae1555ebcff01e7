/*
 * Holds all rows of one table file in a dictionary keyed by column 0, reached through one static
 * instance. The first GetInstance call loads the table and throws on any repeated key; ReloadAll
 * and ReloadAllWithString later update matching rows in place and add new ones, without removing
 * any. Each completed load raises ReloadCount, runs OnReload and logs the count.
 */
using KEngine.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using TableML;
using KEngine;

namespace AppSettings
{
	public class GameConfigHonourCallIconSettings:IReloadableSettings
	{
		public readonly static string[] TabFilePaths = {"GameConfig/honour_call_icon.k"};

		#region Singleton 
		internal static GameConfigHonourCallIconSettings _instance = new GameConfigHonourCallIconSettings();
		public static int ReloadCount
		{ 
			get;
			private set; 
		}

		private GameConfigHonourCallIconSettings()
		{
			
		}
		
		public static GameConfigHonourCallIconSettings GetInstance()
		{
			// ReloadCount 0 marks an unloaded table; a throw during this strict load keeps it at 0
			// and skips OnReload.
			if (ReloadCount == 0)
			{
                _instance._ReloadAll(true);
			}

			return _instance;
		}
		#endregion 

		private Dictionary<int, GameConfigHonourCallIconSetting> _dict = new Dictionary<int, GameConfigHonourCallIconSetting>();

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
		/// Example: rows with keys 3, 4, 3 make the first load throw "DuplicateKey ... Key: 3"; the
		/// same rows through ReloadAll give Count 2, key 3 holding the third row, and the object
		/// already stored under key 3 is the one updated.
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
						int _primaryKey = GameConfigHonourCallIconSetting.ParsePrimaryKey(_row);
                        GameConfigHonourCallIconSetting _rowData;
						if (_dict.TryGetValue(_primaryKey, out _rowData) == false)
						{
							_rowData = new GameConfigHonourCallIconSetting (_row);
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
		/// Deferred, so GetInstance runs only once enumeration starts; a reload that adds a key
		/// during enumeration invalidates it, while in-place updates leave it valid.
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
		/// Returns null when the key is absent.
		/// </summary>
		public static GameConfigHonourCallIconSetting Get(int primaryKey)
		{
		    GameConfigHonourCallIconSetting _rowData;
		    var _this = GetInstance();
		    if (_this._dict.TryGetValue(primaryKey, out _rowData))
		    {
		        return _rowData;
		    }

			return null;
		}
	}
}
