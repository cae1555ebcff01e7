/*
 * Holds every row of one table file in a dictionary keyed by column 0, behind one shared instance.
 * The first GetInstance call, which Get, GetAll and GetEnumerator go through, loads the table and
 * throws on a repeated key. ReloadAll and ReloadAllWithString later refill existing rows in place
 * and add new keys, removing none. Each completed load raises ReloadCount, runs OnReload and logs
 * the count.
 */
using KEngine.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using TableML;
using KEngine;

namespace AppSettings
{
	public class GameConfigHonourFriutBetSettings:IReloadableSettings
	{
		public readonly static string[] TabFilePaths = {"GameConfig/honour_friut_bet.k"};

		#region Singleton 
		internal static GameConfigHonourFriutBetSettings _instance = new GameConfigHonourFriutBetSettings();
		public static int ReloadCount
		{ 
			get;
			private set; 
		}

		private GameConfigHonourFriutBetSettings()
		{
			
		}
		
		public static GameConfigHonourFriutBetSettings GetInstance()
		{
			// ReloadCount 0 marks an unloaded table; a throw here leaves it at 0 and skips
			// OnReload.
			if (ReloadCount == 0)
			{
                _instance._ReloadAll(true);
			}

			return _instance;
		}
		#endregion 

		private Dictionary<int, GameConfigHonourFriutBetSetting> _dict = new Dictionary<int, GameConfigHonourFriutBetSetting>();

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
		/// Example: keys 10, 20, 10 make the first load throw "DuplicateKey ... Key: 10"; ReloadAll
		/// on those rows gives Count 2, with key 10 holding the third row's values.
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
						int _primaryKey = GameConfigHonourFriutBetSetting.ParsePrimaryKey(_row);
                        GameConfigHonourFriutBetSetting _rowData;
						if (_dict.TryGetValue(_primaryKey, out _rowData) == false)
						{
							_rowData = new GameConfigHonourFriutBetSetting (_row);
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
		/// Yields typed rows, so callers need no cast; deferred, so GetInstance runs only when
		/// enumeration starts, and a reload that adds a key meanwhile invalidates the enumeration.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<GameConfigHonourFriutBetSetting> GetAll()
		{
		    var _this = GetInstance();
			foreach (var _row in _this._dict.Values)
			{
				yield return _row;
			}
		}
		/// <summary>
		/// Non-generic and not deferred: GetInstance runs at the call.
		/// </summary>
		public static IEnumerator GetEnumerator()
		{
		    var _this = GetInstance();
			return _this._dict.Values.GetEnumerator();
		}

		
		public static GameConfigHonourFriutBetSetting Get(int primaryKey)
		{
		    GameConfigHonourFriutBetSetting _rowData;
		    var _this = GetInstance();
		    if (_this._dict.TryGetValue(primaryKey, out _rowData))
		    {
		        return _rowData;
		    }

			return null;
		}
	}
}
