/*
 * Declares WxShare as a FrameWork.Singleton of itself, adding no members.
 */
using UnityEngine;

namespace WxSdk{
	public class WxShare : FrameWork.Singleton<WxShare> {

	}
}
