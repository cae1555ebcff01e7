/*
 * Handles real-name verification. It checks that a name was typed and that the ID field holds 18
 * characters, stores both on PlayerInfoCtrl and sends them to the server. On success it closes the
 * module and shows a reward whose amount was read from config entry 10 in initView. The confirm
 * button stays visible while either realName or idCode on the player is empty.
 */
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class IdentifyView : View
	{
		public GameObject confirmBtn;
		public InputField nameField;
		public InputField idCodeField;
		public Text desc;
		int _coinNum;
		protected override void Awake ()
		{
			base.Awake ();
			onEvent (E_Cmd.verifyIdNum, confirmVerify);
			onEvent ((int)E_Cmd.refreshPlayer, refreshView);
			initView ();
		}

		void initView ()
		{
			var conf = GameConfigConfigSettings.Get (10);
			_coinNum = conf.value;
			desc.text = "应国家要求，网络游戏需要实名认证\n实名认证后可获得" + _coinNum + "金币";
		}

		void refreshView ()
		{
			confirmBtn.SetActive (string.IsNullOrEmpty (Model<PlayerModel>.Self.Vo.realName) || string.IsNullOrEmpty (Model<PlayerModel>.Self.Vo.idCode));
		}

		void confirmVerify ()
		{
			if (nameField.text.Length == 0) {
				Singleton<UIManager>.Self.popTip ("姓名不能为空");
				return;
			}
			// Length is the only check on the ID text; its characters are not validated here.
			if (idCodeField.text.Length == 18) {
				Controller<PlayerInfoCtrl>.Self.idCode = idCodeField.text;
				Controller<PlayerInfoCtrl>.Self.realName = nameField.text;
				sendMsg ("Index/Setting/verifyIdcard", isErr => {
					// On a server error a mismatch tip appears and the module stays open, so the
					// player can try again.
					if (isErr) {
						Singleton<UIManager>.Self.popTip ("实名认证失败，请确认姓名跟身份证是否匹配");
					} else {
						Singleton<UIManager>.Self.closeModule ();
						Model<BagModel>.Self.showRewardItem (101, _coinNum);
					}
				}, "id", Controller<PlayerInfoCtrl>.Self.idCode, "name", Controller<PlayerInfoCtrl>.Self.realName);
			} else {
				Singleton<UIManager>.Self.popTip ("请输入正确的身份证号");
			}
		}
	}
}
