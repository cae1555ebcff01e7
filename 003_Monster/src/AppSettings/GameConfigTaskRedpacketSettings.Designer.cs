#pragma warning disable 1591

namespace AppSettings {
	using System;
	using GameFramework;
	using GameFramework.Resource;
	using GameFramework.Table;
	
	
	/// <summary>
	///GameConfigTaskRedpacket配置表
	///</summary>
	public static partial class GameConfigTaskRedpacketSettings {
		
		/// <summary>
		///获取GameConfigTaskRedpacket配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketSetting> settings {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketSetting>();
			}
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacket配置表
		///</summary>
		public static ITable<GameConfigTaskRedpacketSetting> loadSetting(System.Action<GameConfigTaskRedpacketSetting> callback) {
			return GameEntry.Configs.LoadTable<GameConfigTaskRedpacketSetting>(callback);
		}
		
		/// <summary>
		///随时加载GameConfigTaskRedpacket配置表
		///</summary>
		public static void LoadSetting(int priority, LoadResourceCallbacks loadResourceCallbacks, object userData) {
			GameEntry.Configs.LoadConfig<GameConfigTaskRedpacketSetting>(priority, loadResourceCallbacks, userData);
		}
		
		/// <summary>
		///获取配置行数
		///</summary>
		public static int Count {
			get {
				return GameEntry.Configs.GetTable<GameConfigTaskRedpacketSetting>().Count;
			}
		}
		
		/// <summary>
		///检查配置是否存在
		///</summary>
		public static bool HasSetting(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketSetting>().HasValue(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketSetting Get(int ID) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketSetting>().Find(x => (true)
							 && (x.ID == ID));
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketSetting[] GetAll(Predicate<GameConfigTaskRedpacketSetting> condition) {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketSetting>().FindAll(condition);
		}
		
		/// <summary>
		///获取配置项
		///</summary>
		public static GameConfigTaskRedpacketSetting[] GetAll() {
			return GameEntry.Configs.GetTable<GameConfigTaskRedpacketSetting>().GetAll();
		}
		
	}
}

#pragma warning restore 1591
