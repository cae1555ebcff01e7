/*
 * Declares WxWebSite as a FrameWork.Singleton of itself, adding no members.
 */
using UnityEngine;

namespace WxSdk{
	public class WxWebSite : FrameWork.Singleton<WxWebSite> {

	}
}
