#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRedpacketDayLucky配置表
	///</summary>
	public static partial class GameConfigTaskRedpacketDayLuckySettings {
		
		/// <summary>
		///获取GameConfigTaskRedpacketDayLucky配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketDayLuckySetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDayLuckySetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacketDayLucky配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketDayLuckySetting> loadSetting(System.Action<GameConfigTaskRedpacketDayLuckySetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRedpacketDayLuckySetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacketDayLucky配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRedpacketDayLuckySetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDayLuckySetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDayLuckySetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketDayLuckySetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDayLuckySetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketDayLuckySetting[] GetAll(Predicate<GameConfigTaskRedpacketDayLuckySetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDayLuckySetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketDayLuckySetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketDayLuckySetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
