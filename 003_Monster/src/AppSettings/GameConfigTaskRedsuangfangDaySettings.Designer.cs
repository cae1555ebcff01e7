#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRedsuangfangDay配置表
	///</summary>
	public static partial class GameConfigTaskRedsuangfangDaySettings {
		
		/// <summary>
		///获取GameConfigTaskRedsuangfangDay配置表
		///</summary>
		public static ITable<GameConfigTaskRedsuangfangDaySetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangDaySetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedsuangfangDay配置表
		///</summary>
		public static ITable<GameConfigTaskRedsuangfangDaySetting> loadSetting(System.Action<GameConfigTaskRedsuangfangDaySetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRedsuangfangDaySetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedsuangfangDay配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRedsuangfangDaySetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangDaySetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangDaySetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedsuangfangDaySetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangDaySetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedsuangfangDaySetting[] GetAll(Predicate<GameConfigTaskRedsuangfangDaySetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangDaySetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedsuangfangDaySetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRedsuangfangDaySetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
