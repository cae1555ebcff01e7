/*
 * Turns a UI element into a configurable button. Pointer down and up drive the press look: either
 * a DOTween scale to 1.1x and back, or, for special buttons, a sprite swap plus a move of a child
 * named "Image". A left click, throttled by clickCD, either dispatches a string event named by
 * strCmd or runs the switch on cmd, which mostly forwards intParam, strParam or both through
 * sendEvent. Each accepted click also sends activeTap with cmd and intParam; every instance with
 * activeBg listens for it from Awake and highlights itself only when both match, so buttons
 * sharing a cmd act as one tab group. With checkLongPress set, normal clicks do nothing and Update
 * times each press from OnPointerDown, calling pressLong(true) after 0.5 s or pressLong(false) on
 * an earlier release.
 */
using UnityEngine;
using FrameWork;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using FrameWork.Core;
using DG.Tweening;
using AppSettings;

namespace Monster
{
    /// <summary>
    /// Unity's EventSystem calls the three pointer handlers. onClick is virtual, so a subclass can
    /// replace the whole dispatch while keeping the cooldown, press visuals and long-press timing.
    /// </summary>
    public class ClickEvent : MonoEntity, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Seconds after an accepted click during which further clicks are dropped; Update counts
        /// _cdTime down from this value. A value of 0 or below never blocks a click, because isInCD
        /// only tests for a positive remainder.
        /// </summary>
        public float clickCD = 0.2f;
        [Tooltip("命令的字符串")]
        public string strCmd;
        [Tooltip("命令的整形参数")]
        public int intParam;
        [Tooltip("命令的字符串参数")]
        public string strParam;
        /// <summary>
        /// Used only when strCmd is empty. It picks the switch branch in onClick, is carried in the
        /// sendKeep payload by pressLong, and is the key that activeTap listeners compare against
        /// their own cmd.
        /// </summary>
        public E_Cmd cmd;
        [Tooltip("是否检测长按")]
        public bool checkLongPress = false;

        /// <summary>
        /// When false, ordinary buttons skip the scale tween on press and release; special buttons
        /// ignore this flag.
        /// </summary>
        public bool isNeedScale = true;

        /// <summary>
        /// Special buttons swap between normalSp and pressSp and move a child named "Image" between
        /// orgY and pressY. That child must exist, since its transform is read without a null
        /// check.
        /// </summary>
        [Tooltip("是否投注按钮")]
        public bool isSpecialBtn = false;
        /// <summary>
        /// Local y of the child "Image" when released (OnEnable, OnPointerUp) and when pressed
        /// (OnPointerDown); its x is always set to 0.
        /// </summary>
        public float orgY = 0f;
        public float pressY = 0f;

        [Tooltip("是否需要位移")]
        public bool isNeedMove = false;
        /// <summary>
        /// Records whether activeTab has already shifted actImage up by moveY, so repeated activate
        /// or deactivate calls shift it only once.
        /// </summary>
        private bool isMove = false;
        public float moveY = 0f;
        public bool notPlaySound;

        /// <summary>
        /// activeBg and inActiveBg are used by activeTab for selected and unselected tabs, and
        /// disableBg and ableBg by Isdisable. A null activeBg turns tab behaviour off entirely:
        /// Awake then registers no activeTap listener and activeTab returns at once.
        /// </summary>
        public Sprite activeBg;
        public Sprite inActiveBg;
        public Sprite disableBg;
        public Sprite ableBg;
        /// <summary>
        /// Target of the sprite and color changes; if left unset, Isdisable and activeTab fill it
        /// with this object's Image on first use.
        /// </summary>
        public Image actImage;
        public Text actText;
        public Color activeColor;
        public Color inActiveColor;
        public Color outLineactiveColor;
        public Color outLineinActiveColor;
        /// <summary>
        /// Shown while pressed and hidden again on release.
        /// </summary>
        public Image outLineImg;
        public Sprite normalSp;
        public Sprite pressSp;

