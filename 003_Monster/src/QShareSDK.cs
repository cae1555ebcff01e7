/*
 * Extends the ShareSDK component to handle WeChat login, user-info lookup and content sharing.
 * Start registers the instance in GameConfig and binds the three result handlers, so it must run
 * before any request. loginWechat and getInfoFromWechat each store a callback and then start an
 * asynchronous request. The matching handler copies the platform's auth info into WeChatUserModel
 * and passes openID and token to that callback. loginAuthorize skips the request entirely when a
 * WeChat authorization already exists.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;
using System;
using Monster;
using Monster.SdkInfo;
using FrameWork;
public class QShareSDK : ShareSDK {

	/// <summary>
	/// The callback receives openID and then token. OnAuthResultHandler passes two empty strings
	/// when login fails or is cancelled.
	/// </summary>
	public delegate void LoginCbAction(string openid,string token);

	//登录的缓存
	private LoginCbAction _loginCB;

	//登录的缓存
	private LoginCbAction _getUserCb;

	void Start()
	{
		Monster.GameConfig.sharesdk=this;
		initEvent();
	}

	void initEvent(){
		Debug.LogError (" init the ssdk get user handler, auth handler");
		authHandler = new EventHandler(OnAuthResultHandler);
		showUserHandler = new EventHandler(OnGetUserInfoResultHandler);
		shareHandler = new EventHandler (OnShareResultHandler);
	}

	/// <summary>
	/// Only logs the outcome, and no caller is told the share result.
	/// </summary>
	void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		Debug.LogError ("share succ@@@@@@@@@@@@@@@@@@@@@@@");
		if (state == ResponseState.Success)
		{
			print ("启用share成功，share的结果：");
			print (MiniJSON.jsonEncode(result));
		}
		else if (state == ResponseState.Fail)
		{
			print ("失败");
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("取消");
		}
	}

	public void loginWechat(LoginCbAction cb){
		_loginCB = cb;
		Authorize (PlatformType.WeChat);
	}


	/// <summary>
	/// Returns false when a stored WeChat authorization yields a non-empty openID and loading has
	/// already been started with it. Returns true when the caller still has to log in, which
	/// includes an authorization whose openID is empty. It reaches the SDK through
	/// GameConfig.sharesdk, the instance that Start registers.
	/// </summary>
	public bool loginAuthorize(){
		if (Monster.GameConfig.sharesdk.IsAuthorized(PlatformType.WeChat)) {
			Debug.Log ("authroized user");
			Hashtable userInfo = Monster.GameConfig.sharesdk.GetAuthInfo (PlatformType.WeChat);
			// Every listed key must be present, because calling ToString on a missing Hashtable
			// entry throws. expiresIn and expiresTime must also be numeric for int.Parse and
			// Int64.Parse.
			Model<WeChatUserModel> .Self.setWxUserData(int.Parse(userInfo ["expiresIn"].ToString()),userInfo ["userID"].ToString(),
				userInfo ["unionID"].ToString(),Int64.Parse(userInfo ["expiresTime"].ToString()),userInfo ["userName"].ToString(),
				userInfo ["openID"].ToString(),userInfo ["userIcon"].ToString(),userInfo ["token"].ToString());
			foreach (var key in userInfo.Keys) {
				// Token values are logged as "***", while every other value is logged in full.
				Debug.Log("授权过得 "+key+" value:"+(key.ToString() == "token" ? "***" : userInfo[key]));
			}
			if (!string.IsNullOrEmpty (Model<WeChatUserModel>.Self.Vo.openID)) {
				Singleton<LoadingMgr>.Self.startLoad (E_GameMode.Loading, Model<WeChatUserModel>.Self.Vo.openID,Model<WeChatUserModel>.Self.Vo.token);
				return false;
			}
		}
		return true;
	}

	public void getInfoFromWechat(LoginCbAction cb){
		_getUserCb = cb;
		GetUserInfo (PlatformType.WeChat);
	}

	/// <summary>
	/// On success the stored values come from GetAuthInfo, and result is only logged. On fail or
	/// cancel the handler only logs and never calls _getUserCb, so that caller gets no answer.
	/// </summary>
	void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		Debug.LogError ("get user result callback");
		if (state == ResponseState.Success)
		{
			Debug.Log("callback from user info ");
			Debug.Log (MiniJSON.jsonEncode (result));
			Hashtable userInfo = GetAuthInfo (PlatformType.WeChat);
			Debug.Log ("get user info from call back "+userInfo.Keys.Count);
			foreach (var key in userInfo.Keys) {
				Debug.Log("aucthorize key is "+key+" value:"+(key.ToString() == "token" ? "***" : userInfo[key]));
			}
			Model<WeChatUserModel> .Self.setWxUserData(int.Parse(userInfo ["expiresIn"].ToString()),userInfo ["userID"].ToString(),
				userInfo ["unionID"].ToString(),Int64.Parse(userInfo ["expiresTime"].ToString()),userInfo ["userName"].ToString(),
				userInfo ["openID"].ToString(),userInfo ["userIcon"].ToString(),userInfo ["token"].ToString());
			_getUserCb (Model<WeChatUserModel>.Self.Vo.openID,Model<WeChatUserModel>.Self.Vo.token);
		}
		else if (state == ResponseState.Fail)
		{
			print ("get user info fail");
			print ("fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("user cancle");
		}
	}

	/// <summary>
	/// Unlike the user-info handler, every outcome answers _loginCB. Success passes openID and
	/// token, while fail and cancel fall through to the call with two empty strings.
	/// </summary>
	void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		Debug.Log ("AAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
		Debug.Log ("AAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
		Debug.Log ("AAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
		if (state == ResponseState.Success)
		{
			Debug.Log ("AAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
			print (MiniJSON.jsonEncode(result));

			Hashtable userInfo = GetAuthInfo (PlatformType.WeChat);
			Debug.Log ("userInfo.Keys==========================" + userInfo.Keys.Count);
			foreach (var key in userInfo.Keys) {
				Debug.Log ("ZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZ");
				Debug.Log ("key=>>>>>>>>>>>>>>>>>>>" + key+"========>value:"+(key.ToString() == "token" ? "***" : userInfo[key]));
			}
			Model<WeChatUserModel> .Self.setWxUserData(int.Parse(userInfo ["expiresIn"].ToString()),userInfo ["userID"].ToString(),
				userInfo ["unionID"].ToString(),Int64.Parse(userInfo ["expiresTime"].ToString()),userInfo ["userName"].ToString(),
				userInfo ["openID"].ToString(),userInfo ["userIcon"].ToString(),userInfo ["token"].ToString());
			_loginCB (Model<WeChatUserModel>.Self.Vo.openID,Model<WeChatUserModel>.Self.Vo.token);
			// Returning here keeps the success path from also reaching the empty-string callback
			// below.
			return;
		}
		else if (state == ResponseState.Fail)
		{
			print ("************ Error !***********");
			print ("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("************cancel !***********");
		}
		_loginCB (string.Empty,string.Empty);
	}

	//share
	public void shareToFriend(string title,string desc,string url,PlatformType type,string titleUrl="",string imageUrl=""){
		ShareContent content = new ShareContent ();
		if (imageUrl != string.Empty) {
			content.SetImageUrl(imageUrl);
		}
		if (titleUrl != string.Empty) {
			content.SetTitleUrl (titleUrl);
		}
		content.SetTitle (title);
		content.SetComment (desc);
		content.SetUrl (url);
		content.SetShareType (4);
		content.SetDesc (desc);
		content.SetText (desc);
		ShowShareContentEditor (type, content);
	}

}
