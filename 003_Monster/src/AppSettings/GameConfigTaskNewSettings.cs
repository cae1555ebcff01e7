/*
 * Holds the rows of task_new.k in a dictionary keyed by the integer ID in column 0, behind static
 * Get, GetAll and GetEnumerator calls that each go through GetInstance. The first GetInstance call
 * loads the file and rejects repeated keys; ReloadAll and ReloadAllWithString load again,
 * refreshing rows whose key already exists and adding new ones. Every load ends by raising
 * ReloadCount, invoking OnReload and logging the row count. GameConfigTaskNewSetting maps the
 * sixteen columns of a row onto properties.
 */
namespace AppSettings {

public class GameConfigTaskNewSettings : KEngine.Modules.IReloadableSettings
{
	public static readonly string[] TabFilePaths = new string[]{
		"GameConfig/task_new.k",
	};
	
	/// <summary>
	/// Created once when the type initialises; the private constructor keeps it the only instance.
	/// </summary>
	internal static GameConfigTaskNewSettings _instance = new GameConfigTaskNewSettings();
	
	public static System.Action OnReload;
	
	System.Collections.Generic.Dictionary<int, GameConfigTaskNewSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskNewSetting>();
	
	private GameConfigTaskNewSettings() {}
	
	public static int ReloadCount { get; private set; }
	
	public static GameConfigTaskNewSettings GetInstance()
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
				// Each row is keyed and checked before being built, so a repeated key never
				// produces a second object.
				foreach (TableML.TableFileRow tableRow in tableFile)
				{
					int primaryKey = GameConfigTaskNewSetting.ParsePrimaryKey(tableRow);
					
					GameConfigTaskNewSetting row;
					
					if (!this._dict.TryGetValue(primaryKey, out row))
					{
						row = new GameConfigTaskNewSetting(tableRow);
						
						// row.ID and primaryKey come from the same Get_int call on column 0, so
						// the row is stored under the key that was looked up.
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
		// OnReload is one static delegate, so a listener also fires after the first load that
		// GetInstance triggers.
		if (OnReload != null)
			OnReload();
		
		KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
	}
	
	public static System.Collections.IEnumerable GetAll()
	{
		foreach (GameConfigTaskNewSetting row in GetInstance()._dict.Values)
			yield return row;
	}
	
	public static System.Collections.IEnumerator GetEnumerator()
	{
		return GetInstance()._dict.Values.GetEnumerator();
	}
	
	public static GameConfigTaskNewSetting Get(int primaryKey)
	{
		GameConfigTaskNewSetting row;
		
		// Every lookup passes through GetInstance, so the first Get may read and parse the whole
		// file.
		if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			return row;
		
		return null;
	}
}

public class GameConfigTaskNewSetting : TableML.TableRowFieldParser
{
	internal GameConfigTaskNewSetting( TableML.TableFileRow row )
	{
		this.Reload(row);
	}
	
	public int ID {get; private set;}
	public string icon {get; private set;}
	public int account_level {get; private set;}
	public int pre_id {get; private set;}
	public int post_id {get; private set;}
	public string title {get; private set;}
	public string achieve_conditicon {get; private set;}
	public int achieve_condition_type {get; private set;}
	public string achieve_condition_param1s {get; private set;}
	public int achieve_condition_param2s {get; private set;}
	public int item1_id {get; private set;}
	public int item1_num {get; private set;}
	public int item2_id {get; private set;}
	public int item2_num {get; private set;}
	public string desc {get; private set;}
	public int skip_id {get; private set;}
	
	internal void Reload( TableML.TableFileRow row )
	{
		// Values is indexed from 0 to 15, so a row with fewer than sixteen columns fails here, and
		// the order must match the file.
		this.ID = row.Get_int(row.Values[0], string.Empty);
		this.icon = row.Get_string(row.Values[1], string.Empty);
		this.account_level = row.Get_int(row.Values[2], string.Empty);
		this.pre_id = row.Get_int(row.Values[3], string.Empty);
		this.post_id = row.Get_int(row.Values[4], string.Empty);
		this.title = row.Get_string(row.Values[5], string.Empty);
		this.achieve_conditicon = row.Get_string(row.Values[6], string.Empty);
		this.achieve_condition_type = row.Get_int(row.Values[7], string.Empty);
		this.achieve_condition_param1s = row.Get_string(row.Values[8], string.Empty);
		this.achieve_condition_param2s = row.Get_int(row.Values[9], string.Empty);
		this.item1_id = row.Get_int(row.Values[10], string.Empty);
		this.item1_num = row.Get_int(row.Values[11], string.Empty);
		this.item2_id = row.Get_int(row.Values[12], string.Empty);
		this.item2_num = row.Get_int(row.Values[13], string.Empty);
		this.desc = row.Get_string(row.Values[14], string.Empty);
		this.skip_id = row.Get_int(row.Values[15], string.Empty);
	}

	public static int ParsePrimaryKey(TableML.TableFileRow row)
	{
		// Reads only column 0 so the loader can find an existing row without parsing the rest.
		int ID = row.Get_int(row.Values[0], string.Empty);
		return ID;
	}

}
}
