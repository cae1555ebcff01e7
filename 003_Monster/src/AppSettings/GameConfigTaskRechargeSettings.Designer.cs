#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRecharge配置表
	///</summary>
	public static partial class GameConfigTaskRechargeSettings {
		
		/// <summary>
		///获取GameConfigTaskRecharge配置表
		///</summary>
		public static ITable<GameConfigTaskRechargeSetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRechargeSetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRecharge配置表
		///</summary>
		public static ITable<GameConfigTaskRechargeSetting> loadSetting(System.Action<GameConfigTaskRechargeSetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRechargeSetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRecharge配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRechargeSetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRechargeSetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRechargeSetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRechargeSetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRechargeSetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRechargeSetting[] GetAll(Predicate<GameConfigTaskRechargeSetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRechargeSetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRechargeSetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRechargeSetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
