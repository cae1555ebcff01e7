/*
 * Declares WxPay as a FrameWork.Singleton of itself, adding no members.
 */
using UnityEngine;

namespace WxSdk{
	public class WxPay : FrameWork.Singleton<WxPay> {

	}
}
