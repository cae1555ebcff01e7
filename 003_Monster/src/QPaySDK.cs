/*
 * Connects Unity to the current Android activity for payments and install-parent data, and also
 * receives the activity's callbacks. Awake registers the instance in GameConfig, so other code
 * reaches it there. getOpenInstallData either applies a cached parent ID at once or asks the
 * activity and keeps the callback until installFormUidCallBack arrives. Both payment callbacks
 * finish by asking the shop model to sendId(0).
 */
using System;
using UnityEngine;
using Monster;

public class QPaySDK : MonoBehaviour
{
	private bool _isFirstOpen;
	private const string openKey="firstOpen";
	private Action getOpenInstallDataCb;
	void Awake()
	{
		_isFirstOpen = PlayerPrefs.GetInt (openKey) > 0;
		Monster.GameConfig.qpaysdk=this;
	}
	/// <summary>
	/// Remembers the rechargeId that wechatPayCallback last handled. It starts empty.
	/// </summary>
	private string preWechatPayId = string.Empty;
	public void aliPay(string payinfo){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("payAli", payinfo);
	}
	private string getOpeninstallParamsKey(){
		return "getOpeninstallParamsKey";
	}
	/// <summary>
	/// If a parent ID was saved earlier, it is applied and cb runs synchronously. Otherwise cb is
	/// held in getOpenInstallDataCb and runs only once the activity calls installFormUidCallBack.
	/// </summary>
	public void getOpenInstallData(Action cb)
	{
        string playerparent= GamePlayerPrefs.GetString(getOpeninstallParamsKey (), string.Empty);
        if (!string.IsNullOrEmpty(playerparent)) {
            FrameWork.Model<PlayerModel>.Self.playerParent = playerparent;
            Debug.LogError("openinstall==============="+playerparent);
            cb();
        } else {
            getOpenInstallDataCb = cb;
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("getOpenInstallData");
        }
	}

	public void wechatPay(string appId, string partnerId, string prepayId, string nonceStr, string timeStamp, string packageValue, string sign, string sign2)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("payWechat", appId, partnerId, prepayId, nonceStr, timeStamp, packageValue, sign, sign2);
	}

	public void installFormUidCallBack(string uid){
        // A null or empty uid becomes "local", so the saved value is never empty and the next
        // getOpenInstallData takes the cached path.
        if (string.IsNullOrEmpty(uid))
        {
            uid = "local";
        }
		GamePlayerPrefs.SetString("installFormUidCallBack",uid);
        GamePlayerPrefs.SetString(getOpeninstallParamsKey(), uid);
		FrameWork.Model<PlayerModel>.Self.playerParent = uid;
		// Relies on getOpenInstallData having stored a callback before the activity answers.
		getOpenInstallDataCb();
	}

	public void wechatPayCallback(string result){
		// If a callback repeats while the shop's rechargeId is unchanged, it returns early, so
		// sendId(0) runs once per recharge.
		if (FrameWork.Model<ShopModel>.Self.Vo.rechargeId == preWechatPayId) {
			return;
		}
		preWechatPayId = FrameWork.Model<ShopModel>.Self.Vo.rechargeId;
		Debug.LogError ("wechatPayCallback to unity");
		FrameWork.Model<ShopModel> .Self.sendId(0);
	}

	public void aliPayCallback(string result){
		Debug.LogError ("aliPayCallback to unity");
		FrameWork.Model<ShopModel> .Self.sendId(0);
	}

	public void txAdsCallback(string result){
		// result must be an integer string, since int.Parse throws on anything else.
		FrameWork.Core.EventManager.dispatchEvent(GameEvent.VIEW_TX_VIDEO, int.Parse(result));
	}

}
