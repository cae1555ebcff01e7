/*
 * Stores a verification code set by setSmsCode and drives a scrolling server-notice banner.
 * UPDATE_GAME_SYS_INFO messages, subscribed in init, store the text and switch the banner on or
 * off through _isShow. showSystemTip fills the UI object it is given, scrolls the text and sets a
 * timer, and clearObj closes and destroys the object.
 */
using FrameWork;
using System.Collections.Generic;
using Monster;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class SmsModel:Model<SmsModel>
	{
		
		public int smsCode;
		
		private string _msg;
		private bool _isShow;
		private GameObject _tipObj;
		private int _timerId;
		public SmsModel()
		{
		}
		public override void init<V>(string[] msgIds)
		{
			base.init<V>(msgIds);
			onMsg("UPDATE_GAME_SYS_INFO", readInfo);
		}

		public void setSmsCode(int code)
		{
			smsCode = code;
			Debug.LogError("收到服务器下发的验证码");
		}
		
		public void readInfo(Dictionary<string, string> dict)
		{
			_msg = dict["server_msg"];
			// Both keys must be present and the status must be numeric. A status of "1" pops the
			// banner once, and "0" removes a shown one.
			var isShow = int.Parse(dict["server_msg_status"]) > 0;
			if (isShow)
			{
				if (!_isShow)
				{
					UIManager.Self.popSystemTip();
					_isShow = true;
				}
			}
			else	if (_isShow)
			{
				clearObj();
			}
		}

		public void showSystemTip(GameObject uiObj)
		{
			_tipObj = uiObj;
			// A notice withdrawn before the UI object arrived is closed at once.
			if (!_isShow)
			{
				clearObj();
				return;
			}
			GameObject.DontDestroyOnLoad(uiObj);
			var tips = uiObj.F<Text>("bg/mask/tips");
			tips.text = _msg;
			var time = 10f;
			// The 10 s timer equals the tween time, so clearObj runs as the text ends its
			// 1200-unit leftward scroll.
			_timerId = Timer.create(clearObj, time);
			var pos = tips.transform.localPosition;
			pos = new Vector3(pos.x - 1200, pos.y, pos.z);
			iTween.MoveTo(tips.gameObject,
				iTween.Hash("position", pos, "time", time, "islocal", true, "easetype",
					iTween.EaseType.linear));
		}

		private void clearObj()
		{
			Timer.cancle(_timerId);
			if (_tipObj != null)
			{
				KEngine.UI.UIModule.Instance.CloseWindow("SystemTip");
				var tips = _tipObj.F<Text>("bg/mask/tips");
				iTween.Stop(tips.gameObject);
				GameObject.Destroy(_tipObj);
				_tipObj = null;
			}
			_isShow = false;
		}
	}
}
