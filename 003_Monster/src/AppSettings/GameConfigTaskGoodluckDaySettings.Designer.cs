#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskGoodluckDay配置表
	///</summary>
	public static partial class GameConfigTaskGoodluckDaySettings {
		
		/// <summary>
		///获取GameConfigTaskGoodluckDay配置表
		///</summary>
		public static ITable<GameConfigTaskGoodluckDaySetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskGoodluckDaySetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskGoodluckDay配置表
		///</summary>
		public static ITable<GameConfigTaskGoodluckDaySetting> loadSetting(System.Action<GameConfigTaskGoodluckDaySetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskGoodluckDaySetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskGoodluckDay配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskGoodluckDaySetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskGoodluckDaySetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckDaySetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskGoodluckDaySetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckDaySetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskGoodluckDaySetting[] GetAll(Predicate<GameConfigTaskGoodluckDaySetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckDaySetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskGoodluckDaySetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckDaySetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
