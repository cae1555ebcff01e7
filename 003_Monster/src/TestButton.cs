/*
 * Connects a ShareSDK component on the same GameObject to WeChat login and reports the
 * authorization result both to the log and to an on-screen Text. Start installs five result
 * callbacks and registers the login action under BTN_START_LOGIN. The action calls Authorize, and
 * ShareSDK later calls OnAuthResultHandler with the outcome. The share, user info, friends and
 * follow callbacks only write a log line.
 */
using UnityEngine;
using UnityEngine.UI; 
using System.Collections;
using cn.sharesdk.unity3d;

public class TestButton : MonoBehaviour
{

	private ShareSDK shareSDK;

	private void showTextStatus(string msg) { 
		// Searches for an active GameObject named GameStatusText on every call; if none is active,
		// or it has no Text component, this line throws.
		GameObject.Find ("GameStatusText").GetComponent<Text>().text = msg;
	}

	void Start () {
		shareSDK = GetComponent<ShareSDK> ();
		shareSDK.authHandler = OnAuthResultHandler;
		shareSDK.shareHandler = OnShareResultHandler;
		shareSDK.showUserHandler = OnGetUserInfoResultHandler;
		shareSDK.getFriendsHandler = OnGetFriendsResultHandler;
		shareSDK.followFriendHandler = OnFollowFriendResultHander;

		Button auth = GetComponent<Button>();
		// Uses the same event name that GameWxComponent registers its login action under.
		FrameWork.Core.EventManager.addAction("BTN_START_LOGIN", WX_LLLLLLLLLLOGIN);
	}


	private void WX_LLLLLLLLLLOGIN() {
		Debug.Log("heiheihei@@@@@@@@@@@@@@@@");
		shareSDK.Authorize(PlatformType.WeChat);
	}

	private void OnAuthResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result) {
		Debug.Log("heihei call succ@@@@@@@@@@@@@@@@@@@@@@@@");
		if (state == ResponseState.Success)
		{
			Debug.Log("heihei call succ@@@@@@@@@@@@@@@@@@@@@@@@---------status");
            print ("************ OnAuthResultHandler successfully ***********");
			print ("authorize success !Platform :" + type);
			showTextStatus("OnAuthResultHandler cccbbb......successfully");
		}
		else if (state == ResponseState.Fail)
		{
			print ("************ Error !***********");
			// A missing stack or msg key reads as null from the Hashtable and concatenates as
			// empty text.
			print ("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
			showTextStatus("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			showTextStatus("************cancel !***********");
			print ("************cancel !***********");
		}
		Debug.Log ("OnAuthResultHandler-------OnAuthResultHandler");
	}

	private void OnShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result) {
		Debug.Log ("OnShareResultHandler--------OnShareResultHandler");
	}

	private void OnGetUserInfoResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result) {
		Debug.Log ("OnGetUserInfoResultHandler--------OnGetUserInfoResultHandler");
	}

	private void OnGetFriendsResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result) {
		Debug.Log ("OnGetFriendsResultHandler--------OnGetFriendsResultHandler");
	}

	private void OnFollowFriendResultHander(int reqID,ResponseState state,PlatformType type,Hashtable result){
		Debug.Log ("OnFollowFriendResultHander--------OnFollowFriendResultHander");
	}
}
