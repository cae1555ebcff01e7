/*
 * Starts WeChat authorization through the ShareSDK component on this GameObject when the
 * BTN_START_LOGIN action fires, then logs the outcome. Start installs the auth callback and
 * registers the action, so that action must not be raised before Start has run.
 */
using UnityEngine;

public class GameWxComponent : MonoBehaviour {

    private cn.sharesdk.unity3d.ShareSDK shareSdk;

	void Start () {
		// Needs a ShareSDK component on this GameObject; without one GetComponent returns null and
		// the next line throws.
		shareSdk = GetComponent<cn.sharesdk.unity3d.ShareSDK>();
        shareSdk.authHandler = OnAuthResultHandler;

		FrameWork.Core.EventManager.addAction("BTN_START_LOGIN",loginBtnClick);
	}

	private void loginBtnClick() {
		Debug.Log("heiheihei@@@@@@@@@@@@@------------@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
		shareSdk.Authorize (cn.sharesdk.unity3d.PlatformType.WeChat);
	}


	private void OnAuthResultHandler (int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, System.Collections.Hashtable result) {
		Debug.Log("heiheihei@@@@@@@@@@@@@ success@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
        print("AAAAAAABBBBBBBBBBBCCCCCCCCCDDDDDDDDDDDDEEEEEEEEEEEEEEEE");
		// Only Success, Fail and Cancel print a status; any other state reaches just the closing
		// log line.
		if (state == cn.sharesdk.unity3d.ResponseState.Success)
		{			
            print ("************ OnAuthResultHandler successfully ***********");
			 print ("authorize success !Platform :" + type);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
		{
			print ("************ Error !***********");
			print ("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
		}
		else if (state == cn.sharesdk.unity3d.ResponseState.Cancel) 
		{
			print ("************cancel !***********");
		}
		Debug.Log ("OnAuthResultHandler-------OnAuthResultHandler");
	}
}
