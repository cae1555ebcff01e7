#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskHonourDay配置表
	///</summary>
	public static partial class GameConfigTaskHonourDaySettings {
		
		/// <summary>
		///获取GameConfigTaskHonourDay配置表
		///</summary>
		public static ITable<GameConfigTaskHonourDaySetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskHonourDaySetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskHonourDay配置表
		///</summary>
		public static ITable<GameConfigTaskHonourDaySetting> loadSetting(System.Action<GameConfigTaskHonourDaySetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskHonourDaySetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskHonourDay配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskHonourDaySetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskHonourDaySetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourDaySetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskHonourDaySetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourDaySetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskHonourDaySetting[] GetAll(Predicate<GameConfigTaskHonourDaySetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourDaySetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskHonourDaySetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourDaySetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