        /// <summary>
        /// Text found under this object in Awake; its starting color and outline color are captured
        /// as the enabled look that Isdisable restores.
        /// </summary>
        private Text btnText;
        private Color textAbleColor;
        /// <summary>
        /// Disabled look: light gray, fully opaque text and a dark gray outline with partial alpha.
        /// </summary>
        private Color textDisableColor = new Color(208f / 255, 208f / 255, 208f / 255, 255f / 255);
        private Color outLineDisableColor = new Color(68f / 255, 68f / 255, 68f / 255, 68f / 255);
        private Color outLineAbleColor;
        /// <summary>
        /// Backing field that activeTab also reads, so an unselected tab shows disableBg rather
        /// than inActiveBg while disabled.
        /// </summary>
        private bool _isDisable;
        /// <summary>
        /// Setting true swaps actImage to disableBg and grays the text and outline; setting false
        /// restores ableBg and the captured colors. This flag does not block clicks, because
        /// onClick never reads it.
        /// </summary>
        public bool Isdisable
        {
            get
            {
                return _isDisable;
            }
            set
            {
                _isDisable = value;
                if (actImage == null)
                {
                    // Lazy lookup, so the setter still works when no image was assigned in the
                    // inspector.
                    actImage = this.Get<Image>();
                }
                if (actImage != null)
                {
                    actImage.sprite = _isDisable ? disableBg : ableBg;
                    if (btnText == null)
                    {
                        // Retries when Awake found no Text. The enabled color is captured here
                        // only if none was stored yet: a default Color has alpha 0 and so passes
                        // the 0.1 test.
                        btnText = this.GetChild<Text>();
                        if (btnText != null && textAbleColor.a < 0.1f)
                        {
                            textDisableColor = new Color(208f / 255, 208f / 255, 208f / 255, 255f / 255);
                            outLineDisableColor = new Color(68f / 255, 68f / 255, 68f / 255, 68f / 255);
                            textAbleColor = btnText.color;
                        }
                    }
                    if (btnText != null)
                    {
                        // Chooses the disabled gray or the captured enabled color.
                        btnText.color = _isDisable ? textDisableColor : textAbleColor;
                        // NicerOutline takes priority; a plain Outline is updated only when no
                        // NicerOutline is present.
                        if (btnText.Get<NicerOutline>() != null)
                        {
                            btnText.Get<NicerOutline>().effectColor = _isDisable ? outLineDisableColor : outLineAbleColor;
                        }
                        else if (btnText.Get<Outline>() != null)
                        {
                            btnText.Get<Outline>().effectColor = _isDisable ? outLineDisableColor : outLineAbleColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Click callbacks set from code. Both run on each accepted click that has no strCmd,
        /// before the cmd switch, and clickAct2 receives intParam.
        /// </summary>
        [HideInInspector]
        public Action clickAct1;
        [HideInInspector]
        public Action<int> clickAct2;


        /// <summary>
        /// Remaining cooldown in seconds; any positive value means clicks are ignored.
        /// </summary>
        private float _cdTime;
        /// <summary>
        /// Uniform scale taken from localScale.x in Awake. Press tweens go to 1.1 times this value
        /// on all axes and release tweens return to it; for example, an x of 0.8 presses to 0.88.
        /// </summary>
        private float _oldScale;
        /// <summary>
        /// Seconds held during a long-press check; -1, or any negative value, means no press is
        /// being timed.
        /// </summary>
        private float _pressTime;
        private static Action<bool> aid;

        protected override void Awake()
        {
            base.Awake();
            // Only the first Text on this object or its children supplies the enabled text and
            // outline colors, with NicerOutline preferred over Outline.
            btnText = transform.GetComponentInChildren<Text>();
            if (btnText != null)
            {
                textAbleColor = btnText.color;
                if (btnText.Get<NicerOutline>() != null)
                {
                    outLineAbleColor = btnText.Get<NicerOutline>().effectColor;
                }
                else if (btnText.Get<Outline>() != null)
                {
                    outLineAbleColor = btnText.Get<Outline>().effectColor;
                }
            }
            _oldScale = transform.localScale.x;
            _pressTime = -1;
            // Only buttons with an active sprite join tab groups. The listener reacts to every
            // activeTab event but ignores those whose command differs from this button's cmd.
            if (activeBg != null)
            {
                onEvent((int)E_Cmd.activeTap, (o1, o2) =>
               {
                   E_Cmd _cmd = (E_Cmd)o1;
                   if (_cmd != cmd) return;
                   // The parameter decides the selected tab: an int is compared with intParam, and
                   // anything else is cast to string and compared with strParam. Example: three
                   // tabs with cmd showShopPage and intParam 0, 1 and 2; clicking the one with 1
                   // sends activeTap(showShopPage, 1), so that tab gets activeTab(true) and the
                   // other two activeTab(false).
                   if (o2 is int)
                   {
                       int _param = (int)o2;
                       activeTab(_param == intParam);
                   }
                   else
                   {
                       string _strParam = (string)o2;
                       activeTab(_strParam == strParam);
                   }

               });
            }
        }
        /// <summary>
        /// Resets a special button's sprite and child offset to the released state whenever the
        /// object is enabled, whatever state it was left in.
        /// </summary>
        private void OnEnable()
        {
            if (isSpecialBtn)
            {
                transform.Get<Image>().sprite = normalSp;
                transform.Find("Image").transform.localPosition = new Vector3(0, orgY);
            }
        }

        private void Update()
        {
            // Counts the cooldown down by frame time. It may end slightly negative, which isInCD
            // treats as expired.
            if (_cdTime > 0)
            {
                _cdTime -= Time.deltaTime;
            }
            // Long-press timing runs only after OnPointerDown has armed _pressTime at 0.
            if (checkLongPress && _pressTime >= 0f)
            {
                if (_pressTime >= 0.5f)
                {
                    // Disarms before firing so the long press fires once per hold; with normal
                    // frame times the addition below leaves the value near -1, which is still
                    // negative.
                    _pressTime = -1;
                    pressLong(true);
                }
                // Because the time is added after the check, the first Update after a press only
                // moves it from 0 to one frame's delta. OnPointerUp relies on a positive value to
                // know that at least one frame passed.
                _pressTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// 点击实现方法
        /// </summary>
        protected virtual void onClick()
        {
            // Clicks are dropped while an HTTP request is modal or a guide step is modal. During
            // the guide, the first skill button shows a tip instead when GuideMgr reports
            // BeforeSkillGuide.
            if (HttpClient.inModal)
                return;
            if (Singleton<GuideMgr>.Self.IsModal)
            {
                if (Singleton<GuideMgr>.Self.BeforeSkillGuide && "GAME_BATTLE_SKILL_BTN_1" == strCmd)
                {
                    Singleton<UIManager>.Self.popTip("技能暂未开放，请按照引导指示操作");
                }
                return;
            }

            // Long-press buttons never act on a plain click; their actions come only from
            // pressLong.
            if (checkLongPress) return;
            // A non-empty strCmd takes precedence over cmd: it is dispatched by name, and the cmd
            // switch, clickAct1 and clickAct2 are all skipped.
            if (!System.String.IsNullOrEmpty(strCmd))
            {
                if (!notPlaySound)
                {
                    Singleton<AudioManager>.Self.playClickSound();
                }
                // scaleBg sends activeTap, so tab highlighting happens on both the strCmd path and
                // the cmd path.
                scaleBg();
                // The guideTreasure command is handled locally by requesting the new-player reward
                // and is not dispatched.
                if (strCmd == "guideTreasure")
                    getNewReward();
                else if (intParam != 0)
                {
                    // An intParam of 0 counts as absent, so strParam is sent instead, or no
                    // argument at all. This path can never send both parameters, nor an int of 0.
                    // Example: intParam 0 and strParam "a" dispatch (strCmd, "a").
                    EventManager.dispatchEvent(strCmd, intParam);
                }
                else if (!System.String.IsNullOrEmpty(strParam))
                {
                    EventManager.dispatchEvent(strCmd, strParam);
                }
                else
                {
                    EventManager.dispatchEvent(strCmd);
                }
                return;
            }

            if (!notPlaySound)
            {
                Singleton<AudioManager>.Self.playClickSound();
            }
            scaleBg();
            // Both callbacks run before the switch, even for commands whose branch later returns
            // early.
            if (clickAct1 != null)
                clickAct1();
            if (clickAct2 != null)
                clickAct2(intParam);
            // Most branches forward intParam, strParam or both under the same command id; the
            // notes below cover the branches that add checks or side effects.
            switch (cmd)
            {
                case E_Cmd.openModule:
                    // While LoginPopMgr reports an existing pop, only RankChiji and ChijiInfo may
                    // open.
                    if (Singleton<LoginPopMgr>.Self.ExistPop && strParam != "RankChiji" && strParam != "ChijiInfo")
                    {
                        return;
                    }
                    // During the modal part of the city guide, only the module the current guide
                    // step points at may open: HeroAltar for OpenHero and WarRedPacket for
                    // OpenRed and GetRed (whose packet WarRedPacketView unlocks).
                    if (Singleton<GuideMgr>.Self.BeforeModalGuide && Singleton<GuideMgr>.Self.EndCityGuide)
                    {
                        if (Singleton<GuideMgr>.Self.CurGuide != E_Guide.OpenHero && Singleton<GuideMgr>.Self.CurGuide != E_Guide.OpenRed && Singleton<GuideMgr>.Self.CurGuide != E_Guide.GetRed)
                        {
                            return;
                        }
                        else
                        {
                            if (Singleton<GuideMgr>.Self.CurGuide == E_Guide.OpenHero && strParam != "HeroAltar")
                            {
                                return;
                            }
                            else if (Singleton<GuideMgr>.Self.CurGuide != E_Guide.OpenHero && strParam != "WarRedPacket")
                            {
                                return;
                            }
                        }
                    }
                    // For these two modules, the open event is sent from inside monsterReward's
                    // callback, called with the current common type, so opening waits for that
                    // call to complete.
                    if (strParam == "WarRedPacket" || strParam == "HeroAltar")
                    {
                        Model<MonsterCommonModel>.Self.monsterReward(Model<MonsterCommonModel>.Self.currCommonType, null, 0, () =>
                        {
                            sendEvent((int)cmd, strParam);
                        });
                    }
                    else
                    {
                        // Opening Honor or HonorFruit advances the city guide before the open
                        // event goes out.
                        if (strParam == "HonorFruit")
                        {
                            Singleton<GuideMgr>.Self.nextCityGuide(E_CityGuide.GuideBattle);
                        }
                        else if (strParam == "Honor")
                        {
                            Singleton<GuideMgr>.Self.nextCityGuide(E_CityGuide.GuideFruit);
                        }
                        sendEvent((int)cmd, strParam);
                    }
                    break;
                case E_Cmd.closeModule:
                    // Payload is the current window name from UIManager.CurWin.
                    sendEvent((int)cmd, Singleton<UIManager>.Self.CurWin);
                    break;
                case E_Cmd.loadScene:
                    // The restart button overwrites intParam with the current game mode, and the
                    // field keeps that value for later clicks.
                    if (this.name == "BtnRestart")
                    {
                        intParam = (int)GameContext.mode;
                    }
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.buyBagItem:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.useBagItem:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.jumpModule:
                    // jumpModule sends openModule directly, so none of the openModule checks above
                    // apply. strParam values not listed here do nothing.
                    if (strParam == "Shop")
                    {
                        // The shop page is set on the controller before the open event is sent.
                        Controller<ShopCtrl>.Self.curPage = intParam;
                        sendEvent((int)E_Cmd.openModule, "Shop");
                    }
                    else if (strParam == "HeroAltar")
                    {
                        sendEvent((int)E_Cmd.openModule, "HeroAltar");
                        // Then highlights the showInfoPage tab whose intParam matches, through the
                        // activeTap listeners registered in Awake.
                        sendEvent((int)E_Cmd.activeTap, E_Cmd.showInfoPage, intParam);
                    }
                    else if (strParam == "Bag")
                    {
                        sendEvent((int)E_Cmd.openModule, strParam);
                    }
                    else if (strParam == "Joy")
                    {
                        // Joy acts as a toggle: when Fruit1Green is the current window, this
                        // closes it instead of opening Joy.
                        if (Singleton<UIManager>.Self.CurWin == "Fruit1Green")
                        {
                            Singleton<UIManager>.Self.closeModule();
                        }
                        else
                        {
                            sendEvent((int)E_Cmd.openModule, strParam);
                        }
                    }
                    else if (strParam == "Fruit1Green")
                    {
                        // Each green fruit module first closes its matching Chiji window through
                        // closeModule1 when that window is current, then opens.
                        if (Singleton<UIManager>.Self.CurWin == "FruitChiji")
                        {
                            Singleton<UIManager>.Self.closeModule1();
                        }
                        sendEvent((int)E_Cmd.openModule, strParam);
                    }
                    else if (strParam == "Fruit4Green")
                    {
                        if (Singleton<UIManager>.Self.CurWin == "NormalChiji")
                        {
                            Singleton<UIManager>.Self.closeModule1();
                        }
                        sendEvent((int)E_Cmd.openModule, strParam);
                    }
                    else if (strParam == "Fruit5Green")
                    {
                        if (Singleton<UIManager>.Self.CurWin == "SuperFruitChiji")
                        {
                            Singleton<UIManager>.Self.closeModule1();
                        }
                        sendEvent((int)E_Cmd.openModule, strParam);
                    }
                    break;
                case E_Cmd.refreshBag:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.showShopPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.buyShopItemRmb:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.buyShopItemDiamond:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.buyShopItemGold:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.sendRechargeId:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.readMail:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.deleteCurrentMail:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.deleteAllReadMail:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.getCurrentMailReward:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.getAllMailReward:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.showInfoPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.setHeroInfo:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.setEquipInfo:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.actHero:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.inActHero:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.showNoticeContent:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.showNoticePage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.buyPet:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.selectChatPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.WAR_PATTERN_SELECT:
                    sendEvent((int)cmd, intParam);
                    // Selecting a war pattern also ends the city guide.
                    Singleton<GuideMgr>.Self.nextCityGuide(E_CityGuide.End);
                    break;

                case E_Cmd.activeStove:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.addProduct:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.addDurable:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.getProduct:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.refreshStoveUI:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.showVipInfo:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.showFreshJoyInf:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.FreshJoyNextPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.showRedTaskPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.goToTask:
                    // Jumping to a task is refused with a tip while a small game is open.
                    if (Singleton<UIManager>.Self.isInSmallGame())
                    {
                        Singleton<UIManager>.Self.popTip("请先回到主城再进行跳转操作！");
                    }
                    else
                    {
                        sendEvent((int)cmd, intParam, strParam);
                    }
                    break;
                case E_Cmd.getTaskReward:
                    // Sent only when BagModel's record type is none; otherwise the click produces
                    // only the sound, activeTap, the headTip event and the callbacks.
                    if (Model<BagModel>.Self.Type == E_RecordRes.none)
                    {
                        sendEvent((int)cmd, intParam, strParam);
                    }
                    break;
                case E_Cmd.refreshTaskUI:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.getActiveReward:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.changeEgg:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.breakEgg:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.getMonthCardReward:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.refreshMonthCard:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.breakPig:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.showPlayerInfoPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.selectInfoIcon:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.selectInfoFrame:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.changeIcon:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.changeFrame:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.keepName:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.keepSign:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.changeName:
                    // intParam values 100 to 103 are handled locally; any other value sends
                    // changeName with no parameters.
                    if (intParam == 100)
                    {
                        // Copies the text on the GetReward view, but only if that UI object
                        // exists.
                        GameObject _go = Singleton<UIManager>.Self.getUIObj("GetReward");
                        if (_go != null)
                        {
                            GetRewardView _scr = _go.Get<GetRewardView>();
                            _scr.copyText();
                        }
                    }
                    else if (intParam == 101)
                    {
                        // When the reply arrives, the current window is closed whether or not the
                        // request failed.
                        sendMsg("Index/Event/relief", (isErr) =>
                        {
                            sendEvent((int)E_Cmd.closeModule, Singleton<UIManager>.Self.CurWin);
                            if (isErr)
                            {
                                Singleton<UIManager>.Self.popTip("领取救济金失败!");
                            }
                            else
                            {
                                EventManager.dispatchEvent("USER_COIN_C2S_AskSave");
                                // The amount shown comes from config entry 1.
                                GameConfigConfigSetting _setting = GameConfigConfigSettings.Get(1);
                                int _val = _setting.value;
                                Model<BagModel>.Self.showRewardItem(101, _val);
                            }
                        });
                    }
                    else if (intParam == 102)
                    {
                        Singleton<UIManager>.Self.openModule("MonthCard");
                    }
                    else if(intParam == 103)
                    {
                        sendMsg("Index/Event/relief", (isErr) =>
                       {
                           sendEvent((int)E_Cmd.closeModule, Singleton<UIManager>.Self.CurWin);
                           if (isErr)
                           {
                               Singleton<UIManager>.Self.popTip("领取救济金失败!");
                           }
                           else
                           {
                               EventManager.dispatchEvent("USER_COIN_C2S_AskSave");
                               GameConfigConfigSetting _setting = GameConfigConfigSettings.Get(1);
                               int _val1 = _setting.value;
                                // Same request as 101, but the amount shown is config 1 times
                                // config 11; for example, values 500 and 3 show 1500.
                                _setting = GameConfigConfigSettings.Get(11);
                               int _val2 = _setting.value;
                               Model<BagModel>.Self.showRewardItem(101, _val1 * _val2);
                           }
                       });
                    }
                    else
                    {
                        sendEvent((int)cmd);
                    }
                    break;
                case E_Cmd.changeSign:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.copyIdCode:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.getSmsCode:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.confirmBinding:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.verifyIdNum:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.selectRankPage:
                    sendEvent((int)cmd, strParam);
                    break;
                case E_Cmd.checkGold:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.runTable:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.getReward:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.rewardSelectPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.getRewardConfirmOpen:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.selectMission:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.selectMissionPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.enterMission:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.selectBoss:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.keepBossSelect:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.selectHappyJoyIndex:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.selectHappyJoyPage:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.runRedTable:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.getWarRedpacket:
                    if (Model<BagModel>.Self.Type == E_RecordRes.none)
                    {
                        sendEvent((int)cmd, intParam);
                    }
                    // Dispatched on every click of this button, even when the send above is
                    // skipped.
                    EventManager.dispatchEvent((int)E_Event.rateChange, 11);
                    break;
                case E_Cmd.unlockWeaponRate:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.MAGICTREE_BET_CHANGE:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.MAGICTREE_START:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.MAGICTREE_AUTO_START:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.MAGICTREE_CANCEL_AUTO:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.YAOCHI_BET_CHANGE_SINGLE:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.YAOCHI_BET_CHANGE_ALL:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.YAOCHI_START:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.YAOCHI_CANCEL_AUTO:
                    sendEvent((int)cmd);
                    break;
                case E_Cmd.WAR_RED_SELECT_TAP:
                    sendEvent((int)cmd, intParam);
                    break;
                case E_Cmd.WAR_RED_RUN_TABLE:
                    sendEvent((int)cmd);
                    break;

                case E_Cmd.GREENFRUIT_CHANGE_LINE_COUNT:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GREENFRUIT_CHANGE_LINE_LV:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GREENFRUIT_START:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GREENFRUIT_CANCEL_AUTO:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GREENFRUIT_GET_RED:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GOD_START:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GOD_CANCEL_AUTO:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.GOD_CHANGE_LINE_LV:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.OPEN_FRUIT_GUIDE_PAGE:
                    sendEvent((int)cmd, intParam, strParam);
                    break;
                case E_Cmd.sendMsg:
                    // intParam 1 requests the auction through AuctionCtrl; values other than 1 and
                    // 2 pass strParam to sendMsg as the message route.
                    if (intParam == 1)
                    {
                        Controller<AuctionCtrl>.Self.requestAuction();
                    }
                    else if (intParam == 2)
                    {
                    }
                    else
                    {
                        sendMsg(strParam);
                    }
                    break;
                // Unlisted commands send cmd with intParam only, so strParam is dropped.
                default:
                    sendEvent((int)cmd, intParam);
                    break;
            }
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // isInCD both tests and starts the cooldown, so a click with any mouse button, not
            // only the left one, uses up the window.
            if (isInCD()) return;
            _cdTime = clickCD;
            // Only the left button runs onClick, but the cooldown and the headTip event below
            // apply to every button.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onClick();
            }
            // headTip is sent after each click outside the cooldown, even one that onClick
            // rejected. The exceptions are the keepSign button for the hero skill description and
            // the button that opens SuperRedInfo.
            if ((cmd != E_Cmd.keepSign || intParam != (int)E_CustomField.heroSkillDes)
                && !(cmd == E_Cmd.openModule && strParam == "SuperRedInfo"))
                sendEvent((int)E_Cmd.headTip);
        }

        /// <summary>
        /// 按下事件
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Press visuals are skipped while modal. OnPointerUp has no such check, so a release
            // always restores the normal look.
            if (HttpClient.inModal)
                return;
            if (Singleton<GuideMgr>.Self.IsModal)
                return;
            // If this object has non-empty Text, the scale or sprite change acts on the Text's
            // parent, otherwise on this object. The child "Image" is still looked up under this
            // object in both cases.
            Text _Text = this.Get<UnityEngine.UI.Text>();
            if (_Text != null && !string.IsNullOrEmpty(_Text.text))
            {
                Transform _parent = _Text.transform.parent;
                if (!isSpecialBtn)
                {
                    if (isNeedScale)
                    {
                        // Scales to 1.1x over 0.1 s with DOTween; OnPointerUp tweens back to
                        // _oldScale.
                        _parent.DOScale(_oldScale * 1.1f, 0.1f);
                    }
                }
                else
                {
                    _parent.Get<Image>().sprite = pressSp;
                    transform.Find("Image").transform.localPosition = new Vector3(0, pressY);
                }
            }
            else
            {
                if (!isSpecialBtn)
                {
                    if (isNeedScale)
                    {
                        this.transform.DOScale(_oldScale * 1.1f, 0.1f);
                    }
                }
                else
                {
                    this.transform.Get<Image>().sprite = pressSp;
                    transform.Find("Image").transform.localPosition = new Vector3(0, pressY);
                }
            }

            if (outLineImg != null)
                outLineImg.gameObject.SetActive(true);
            // Arms the long-press timer, which Update then advances.
            if (checkLongPress)
            {
                _pressTime = 0f;
            }
        }

        /// <summary>
        /// 松开事件
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            // Uses the same target choice as OnPointerDown, so the release undoes exactly what the
            // press changed.
            Text _Text = this.Get<UnityEngine.UI.Text>();
            if (_Text != null && !string.IsNullOrEmpty(_Text.text))
            {
                Transform _parent = _Text.transform.parent;
                if (!isSpecialBtn)
                {
                    if (isNeedScale)
                    {
                        _parent.DOScale(_oldScale, 0.1f);
                    }
                }
                else
                {
                    _parent.Get<Image>().sprite = normalSp;
                    transform.Find("Image").transform.localPosition = new Vector3(0, orgY);
                }
            }
            else
            {
                if (!isSpecialBtn)
                {
                    if (isNeedScale)
                    {
                        this.transform.DOScale(_oldScale, 0.1f);
                    }
                }
                else
                {
                    this.transform.Get<Image>().sprite = normalSp;
                    transform.Find("Image").transform.localPosition = new Vector3(0, orgY);
                }
            }

            if (outLineImg != null)
                outLineImg.gameObject.SetActive(false);
            if (checkLongPress)
            {
                // A positive time means the press was still armed and at least one frame passed,
                // so a short press reports pressLong(false). Once the 0.5 s long press has fired
                // the value is negative, and nothing more is sent.
                if (_pressTime > 0f)
                {
                    pressLong(false);
                }
                _pressTime = -1f;
                // cancelKeep is sent on every release of a long-press button, whether or not
                // anything fired.
                sendEvent((int)E_Cmd.cancelKeep);
            }
        }

        /// <summary>
        /// 长按发送事件
        /// </summary>
        /// <param name="isLong"></param>
        private void pressLong(bool isLong)
        {
            // With strCmd set, the hold state is dispatched by name, followed by whichever of
            // intParam (non-zero) and strParam (non-empty) are set.
            if (!System.String.IsNullOrEmpty(strCmd))
            {
                if (intParam != 0 && !System.String.IsNullOrEmpty(strParam))
                {
                    EventManager.dispatchEvent(strCmd, isLong, intParam, strParam);
                }
                else if (intParam != 0)
                {
                    EventManager.dispatchEvent(strCmd, isLong, intParam);
                }
                else if (!System.String.IsNullOrEmpty(strParam))
                {
                    EventManager.dispatchEvent(strCmd, isLong, strParam);
                }
                else
                {
                    EventManager.dispatchEvent(strCmd, isLong);
                }
            }
            else
            {
                //如果有额外参数，更换
                if (intParam != 0 || !System.String.IsNullOrEmpty(strParam))
                {
                    // Without strCmd, sendKeep carries the hold state and cmd; when either
                    // parameter is set, both are sent.
                    sendEvent((int)E_Cmd.sendKeep, isLong, cmd, intParam, strParam);
                }
                else if (intParam != 0 || System.String.IsNullOrEmpty(strParam))
                {
                    // Reached only when intParam is 0 and strParam is empty, so the int sent is 0.
                    sendEvent((int)E_Cmd.sendKeep, isLong, cmd, intParam);
                }
                else if (intParam == 0 || !System.String.IsNullOrEmpty(strParam))
                {
                    sendEvent((int)E_Cmd.sendKeep, isLong, cmd, strParam);
                }
                else
                {
                    sendEvent((int)E_Cmd.sendKeep, isLong, cmd);
                }
            }

            // Highlighting and the headTip event follow for both the long and the short result, as
            // they do for a click.
            scaleBg();

            if ((cmd != E_Cmd.keepSign || intParam != (int)E_CustomField.heroSkillDes)
                && !(cmd == E_Cmd.openModule && strParam == "SuperRedInfo"))
                sendEvent((int)E_Cmd.headTip);
        }

        /// <summary>
        /// 当前是否在cd中
        /// </summary>
        /// <returns></returns>
        private bool isInCD()
        {
            // A test that also starts a new cooldown whenever it returns false.
            if (_cdTime > 0)
            {
                return true;
            }
            _cdTime = clickCD;
            return false;
        }

        private void scaleBg()
        {
            // Sends command and intParam only, so listeners that match on strParam never find a
            // match from this call.
            sendEvent((int)E_Cmd.activeTap, cmd, intParam);
        }
        private void getNewReward()
        {
            // Any error reply is shown as "already claimed" and ends the city guide. Success shows
            // the reward and moves the guide to GuideRed.
            HttpClient.request("Index/User/new_player_reward", (isErr) =>
            {
                if (!isErr)
                {
                    GameConfigConfigSetting _setting = GameConfigConfigSettings.Get((int)E_ID.newRewardMax);
                    // Fallback amount used when the newRewardMax config entry is missing.
                    int _val = 2000;
                    if (_setting != null)
                    {
                        _val = _setting.value;
                    }
                    Model<BagModel>.Self.showRewardItem(101, _val);
                    Singleton<GuideMgr>.Self.nextCityGuide(E_CityGuide.GuideRed);
                }
                else
                {
                    Singleton<UIManager>.Self.popTip("你已经领取过新手奖励了");
                    Singleton<GuideMgr>.Self.nextCityGuide(E_CityGuide.End);
                }
            });

        }

        /// <summary>
        /// 激活状态
        /// </summary>
        /// <param name="isActive"></param>
        private void activeTab(bool isActive)
        {
            // Without activeBg the call does nothing.
            if (activeBg != null)
            {
                if (actImage == null)
                {
                    actImage = this.Get<Image>();
                }
                if (actImage != null)
                {
                    // Active takes precedence over disabled: a selected disabled tab shows
                    // activeBg.
                    actImage.sprite = isActive ? activeBg : (_isDisable ? disableBg : inActiveBg);
                    if (isNeedMove)
                    {
                        Transform _tran = actImage.transform;
                        float _moveY = isActive ? moveY : -moveY;
                        if (isActive)
                        {
                            // isMove stops the shift from repeating. Example: with moveY 10
                            // starting at y 0, activating gives 10, activating again stays at 10,
                            // and deactivating returns to 0.
                            if (!isMove)
                            {
                                _tran.localPosition = new Vector3(_tran.localPosition.x, _tran.localPosition.y + _moveY, _tran.localPosition.z);
                                isMove = true;
                            }
                        }
                        else
                        {
                            if (isMove)
                            {
                                _tran.localPosition = new Vector3(_tran.localPosition.x, _tran.localPosition.y + _moveY, _tran.localPosition.z);
                                isMove = false;
                            }
                        }
                    }
                    // Without an inactive sprite, an unselected enabled tab is hidden by a clear
                    // color instead of by a sprite change.
                    if (inActiveBg == null)
                    {
                        if (isActive || _isDisable)
                        {
                            actImage.color = Color.white;
                        }
                        else
                        {
                            actImage.color = Color.clear;
                        }
                    }
                    else
                    {
                        actImage.color = Color.white;
                    }
                    if (actText != null)
                    {
                        // Text color follows selection; only a NicerOutline has its color changed
                        // here, not a plain Outline.
                        actText.color = isActive ? activeColor : inActiveColor;
                         NicerOutline _nicerOutline =actText.Get<NicerOutline>();
                        if (_nicerOutline)
                        {
                            _nicerOutline.effectColor = isActive ? outLineactiveColor : outLineinActiveColor;
                        }
                    }
                }
            }
        }
    }
}
