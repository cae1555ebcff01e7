/*
 * Keeps the rows of task_recharge.k in a dictionary keyed by column 0 and exposes them through
 * static Get, GetAll and GetEnumerator. The first GetInstance call loads the file and throws on a
 * duplicate key; ReloadAll and ReloadAllWithString load again and refresh existing rows in place.
 * Each load increments ReloadCount, invokes OnReload and logs the row count.
 * GameConfigTaskRechargeSetting reads seven columns by position.
 */
namespace AppSettings {

public class GameConfigTaskRechargeSettings : KEngine.Modules.IReloadableSettings
{
	public static readonly string[] TabFilePaths = new string[]{
		"GameConfig/task_recharge.k",
	};
	
	internal static GameConfigTaskRechargeSettings _instance = new GameConfigTaskRechargeSettings();
	
	/// <summary>
	/// A public static field, so any code can assign to it and replace earlier listeners rather
	/// than add to them.
	/// </summary>
	public static System.Action OnReload;
	
	System.Collections.Generic.Dictionary<int, GameConfigTaskRechargeSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskRechargeSetting>();
	
	private GameConfigTaskRechargeSettings() {}
	
	/// <summary>
	/// Counts completed loads; GetInstance treats 0 as not yet loaded.
	/// </summary>
	public static int ReloadCount { get; private set; }
	
	public static GameConfigTaskRechargeSettings GetInstance()
	{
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
					int primaryKey = GameConfigTaskRechargeSetting.ParsePrimaryKey(tableRow);
					
					GameConfigTaskRechargeSetting row;
					
					// Looking up before constructing lets a repeated key reuse the stored row
					// instead of building a new one.
					if (!this._dict.TryGetValue(primaryKey, out row))
					{
						row = new GameConfigTaskRechargeSetting(tableRow);
						
						this._dict[row.ID] = row;
					}
					else
					{
						// True only during the lazy first load from GetInstance.
						if (throwWhenDuplicatePrimaryKey)
							throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, path, primaryKey));
						
						row.Reload(tableRow);
					}
				}
			}
		}
		
		// The count rises before the listeners run, so a listener that reads the table finds it loaded.
		ReloadCount++;
		// If a listener throws, the exception leaves _ReloadAll after ReloadCount has already
		// risen, and the log line is skipped.
		if (OnReload != null)
			OnReload();
		
		KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
	}
	
	public static System.Collections.IEnumerable GetAll()
	{
		// Yields rows lazily as object, so callers cast each one to GameConfigTaskRechargeSetting.
		foreach (GameConfigTaskRechargeSetting row in GetInstance()._dict.Values)
			yield return row;
	}
	
	public static System.Collections.IEnumerator GetEnumerator()
	{
		return GetInstance()._dict.Values.GetEnumerator();
	}
	
	public static GameConfigTaskRechargeSetting Get(int primaryKey)
	{
		GameConfigTaskRechargeSetting row;
		
		if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			return row;
		
		return null;
	}
}

public class GameConfigTaskRechargeSetting : TableML.TableRowFieldParser
{
	internal GameConfigTaskRechargeSetting( TableML.TableFileRow row )
	{
		this.Reload(row);
	}
	
	public int ID {get; private set;}
	public int recharge {get; private set;}
	public string red_packet {get; private set;}
	public string red_packet2 {get; private set;}
	public string describe {get; private set;}
	public int skip_id {get; private set;}
	public string date_type {get; private set;}
	
	internal void Reload( TableML.TableFileRow row )
	{
		this.ID = row.Get_int(row.Values[0], string.Empty);
		// Column order must match the file: 1 is recharge, 2 and 3 are the two red_packet strings,
		// and 6 is date_type.
		this.recharge = row.Get_int(row.Values[1], string.Empty);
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
