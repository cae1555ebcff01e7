/*
 * Drives the phone-binding panel: the player types a number and requests an SMS code, then enters
 * the code, and once the server accepts it the panel closes and a reward sized by config entry 10
 * is shown. The view registers itself as PlayerInfoCtrl.bindView for its lifetime. The resend
 * countdown is kept in that controller's resendTime, so showCd only renders whatever value the
 * controller holds.
 */
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class BindingPhoneView : View
	{
		public GameObject bindingBtn;
		public GameObject getCodeBtn;
		public InputField phoneField;
		public InputField codeField;
		public Text timeText;
		public Text bindingNum;
		static System.Action<bool> atr;

		protected override void Awake ()
		{
			base.Awake ();
			onEvent (E_Cmd.getSmsCode, getSmsCode);
			onEvent (E_Cmd.confirmBinding, bindingPhone);
			onEvent ((int)E_Cmd.refreshPlayer, refreshView);
			// Lets code holding PlayerInfoCtrl reach this view; OnDestroy sets it back to null so
			// the controller keeps no reference to a destroyed view.
			Controller<PlayerInfoCtrl>.Self.bindView = this;
			initView ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			Controller<PlayerInfoCtrl>.Self.bindView = null;
		}

		void refreshView ()
		{
			// Both buttons show only while smsVerify is 0; any other value hides them.
			bindingBtn.SetActive (Model<PlayerModel>.Self.Vo.smsVerify == 0);
			getCodeBtn.SetActive (Model<PlayerModel>.Self.Vo.smsVerify == 0);
		}

		void initView ()
		{
			timeText.gameObject.SetActive (false);
			// The amount shown is read from config entry 10, the same entry bindingPhone passes to
			// showRewardItem on success.
			var conf = GameConfigConfigSettings.Get (10);
			bindingNum.text = conf.value.ToString ();
			// If the panel is reopened while resendTime from an earlier request is still above
			// zero, the countdown text is shown again.
			showCd ();
		}

		void getSmsCode ()
		{
			// A new request is refused while the shared countdown is running, before the phone
			// field is read.
			if (Controller<PlayerInfoCtrl>.Self.resendTime > 0) {
				Singleton<UIManager>.Self.popTip ("请求过于频繁，请稍后再试");
				return;
			}
			Controller<PlayerInfoCtrl>.Self.phoneNum = phoneField.text;
			// Length is the only check, so any 11-character text passes. It is stored on the
			// controller even when the check fails.
			if (Controller<PlayerInfoCtrl>.Self.phoneNum.Length == 11) {
				sendMsg ("Index/Setting/sendSms", isErr => {
					if (!isErr) {
						// The countdown starts at 60 only after a request that did not fail.
						// showCd runs once here to show that starting value.
						Controller<PlayerInfoCtrl>.Self.resendTime = 60;
						showCd ();
					}
				}, "phone", Controller<PlayerInfoCtrl>.Self.phoneNum);
			} else {
				Singleton<UIManager>.Self.popTip ("号码错误，请输入正确的手机号");
			}
		}

		void bindingPhone ()
		{
			// Only a length of exactly 4 is required; the characters are not checked.
			if (codeField.text.Length == 4) {
				Controller<PlayerInfoCtrl>.Self.smsCode = codeField.text;
				sendMsg ("Index/Setting/verifySms", isErr => {
					if (!isErr) {
						Singleton<UIManager>.Self.closeModule ();
						var conf = GameConfigConfigSettings.Get (10);
						Model<BagModel>.Self.showRewardItem (101, conf.value);
					}
				}, "code", Controller<PlayerInfoCtrl>.Self.smsCode);
			} else {
				Singleton<UIManager>.Self.popTip ("验证码错误，请输入正确的验证码");
			}
		}

		public void showCd ()
		{
			if (Controller<PlayerInfoCtrl>.Self.resendTime > 0) {
				timeText.gameObject.SetActive (true);
				timeText.text = Controller<PlayerInfoCtrl>.Self.resendTime + "s后可重新获取";
			}  else {
				timeText.gameObject.SetActive (false);
			}
		}
	}
}
