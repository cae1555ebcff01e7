/*
 * Declares WxLogin as a FrameWork.Singleton of itself; login runs no code and never calls its
 * callback.
 */
using UnityEngine;
using System;

using cn.sharesdk.unity3d;
using GameCommonSdk;

namespace WxSdk{	
	public class WxLogin : FrameWork.Singleton<WxLogin> {
		private ShareSDK shareSdk;

		public void login(Action loginCallback) {

		}

	}
}
