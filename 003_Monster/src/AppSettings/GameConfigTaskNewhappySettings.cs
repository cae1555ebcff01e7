/*
 * Serves the rows of task_newhappy.k from a dictionary keyed by the integer in column 0.
 * GetInstance loads the file on first use and treats a repeated key as an error, while ReloadAll
 * and ReloadAllWithString reload with repeated keys overwriting the same row object. After each
 * load ReloadCount goes up, OnReload runs and the row count is logged. GetAll yields typed
 * GameConfigTaskNewhappySetting values, so callers need no cast.
 */
namespace AppSettings {

public class GameConfigTaskNewhappySettings : KEngine.Modules.IReloadableSettings
{
	public static readonly string[] TabFilePaths = new string[]{
		"GameConfig/task_newhappy.k",
	};
	
	internal static GameConfigTaskNewhappySettings _instance = new GameConfigTaskNewhappySettings();
	
	public static System.Action OnReload;
	
	/// <summary>
	/// Holds one row object per key for the life of the instance; reloads change rows in place and
	/// never clear it.
	/// </summary>
	System.Collections.Generic.Dictionary<int, GameConfigTaskNewhappySetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskNewhappySetting>();
	
	private GameConfigTaskNewhappySettings() {}
	
	public static int ReloadCount { get; private set; }
	
	public static GameConfigTaskNewhappySettings GetInstance()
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
		// The string is parsed as the table itself in place of the file, with the same in-place
		// update rules as ReloadAll.
		this._ReloadAll(false, context);
	}
	
	void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent=null)
	{
		for (int i = 0; i < TabFilePaths.Length; i++)
		{
			string path = TabFilePaths[i];
			
			// The table file is disposed when the loop over its rows ends, including when a
			// duplicate key throws.
			using (var tableFile = (null == customContent
				? KEngine.Modules.SettingModule.Get( path )
				: TableML.TableFile.LoadFromString( customContent )))
			{
				foreach (TableML.TableFileRow tableRow in tableFile)
				{
					int primaryKey = GameConfigTaskNewhappySetting.ParsePrimaryKey(tableRow);
					
					GameConfigTaskNewhappySetting row;
					
					if (!this._dict.TryGetValue(primaryKey, out row))
					{
						row = new GameConfigTaskNewhappySetting(tableRow);
						
						this._dict[row.ID] = row;
					}
					else
					{
						// Duplicates throw only on the lazy first load; a throw leaves the rows
						// read so far in the dictionary while ReloadCount stays 0.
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
	
	/// <summary>
	/// Typed, unlike GetEnumerator, which hands back the untyped dictionary value enumerator.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<GameConfigTaskNewhappySetting> GetAll()
	{
		foreach (GameConfigTaskNewhappySetting row in GetInstance()._dict.Values)
			yield return row;
	}
	
	public static System.Collections.IEnumerator GetEnumerator()
	{
		return GetInstance()._dict.Values.GetEnumerator();
	}
	
	public static GameConfigTaskNewhappySetting Get(int primaryKey)
	{
		GameConfigTaskNewhappySetting row;
		
		if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			return row;
		
		// A missing key gives null, not an exception.
		return null;
	}
}

public class GameConfigTaskNewhappySetting : TableML.TableRowFieldParser
{
	internal GameConfigTaskNewhappySetting( TableML.TableFileRow row )
	{
		// The constructor defers to Reload, so the first parse and later reloads share one code
		// path.
		this.Reload(row);
	}
	
	public int ID {get; private set;}
	public string icon {get; private set;}
	public int login_day {get; private set;}
	public int pre_id {get; private set;}
	public int post_id {get; private set;}
	public string title {get; private set;}
	public string achieve_conditicon {get; private set;}
	public int achieve_condition_type {get; private set;}
	public string achieve_condition_param1s {get; private set;}
	public int achieve_condition_param2s {get; private set;}
	public int rewards1 {get; private set;}
	public int rewards2 {get; private set;}
	public int item1_id {get; private set;}
	public int item1_num {get; private set;}
	public int item2_id {get; private set;}
	public int item2_num {get; private set;}
	public string desc {get; private set;}
	public int skip_id {get; private set;}
	public string date_type {get; private set;}
	
	internal void Reload( TableML.TableFileRow row )
	{
		// Nineteen positional reads, indices 0 to 18; inserting a column in the file shifts every
		// later field.
		this.ID = row.Get_int(row.Values[0], string.Empty);
		this.icon = row.Get_string(row.Values[1], string.Empty);
		this.login_day = row.Get_int(row.Values[2], string.Empty);
		this.pre_id = row.Get_int(row.Values[3], string.Empty);
		this.post_id = row.Get_int(row.Values[4], string.Empty);
		this.title = row.Get_string(row.Values[5], string.Empty);
		this.achieve_conditicon = row.Get_string(row.Values[6], string.Empty);
		this.achieve_condition_type = row.Get_int(row.Values[7], string.Empty);
		this.achieve_condition_param1s = row.Get_string(row.Values[8], string.Empty);
		this.achieve_condition_param2s = row.Get_int(row.Values[9], string.Empty);
		this.rewards1 = row.Get_int(row.Values[10], string.Empty);
		this.rewards2 = row.Get_int(row.Values[11], string.Empty);
		this.item1_id = row.Get_int(row.Values[12], string.Empty);
		this.item1_num = row.Get_int(row.Values[13], string.Empty);
		this.item2_id = row.Get_int(row.Values[14], string.Empty);
		this.item2_num = row.Get_int(row.Values[15], string.Empty);
		this.desc = row.Get_string(row.Values[16], string.Empty);
		this.skip_id = row.Get_int(row.Values[17], string.Empty);
		this.date_type = row.Get_string(row.Values[18], string.Empty);
	}

	/// <summary>
	/// Must read the same column that Reload assigns to ID, or rows would be stored under a key
	/// other than the one looked up.
	/// </summary>
	public static int ParsePrimaryKey(TableML.TableFileRow row)
	{
		int ID = row.Get_int(row.Values[0], string.Empty);
		return ID;
	}

}
}
