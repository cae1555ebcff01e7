/*
 * Holds a WeChat login result as a plain value object, with a model that owns one instance of it
 * in Vo. setWxUserData overwrites the login fields of that instance together. Callers then read
 * them back through Vo.
 */
using UnityEngine;
using FrameWork;
namespace DefaultNamespace
{
	public class WeChatUserModelVo
	{
		public  int                      expiresIn;                  // 认证有效期
		public  string                 userID;                       // 第三方平台自己的用户ID
		public  string                 unionID;                    // 第三方平台QQ的Union ID 
		public  long 				   expiresTime;                  // 本次认证时效性
		public  string                 userName;                     // 用户名称
		public  string                 openID;                       // 为每个应用生成的openid
		public  string                 userIcon;                     // 用户头像URL
		public  string                 token;						// 第三方平台accesstoken用户口令
		// 是否是在unity
		public bool isUnityEditor;
	}


}

namespace Monster.SdkInfo{
	public class WeChatUserModel : Model<WeChatUserModel>
	{

		public DefaultNamespace.WeChatUserModelVo Vo = new DefaultNamespace.WeChatUserModelVo(); 

		/// <summary>
		/// Each call replaces all eight login fields at once. isUnityEditor is not set here, so it
		/// keeps its earlier value, which is false by default.
		/// </summary>
		public void setWxUserData(int expiresIn,string userID,string unionID,long expiresTime,string userName,string openID,string userIcon,string token){
			Vo.expiresIn = expiresIn;
			Vo.userID = userID;
			Vo.unionID = unionID;
			Vo.expiresTime = expiresTime;
			Vo.userName = userName;
			Vo.openID = openID;
			Vo.userIcon = userIcon;
			Vo.token = token;
		}	
	}
}
