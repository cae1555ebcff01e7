/*
 * The main player info panel. It shows level, exp progress, VIP, power, avatar, ID and identity or
 * binding buttons from PlayerModel, and handles in-place editing of name and signature. Awake
 * registers the view with PlayerInfoCtrl, which keeps the baseline name and sign that edits are
 * compared against and restored from. Several model-change events all funnel into refreshView.
 * Edits are checked against SensitiveWordMgr before the controller's draft is updated and
 * UserInfoModel is asked to send it. Logout tears down UI, cached data, pets, guide state and
 * WeChat authorization before re-initialising the game.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class PlayerInfoView : View
    {
        public Text playerPower;
        public Text vipText;

        public Image icon;
        public Image frame;

        public Text lvText;
        public Text name;
        public Text sign;
        public Image lvProcess;
        public Text processText;
        public Text idText;

        public GameObject bindingBtn;
        public GameObject IdentifyBtn;

        public GameObject changeNameBtn;
        public GameObject keepNameBtn;

        public GameObject changeSignBtn;
        public GameObject keepSignBtn;

        public Button quitBtn;

        public InputField nameField;
        public InputField signField;
        
        protected override void Awake()
        {
            base.Awake();
            // Registering first makes PlayerInfoCtrl.MyView return this view before any refresh
            // runs.
            Controller<PlayerInfoCtrl>.Self.addView(this);
            initEvent();
            refreshView();
            initView();
        }

        private void initEvent()
        {
            onEvent(E_Cmd.refreshPetShop, refreshView);
            onEvent(E_Cmd.refreshHeroInfo, refreshView);
            onEvent(E_Cmd.changeName, activeNameField);
            onEvent(E_Cmd.changeSign, activeSignField);
            onEvent((int)E_Cmd.openContact, openContact);
            onEvent(E_Cmd.keepName, keepName);
            onEvent(E_Cmd.keepSign, keepSign);
            onEvent(E_Cmd.copyIdCode, copyIdCode);
            onEvent((int)E_Cmd.updVipInfo, refreshView);
        }

        private void refreshView()
        {
            // Stores the current name and sign on the controller as the baseline that keepName
            // restores and keepSign compares against.
            Controller<PlayerInfoCtrl>.Self.name = Model<PlayerModel>.Self.Vo.userName;
            Controller<PlayerInfoCtrl>.Self.sign = Model<PlayerModel>.Self.Vo.sign;

            // The identify button stays visible until both realName and idCode are filled in.
            IdentifyBtn.SetActive(string.IsNullOrEmpty(Model<PlayerModel>.Self.Vo.realName) || string.IsNullOrEmpty(Model<PlayerModel>.Self.Vo.idCode));
            bindingBtn.SetActive(Model<PlayerModel>.Self.Vo.smsVerify == 0);

            vipText.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv;
            lvText.text = "Lv" + Model<PlayerModel>.Self.Vo.level;

            double playerExp = Model<PlayerModel>.Self.Vo.exp;
            double lastLvExp = 0;

            // Sums the exp of levels 1 through the current level. Example: level 2 with per-level
            // exp 100 and 200 and player exp 150 gives lastLvExp 300 and neededExp 200. Progress
            // is 200 - (300 - 150) = 50, so the fill is 0.25 and the text reads "50/200". A
            // non-numeric exp config makes long.Parse throw.
            for (int i = 1; i <= Model<PlayerModel>.Self.Vo.level; i++)
            {
                lastLvExp += long.Parse(AppSettings.GameConfigPlayerExpSettings.Get(i).exp);
            }

            double neededExp = double.Parse(AppSettings.GameConfigPlayerExpSettings.Get(Model<PlayerModel>.Self.Vo.level).exp);
            // The fill amount is the exp gained inside the current level (the exp needed for the
            // level minus what is still missing to reach the cumulative total), divided by the
            // exp needed for the current level.
            lvProcess.fillAmount = (float)((neededExp - (lastLvExp - playerExp)) / neededExp);
            processText.text = (neededExp - (lastLvExp - playerExp)) + "/" + neededExp;
            name.text = Model<PlayerModel>.Self.Vo.userName;
            idText.text = Model<PlayerModel>.Self.Vo.longId;

            Model<PlayerModel>.Self.getUserIcon(icon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
            Model<PlayerModel>.Self.getUserIconBorder(frame, Model<PlayerModel>.Self.Vo.avatarBorder);

            // Total power is shortened for display by Functions.convertLongNum2ShortStr, with 4
            // passed as its second argument.
            playerPower.text = Functions.convertLongNum2ShortStr(Model<PlayerModel>.Self.allPower(), 4);
        }

        private void initView()
        {
            quitBtn.onClick.AddListener(back2Login);
        }

        /// <summary>
        /// Switches to edit mode. The label is cleared so only the input field's text and
        /// placeholder show.
        /// </summary>
        private void activeNameField()
        {
            keepNameBtn.SetActive(true);
            changeNameBtn.SetActive(false);
            nameField.enabled = true;
            nameField.placeholder.enabled = true;
            name.text = string.Empty;
        }

        /// <summary>
        /// Leaves edit mode and first restores the label to the stored name. A rejected name
        /// therefore leaves the old name showing and the controller unchanged.
        /// </summary>
        private void keepName()
        {
            keepNameBtn.SetActive(false);
            changeNameBtn.SetActive(true);
            nameField.enabled = false;
            nameField.placeholder.enabled = false;
            name.text = Controller<PlayerInfoCtrl>.Self.name;
            if (Singleton<SensitiveWordMgr>.Self.ContainsSensitiveWord(nameField.text))
            {
                Singleton<UIManager>.Self.popTip("修改名字包含非法字符，修改失败");
                return;
            }
            // The controller is updated before setName is called, and the label is then set from
            // the controller value.
            Controller<PlayerInfoCtrl>.Self.name = nameField.text;
            Model<UserInfoModel>.Self.setName();
            name.text = Controller<PlayerInfoCtrl>.Self.name;
        }

        private void activeSignField()
        {
            keepSignBtn.SetActive(true);
            changeSignBtn.SetActive(false);
            signField.enabled = true;
            signField.placeholder.enabled = true;
            sign.text = string.Empty;
        }

        /// <summary>
        /// Only a parameter of 0 saves. Any other value leaves the sign field in edit mode.
        /// </summary>
        private void keepSign(int intParam)
        {
            if(intParam== 0)
            {
            keepSignBtn.SetActive(false);
            changeSignBtn.SetActive(true);
            signField.enabled = false;
            signField.placeholder.enabled = false;
            if (Singleton<SensitiveWordMgr>.Self.ContainsSensitiveWord(signField.text))
            {
                Singleton<UIManager>.Self.popTip("修改的签名非法字符，修改失败");
                return;
            }
            // The model is called only when the signature actually changed from the baseline set
            // by refreshView.
            if (Controller<PlayerInfoCtrl>.Self.sign != signField.text)
            {
                Controller<PlayerInfoCtrl>.Self.sign = signField.text;
                Model<UserInfoModel>.Self.setSign();
            }
            }
        }

        /// <summary>
        /// 0 copies the player ID. Other values are read as E_ShareCopy and copy the WeChat or QQ
        /// config text. Unmatched values do nothing.
        /// </summary>
        private void copyIdCode(int param)
        {
            if (param == 0)
            {
                Utils.copyText(idText.text);
                Singleton<UIManager>.Self.popTip("成功复制玩家ID到剪切板");
            }
            else if ((E_ShareCopy)param == E_ShareCopy.copyPubishWeb)
            {
                Utils.copyText(Model<GameSysConfigModel>.Self.WeChatConf.value);
                Singleton<UIManager>.Self.popTip("成功复制微信公众号名称");
            }
            else if ((E_ShareCopy)param == E_ShareCopy.copyQQGroup)
            {
                Utils.copyText(Model<GameSysConfigModel>.Self.QQConf.value);
                Singleton<UIManager>.Self.popTip("成功复制QQ群号到剪切板");
            }
        }

        /// <summary>
        /// Only the "WeChatAccount" window is filled in. The label paths are relative to the window
        /// object returned by UIManager.
        /// </summary>
        private void openContact(string uiName)
        {
            if (uiName == "WeChatAccount")
            {
                GameObject win = Singleton<UIManager>.Self.getUIObj(uiName);
                Text text1 = win.F<Text>("bg/mid/Account1/name");
                Text text2 = win.F<Text>("bg/mid/Account2/name");
                text1.text = Model<GameSysConfigModel>.Self.WeChatConf.value;
                text2.text = Model<GameSysConfigModel>.Self.QQConf.value;
            }
        }

        /// <summary>
        /// Runs only after the player confirms the dialog. The null argument and the false argument
        /// are passed to popConfirm unchanged.
        /// </summary>
        private void back2Login()
        {
            // Teardown order: log the logout, mark Boot not ready, close windows, clear cached
            // VOs, cancel the WeChat authorization, clear pets, reset the guide and the reward
            // flag. InitGame is sent last, after all state is cleared.
            Singleton<UIManager>.Self.popConfirm("注销游戏", "确认要注销该微信授权并退出游戏吗？", () =>
            {
                Singleton<AnalysisMgr>.Self.recodeLogout();
                Boot.I.isReady = false;
                Singleton<UIManager>.Self.closeAll();
                GameContext.clearVos();
                GameConfig.sharesdk.CancelAuthorize(cn.sharesdk.unity3d.PlatformType.WeChat);
                Model<PetModel>.Self.petDic.Clear();
                Singleton<GuideMgr>.Self.reset();
                Model<PlayerModel>.Self.Vo.player_reward = 0;
                sendEvent((int)E_Cmd.InitGame, (int)PlayerInfoType.PlayerInfoNormal);
            }, null, false);
        }
    }
}
