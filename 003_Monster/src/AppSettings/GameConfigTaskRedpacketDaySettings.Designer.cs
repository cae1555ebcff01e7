#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRedpacketDay配置表
	///</summary>
	public static partial class GameConfigTaskRedpacketDaySettings {
		
		/// <summary>
		///获取GameConfigTaskRedpacketDay配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketDaySetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDaySetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacketDay配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketDaySetting> loadSetting(System.Action<GameConfigTaskRedpacketDaySetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRedpacketDaySetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacketDay配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRedpacketDaySetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDaySetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDaySetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketDaySetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDaySetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketDaySetting[] GetAll(Predicate<GameConfigTaskRedpacketDaySetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDaySetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketDaySetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDaySetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
