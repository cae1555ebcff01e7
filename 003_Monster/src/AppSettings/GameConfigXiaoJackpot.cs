/*
 * Loads the xiao_jackpot table: one row per ID holding a bet amount, six float jackpot values and
 * a VIP level. The dictionary is keyed by the column 0 integer. GetInstance loads it lazily on
 * first use and treats a repeated key as an error. ReloadAll and ReloadAllWithString re-read the
 * data into the same instance, refreshing existing rows in place and adding new ones. After each
 * load ReloadCount is increased, OnReload is invoked and the result is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AppSettings
{
	public class GameConfigXiaoJackpotSettings : KEngine.Modules.IReloadableSettings
	{
		public static int ReloadCount { get; private set; }

		public static Action OnReload;

		internal static GameConfigXiaoJackpotSettings _instance = new GameConfigXiaoJackpotSettings();
		
		public static GameConfigXiaoJackpotSettings GetInstance()
		{
			// The first load runs with duplicate checking on. Later explicit reloads run with it
			// off.
			if (ReloadCount == 0)
				_instance._ReloadAll(true);
			return _instance;
		}

		public readonly static string[] TabFilePaths = { "GameConfig/xiao_jackpot.k" };

		// ----------------------------------------------------------------------

		Dictionary<int, GameConfigXiaoJackpotSetting> _dict = new Dictionary<int, GameConfigXiaoJackpotSetting>();

		private GameConfigXiaoJackpotSettings()
		{ }


		/// <summary>
		/// the count of settings
		/// </summary>
		public int Count { get { return _dict.Count; } }
		
		// ----------------------------------------------------------------------

		public void ReloadAll() { _ReloadAll(false); }
			
		/// <summary>
		/// Lets a caller supply table text directly; it replaces the file lookup for every path in
		/// TabFilePaths.
		/// </summary>
		public void ReloadAllWithString(string context) { _ReloadAll(false, context); }

		void _ReloadAll(bool throwWhenDuplicatePrimaryKey, string customContent = null)
		{
			for (int iTabFile = 0; iTabFile < TabFilePaths.Length; ++iTabFile)
			{
				var tabfilePath = TabFilePaths[iTabFile];
				using (TableML.TableFile file = customContent == null ? 
					KEngine.Modules.SettingModule.Get(tabfilePath) : 
					TableML.TableFile.LoadFromString(customContent))
				{
					foreach (TableML.TableFileRow row in file)
					{
						var key = GameConfigXiaoJackpotSetting.ParsePrimaryKey(row);
						GameConfigXiaoJackpotSetting setting;
						if (!_dict.TryGetValue(key, out setting))
						{
							// insert
							setting = new GameConfigXiaoJackpotSetting(row);
							// Keyed by setting.ID, which equals key because both read column 0 as
							// int.
							_dict[setting.ID] = setting;
						}
						else
						{                        
							// update
							if (throwWhenDuplicatePrimaryKey)
								throw new Exception(string.Format("DuplicateKey, Class: {0}, File: {1}, Key: {2}",
									GetType().Name, tabfilePath, key));
							// Here the row refreshes the object already stored under this key. Any
							// row missing from a reload keeps its old values, because nothing is
							// removed.
							setting.Reload(row);
						}
					}
				}
			}
			
			// The count rises before the listeners run, so a listener that reads the table finds it loaded.
			ReloadCount++;
			if (OnReload != null)
				OnReload();

            KEngine.Log.Info("Reload settings: {0}, Row Count: {1}, Reload Count: {2}", GetType(), Count, ReloadCount);
		}

        /// <summary>
        /// Unlike the untyped GetAll in other tables, this returns typed rows. Enumeration is
        /// deferred until the caller starts iterating, and only then does GetInstance run.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GameConfigXiaoJackpotSetting> GetAll()
        {
            foreach (var row in GetInstance()._dict.Values)
                yield return row;
        }

        public static IEnumerator GetEnumerator()
        {
            // This enumerator is untyped and reads the dictionary directly, so changing the
            // dictionary during enumeration affects it.
            return GetInstance()._dict.Values.GetEnumerator();
        }

		public static GameConfigXiaoJackpotSetting Get(int primaryKey)
		{
			GameConfigXiaoJackpotSetting ret;
			if (GetInstance()._dict.TryGetValue(primaryKey, out ret))
				return ret;

			// Missing IDs give null, so callers must check before reading fields.
			return null;
		}
	}


	public class GameConfigXiaoJackpotSetting : TableML.TableRowFieldParser
	{
		internal GameConfigXiaoJackpotSetting(TableML.TableFileRow row)
		{
			Reload(row);
		}
		
		public int ID { get; private set; }
		public int gold_bet { get; private set; }
		public float gold_jackpot3 { get; private set; }
		public float gold_jackpot4 { get; private set; }
		public float gold_jackpot5 { get; private set; }
		public float gold_jackpot6 { get; private set; }
		public float gold_jackpot7 { get; private set; }
		public float gold_jackpot8 { get; private set; }
		public int vip_lvl { get; private set; }
	
		internal void Reload(TableML.TableFileRow row)
		{
			// Example row "7","500","1.5","2","3","4","5","6","2": ID 7, gold_bet 500,
			// gold_jackpot3 1.5 up to gold_jackpot8 6, and vip_lvl 2.
			ID = row.Get_int(row.Values[0]);
			gold_bet = row.Get_int(row.Values[1]);
			gold_jackpot3 = row.Get_float(row.Values[2]);
			gold_jackpot4 = row.Get_float(row.Values[3]);
			gold_jackpot5 = row.Get_float(row.Values[4]);
			gold_jackpot6 = row.Get_float(row.Values[5]);
			gold_jackpot7 = row.Get_float(row.Values[6]);
			gold_jackpot8 = row.Get_float(row.Values[7]);
			vip_lvl = row.Get_int(row.Values[8]);
		}

		public static int ParsePrimaryKey(TableML.TableFileRow row)
		{
			var ret = row.Get_int(row.Values[0]);
			return ret;
		}

	}
}
