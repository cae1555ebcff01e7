#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRedpacketLucky配置表
	///</summary>
	public static partial class GameConfigTaskRedpacketLuckySettings {
		
		/// <summary>
		///获取GameConfigTaskRedpacketLucky配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketLuckySetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketLuckySetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacketLucky配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketLuckySetting> loadSetting(System.Action<GameConfigTaskRedpacketLuckySetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRedpacketLuckySetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacketLucky配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRedpacketLuckySetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketLuckySetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketLuckySetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketLuckySetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketLuckySetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketLuckySetting[] GetAll(Predicate<GameConfigTaskRedpacketLuckySetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketLuckySetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketLuckySetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketLuckySetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
