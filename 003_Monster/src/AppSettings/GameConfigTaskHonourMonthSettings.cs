/*
 * Keeps the rows of task_honour_month.k in a dictionary keyed by column 0 and answers static
 * lookups from it. GetInstance loads the file lazily on first use and treats duplicate keys as an
 * error; later reloads from the file or from a string reuse the row object for a key already
 * present. After every load ReloadCount rises, OnReload listeners run and the row count is logged.
 * GameConfigTaskHonourMonthSetting turns one table row into typed properties.
 */
namespace AppSettings {

public class GameConfigTaskHonourMonthSettings : KEngine.Modules.IReloadableSettings
{
	public static readonly string[] TabFilePaths = new string[]{
		"GameConfig/task_honour_month.k",
	};
	
	internal static GameConfigTaskHonourMonthSettings _instance = new GameConfigTaskHonourMonthSettings();
	
	public static System.Action OnReload;
	
	System.Collections.Generic.Dictionary<int, GameConfigTaskHonourMonthSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskHonourMonthSetting>();
	
	private GameConfigTaskHonourMonthSettings() {}
	
	public static int ReloadCount { get; private set; }
	
	public static GameConfigTaskHonourMonthSettings GetInstance()
	{
		// The lazy load runs only while no load has completed, so an earlier ReloadAll call also
		// suppresses it and skips its duplicate check.
		if (ReloadCount == 0) _instance._ReloadAll(true);
		
		return _instance;
	}
	
	public int Count
	{
		get
		{
			return this._dict.Count;
		}
	}
	
	public void ReloadAll()
	{
		this._ReloadAll(false);
	}
	
	public void ReloadAllWithString( string context )
	{
		this._ReloadAll(false, context);
	}
	
	void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent=null)
	{
		for (int i = 0; i < TabFilePaths.Length; i++)
		{
			string path = TabFilePaths[i];
			
			using (var tableFile = (null == customContent
				? KEngine.Modules.SettingModule.Get( path )
				: TableML.TableFile.LoadFromString( customContent )))
			{
				foreach (TableML.TableFileRow tableRow in tableFile)
				{
					int primaryKey = GameConfigTaskHonourMonthSetting.ParsePrimaryKey(tableRow);
					
					GameConfigTaskHonourMonthSetting row;
					
					// A key seen before is updated rather than added: on the first load that
					// throws, and on later loads the last row wins, so with keys 5 and 5 in one
					// file a reload keeps the second row's values.
					if (!this._dict.TryGetValue(primaryKey, out row))
					{
						row = new GameConfigTaskHonourMonthSetting(tableRow);
						
						this._dict[row.ID] = row;
					}
					else
					{
						if (throwWhenDuplicatePrimaryKey)
							throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, path, primaryKey));
						
						row.Reload(tableRow);
					}
				}
			}
		}
		
		// The count rises before the listeners run, so a listener that reads the table finds it loaded.
		ReloadCount++;
		if (OnReload != null)
			OnReload();
		
		KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
	}
	
	public static System.Collections.IEnumerable GetAll()
	{
		// Being an iterator, this does not call GetInstance until enumeration starts, and a reload
		// that adds keys mid-enumeration makes the dictionary enumerator throw.
		foreach (GameConfigTaskHonourMonthSetting row in GetInstance()._dict.Values)
			yield return row;
	}
	
	public static System.Collections.IEnumerator GetEnumerator()
	{
		return GetInstance()._dict.Values.GetEnumerator();
	}
	
	public static GameConfigTaskHonourMonthSetting Get(int primaryKey)
	{
		GameConfigTaskHonourMonthSetting row;
		
		if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			return row;
		
		return null;
	}
}

public class GameConfigTaskHonourMonthSetting : TableML.TableRowFieldParser
{
	internal GameConfigTaskHonourMonthSetting( TableML.TableFileRow row )
	{
		this.Reload(row);
	}
	
	public int ID {get; private set;}
	public long total_gold {get; private set;}
	public string red_packet {get; private set;}
	public string red_packet2 {get; private set;}
	public string describe {get; private set;}
	public int skip_id {get; private set;}
	public string date_type {get; private set;}
	
	/// <summary>
	/// The constructor and the loader both use this method, so new and reused rows are parsed the
	/// same way.
	/// </summary>
	internal void Reload( TableML.TableFileRow row )
	{
		this.ID = row.Get_int(row.Values[0], string.Empty);
		this.total_gold = row.Get_long(row.Values[1], string.Empty);
		this.red_packet = row.Get_string(row.Values[2], string.Empty);
		this.red_packet2 = row.Get_string(row.Values[3], string.Empty);
		this.describe = row.Get_string(row.Values[4], string.Empty);
		this.skip_id = row.Get_int(row.Values[5], string.Empty);
		this.date_type = row.Get_string(row.Values[6], string.Empty);
	}

	public static int ParsePrimaryKey(TableML.TableFileRow row)
	{
		int ID = row.Get_int(row.Values[0], string.Empty);
		return ID;
	}

}
}
