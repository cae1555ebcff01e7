/*
 * Loads task_newreward.k into a dictionary mapping the integer in column 0 to a row holding one
 * reward string. GetInstance performs the first load with repeated keys rejected; ReloadAll and
 * ReloadAllWithString reload with repeated keys updating the existing row. Each load raises
 * ReloadCount, runs OnReload and logs the count.
 */
namespace AppSettings {

public class GameConfigTaskNewrewardSettings : KEngine.Modules.IReloadableSettings
{
	public static readonly string[] TabFilePaths = new string[]{
		"GameConfig/task_newreward.k",
	};
	
	internal static GameConfigTaskNewrewardSettings _instance = new GameConfigTaskNewrewardSettings();
	
	public static System.Action OnReload;
	
	System.Collections.Generic.Dictionary<int, GameConfigTaskNewrewardSetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskNewrewardSetting>();
	
	private GameConfigTaskNewrewardSettings() {}
	
	public static int ReloadCount { get; private set; }
	
	public static GameConfigTaskNewrewardSettings GetInstance()
	{
		// Only this first load passes true, so duplicate keys are treated as an error on the lazy
		// load alone.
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
		// TabFilePaths holds one entry, so the loop runs once; more paths would merge their rows
		// into the same dictionary.
		for (int i = 0; i < TabFilePaths.Length; i++)
		{
			string path = TabFilePaths[i];
			
			using (var tableFile = (null == customContent
				? KEngine.Modules.SettingModule.Get( path )
				: TableML.TableFile.LoadFromString( customContent )))
			{
				foreach (TableML.TableFileRow tableRow in tableFile)
				{
					int primaryKey = GameConfigTaskNewrewardSetting.ParsePrimaryKey(tableRow);
					
					GameConfigTaskNewrewardSetting row;
					
					if (!this._dict.TryGetValue(primaryKey, out row))
					{
						row = new GameConfigTaskNewrewardSetting(tableRow);
						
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
		
		// Count includes rows kept from earlier loads, since none are removed.
		KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", this.GetType(), Count, ReloadCount);
	}
	
	public static System.Collections.IEnumerable GetAll()
	{
		foreach (GameConfigTaskNewrewardSetting row in GetInstance()._dict.Values)
			yield return row;
	}
	
	public static System.Collections.IEnumerator GetEnumerator()
	{
		// Returns the dictionary's own value enumerator, so it is invalidated if a reload adds
		// keys.
		return GetInstance()._dict.Values.GetEnumerator();
	}
	
	public static GameConfigTaskNewrewardSetting Get(int primaryKey)
	{
		GameConfigTaskNewrewardSetting row;
		
		if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			return row;
		
		return null;
	}
}

public class GameConfigTaskNewrewardSetting : TableML.TableRowFieldParser
{
	internal GameConfigTaskNewrewardSetting( TableML.TableFileRow row )
	{
		this.Reload(row);
	}
	
	public int ID {get; private set;}
	public string reward {get; private set;}
	
	internal void Reload( TableML.TableFileRow row )
	{
		// Two positional columns: 0 is the integer key, 1 the reward text.
		this.ID = row.Get_int(row.Values[0], string.Empty);
		this.reward = row.Get_string(row.Values[1], string.Empty);
	}

	public static int ParsePrimaryKey(TableML.TableFileRow row)
	{
		int ID = row.Get_int(row.Values[0], string.Empty);
		return ID;
	}

}
}
