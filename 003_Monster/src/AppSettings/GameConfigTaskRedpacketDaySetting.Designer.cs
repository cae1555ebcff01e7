#pragma warning disable 1591

namespace AppSettings {
	
	/// <summary>
	///GameConfigTaskRedpacketDay配置访问器
	///</summary>
	public partial class GameConfigTaskRedpacketDaySetting : global::GameFramework.Table.SettingBase {
		
		/// <summary>
		///任务id。如果没做过，继续本任务即可。
		///</summary>
		public int ID;
		
		/// <summary>
		///任务名字
		///</summary>
		public string task_name;
		
		/// <summary>
		///任务开启时间
		///</summary>
		public int topen_time;
		
		/// <summary>
		///任务结束时间
		///</summary>
		public int tclose_time;
		
		/// <summary>
		///指向的成就ID，成就ID的名称为lv_name#XX#lv_id，表示做到第XX次。如果此任务不需要在成就界面显示则填0
		///</summary>
		public int mission_lv_id;
		
		/// <summary>
		///达成条件类型
		///</summary>
		public int condition_type;
		
		/// <summary>
		///条件1描述
		///</summary>
		public string condition_desc;
		
		/// <summary>
		///达成条件参数。如果需要次数多的话，请在指向的成就中配置
		///</summary>
		public int relative;
		
		/// <summary>
		///是否有进度条
		///</summary>
		public int show_progress;
		
		/// <summary>
		///描述条件
		///</summary>
		public string describe;
		
		/// <summary>
		///任务图片
		///</summary>
		public string pic;
		
		/// <summary>
		///红包值（只能是奖励物品）
		///</summary>
		public string red_packet;
		
		/// <summary>
		///奖励类型
		///</summary>
		public int reward_type;
		
		/// <summary>
		///奖励类型
		///</summary>
		public int skip_id;
		
		/// <summary>
		///是否强制弹奖励提示
		///</summary>
		public int show_reward;
		
	}
}

#pragma warning restore 1591
