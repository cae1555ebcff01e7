/*
 * Loads task_honour_day.k into a dictionary of rows keyed by the integer in column 0 and serves
 * them through static lookups. The first GetInstance call loads the file and throws on a repeated
 * key, while ReloadAll and ReloadAllWithString update matching rows in place. Each finished load
 * raises ReloadCount, fires OnReload and logs the row count. GameConfigTaskHonourDaySetting parses
 * one row by column position.
 */
namespace AppSettings {

public class GameConfigTaskHonourDaySettings : KEngine.Modules.IReloadableSettings
{
	public static readonly string[] TabFilePaths = new string[]{
		"GameConfig/task_honour_day.k",
	};
	
	internal static GameConfigTaskHonourDaySettings _instance = new GameConfigTaskHonourDaySettings();
	
	public static System.Action OnReload;
	
	/// <summary>
	/// Rows are added or updated but never removed, so a key dropped from the file keeps its old
	/// row.
	/// </summary>
	System.Collections.Generic.Dictionary<int, GameConfigTaskHonourDaySetting> _dict = new System.Collections.Generic.Dictionary<int, GameConfigTaskHonourDaySetting>();
	
	private GameConfigTaskHonourDaySettings() {}
	
	public static int ReloadCount { get; private set; }
	
	public static GameConfigTaskHonourDaySettings GetInstance()
	{
		// Zero means no load has finished; if the first load throws, the count stays zero and the
		// next call loads again.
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
	
	/// <summary>
	/// Skips the lazy-load check, so calling it before GetInstance makes this string the first
	/// load, and GetInstance then never reads the file.
	/// </summary>
	public void ReloadAllWithString( string context )
	{
		this._ReloadAll(false, context);
	}
	
	void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent=null)
	{
		for (int i = 0; i < TabFilePaths.Length; i++)
		{
			string path = TabFilePaths[i];
			
			// With custom content the same string stands in for each listed path, yet a
			// duplicate-key message still names the file path.
			using (var tableFile = (null == customContent
				? KEngine.Modules.SettingModule.Get( path )
				: TableML.TableFile.LoadFromString( customContent )))
			{
				foreach (TableML.TableFileRow tableRow in tableFile)
				{
					int primaryKey = GameConfigTaskHonourDaySetting.ParsePrimaryKey(tableRow);
					
					GameConfigTaskHonourDaySetting row;
					
					if (!this._dict.TryGetValue(primaryKey, out row))
					{
						row = new GameConfigTaskHonourDaySetting(tableRow);
						
						this._dict[row.ID] = row;
					}
					else
					{
						if (throwWhenDuplicatePrimaryKey)
							throw new System.Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}", this.GetType().Name, path, primaryKey));
						
						// Updating the existing object keeps references that callers already hold
						// in step with the new values.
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
		foreach (GameConfigTaskHonourDaySetting row in GetInstance()._dict.Values)
			yield return row;
	}
	
	public static System.Collections.IEnumerator GetEnumerator()
	{
		return GetInstance()._dict.Values.GetEnumerator();
	}
	
	public static GameConfigTaskHonourDaySetting Get(int primaryKey)
	{
		GameConfigTaskHonourDaySetting row;
		
		if (GetInstance()._dict.TryGetValue(primaryKey, out row))
			return row;
		
		return null;
	}
}

public class GameConfigTaskHonourDaySetting : TableML.TableRowFieldParser
{
	internal GameConfigTaskHonourDaySetting( TableML.TableFileRow row )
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
	
	internal void Reload( TableML.TableFileRow row )
	{
		// Columns are read by position, so the file needs seven values in this order.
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
