#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskGoodluckMonth配置表
	///</summary>
	public static partial class GameConfigTaskGoodluckMonthSettings {
		
		/// <summary>
		///获取GameConfigTaskGoodluckMonth配置表
		///</summary>
		public static ITable<GameConfigTaskGoodluckMonthSetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskGoodluckMonthSetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskGoodluckMonth配置表
		///</summary>
		public static ITable<GameConfigTaskGoodluckMonthSetting> loadSetting(System.Action<GameConfigTaskGoodluckMonthSetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskGoodluckMonthSetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskGoodluckMonth配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskGoodluckMonthSetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskGoodluckMonthSetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckMonthSetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskGoodluckMonthSetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckMonthSetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskGoodluckMonthSetting[] GetAll(Predicate<GameConfigTaskGoodluckMonthSetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckMonthSetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskGoodluckMonthSetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskGoodluckMonthSetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
