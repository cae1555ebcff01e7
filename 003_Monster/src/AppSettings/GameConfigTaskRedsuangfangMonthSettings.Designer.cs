#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRedsuangfangMonth配置表
	///</summary>
	public static partial class GameConfigTaskRedsuangfangMonthSettings {
		
		/// <summary>
		///获取GameConfigTaskRedsuangfangMonth配置表
		///</summary>
		public static ITable<GameConfigTaskRedsuangfangMonthSetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangMonthSetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedsuangfangMonth配置表
		///</summary>
		public static ITable<GameConfigTaskRedsuangfangMonthSetting> loadSetting(System.Action<GameConfigTaskRedsuangfangMonthSetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRedsuangfangMonthSetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedsuangfangMonth配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRedsuangfangMonthSetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangMonthSetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangMonthSetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedsuangfangMonthSetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangMonthSetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedsuangfangMonthSetting[] GetAll(Predicate<GameConfigTaskRedsuangfangMonthSetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangMonthSetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedsuangfangMonthSetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangMonthSetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
