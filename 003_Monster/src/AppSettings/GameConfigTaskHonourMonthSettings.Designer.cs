#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskHonourMonth配置表
	///</summary>
	public static partial class GameConfigTaskHonourMonthSettings {
		
		/// <summary>
		///获取GameConfigTaskHonourMonth配置表
		///</summary>
		public static ITable<GameConfigTaskHonourMonthSetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskHonourMonthSetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskHonourMonth配置表
		///</summary>
		public static ITable<GameConfigTaskHonourMonthSetting> loadSetting(System.Action<GameConfigTaskHonourMonthSetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskHonourMonthSetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskHonourMonth配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskHonourMonthSetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskHonourMonthSetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourMonthSetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskHonourMonthSetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourMonthSetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskHonourMonthSetting[] GetAll(Predicate<GameConfigTaskHonourMonthSetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourMonthSetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskHonourMonthSetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskHonourMonthSetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
