/*
 * Runs the play-mode selection screen. open fills the currency labels, subscribes to resource
 * updates and mode selection, and does the first green-build pass, which hides the buttons and
 * their container. Update waits two frames and then does a second pass that shows the container
 * shifted right. selectPattern checks gold and stage progress from GameConfigStageLimitSettings.
 * When they pass, it stores the mode string in MonsterCommonModel and asks for the matching scene.
 * Otherwise a popup explains the limit.
 */
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
namespace Monster
{
	public class PatternSelectView : View
    {
        public Text coins;
        public Text diamonds;
        public Text souls;
        public Text redPackets;
        public GameObject[] hideList;
        /// <summary>
        /// Frames left before the second green pass. It goes from 2 to 1 on the first Update and to
        /// 0 on the second, and the pass runs once.
        /// </summary>
        private int _counter = 2;

        public override void open()
        {
            base.open();
            onEvent(E_Cmd.refreshRes, refreshRes);
            onEvent(E_Cmd.WAR_PATTERN_SELECT, selectPattern);

            coins.text = Model<PlayerModel>.Self.Vo.Gold.ToString();
            redPackets.text = Functions.convertRedPacketNum2RmbNumStr(Model<PlayerModel>.Self.Vo.redGold);
            diamonds.text = Model<PlayerModel>.Self.Vo.diamonds.ToString();
            souls.text = Functions.convertLongStr2ShortStr(Model<PlayerModel>.Self.Vo.Soul);

            hideInGreen(false);
            Singleton<GuideMgr>.Self.playCityGuide(true, transform, false);
        }

        private void Update()
        {
            if (_counter > 0)
            {
                _counter--;
                if (_counter == 0)
                    hideInGreen(true);
            }
        }

        /// <summary>
        /// 选择关卡模式
        /// </summary>
        public void selectPattern(int index)
        {
            if (checkQualification(index))
            {   //判断等级开启的模式
                // Index 3 uses MONSTER_TYPE_RED and scene 5, index 2 uses MONSTER_TYPE_HIGHT and
                // scene 6, and any other index uses MONSTER_TYPE_NORMAL and scene 1.
                if (index == 3) //红包模式
                {
                    Debug.LogError("红包模式");
                    Model<MonsterCommonModel>.Self.CurrCommonType = "MONSTER_TYPE_RED";
                    sendEvent(E_Cmd.loadScene, 5);
                }
                else if (index == 2)    //爽翻模式
                {
                    Debug.LogError("爽翻模式");
                    Model<MonsterCommonModel>.Self.CurrCommonType = "MONSTER_TYPE_HIGHT";
                    sendEvent(E_Cmd.loadScene, 6);
                }
                else
                {
                    Model<MonsterCommonModel>.Self.CurrCommonType = "MONSTER_TYPE_NORMAL";
                    Debug.LogError("普通模式");
                    sendEvent(E_Cmd.loadScene, 1);
                }
            }
            else
            {
                showLimited(index);
            }
        }

        private bool checkQualification(int index)
        {
            // Index 1 is always allowed, with no config lookup.
            if (index == 1)
                return true;
            var setting = GameConfigStageLimitSettings.Get(index);
            // Both conditions must hold: gold at least gold_need, and common_level at least
            // stage_finish.
            if (setting.gold_need > Model<PlayerModel>.Self.Vo.Gold)
            {
                return false;
            }
            else if (Model<PlayerModel>.Self.Vo.common_level < setting.stage_finish)
            {
                return false;
            }
            else
                return true;
        }

        private void showLimited(int index)
        {
            var setting = GameConfigStageLimitSettings.Get(index);
            // The gold message compares against gold_need2. When neither check here holds, no
            // popup is shown.
            if (setting.gold_need2 > Model<PlayerModel>.Self.Vo.Gold)
            {
                Singleton<UIManager>.Self.popWin("模式选择", "金币不足");
            }
            else if (Model<PlayerModel>.Self.Vo.common_level < setting.stage_finish)
            {

                Singleton<UIManager>.Self.popWin("模式选择", "普通模式需要通过第" + setting.stage_finish + "关才能开启此模式");
            }
        }
        /// <summary>
        /// 更新资源
        /// </summary>
        /// <param name="type"></param>
        /// <param name="num"></param>
        public void refreshRes(object type1, object num1)
        {
            E_ResType _type = (E_ResType)type1;
            // Values are shown unformatted via ToString. Only gold, diamond and soul update a
            // label, and other types are ignored.
            string num = num1.ToString();
            if (_type == E_ResType.gold)
            {
                coins.text = num;
            }
            else if (_type == E_ResType.diamond)
            {
                diamonds.text = num;
            }
            else if (_type == E_ResType.soul)
            {
                souls.text = num;
            }
        }
        /// <summary>
        /// 绿色版隐藏相关按钮
        /// </summary>
        private void hideInGreen(bool isUpdate)
        {
            if (GameContext.bootConfig.isGreen)
            {
                //隐藏相关按钮(每次活动开启，需发布修改前）
                for (int i = 0; i < hideList.Length; i++)
                {
                    // Every entry is hidden. Unlike the main city version, there is no null check.
                    GameObject go = hideList[i];
                    //隐藏引导
                    go.SetActive(false);
                    if (i == hideList.Length - 1)
                    {
                        //移动指定物品列表，隐藏按钮列到右侧
                        Transform parent = go.transform.parent;
                        // The first pass, from open, hides the last entry's container. The second
                        // pass, from Update, shows it and moves it 200 units right.
                        if (isUpdate)
                        {
                            //刷新
                            parent.gameObject.SetActive(true);
                            Vector3 parentPos = parent.localPosition;
                            parent.localPosition = new Vector3(parentPos.x + 200, parentPos.y, parentPos.z);

                        }
                        else
                        {
                            parent.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }       
	}
}
