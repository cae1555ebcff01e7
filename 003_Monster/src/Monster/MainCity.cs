/*
 * Holds the main city screen. MainCityCtrl exposes its view as a MainCityView. On open, the view
 * fills the gold, diamond and redGold labels from PlayerModel, subscribes to resource,
 * purchase-count and copy events, and sets the purchase buttons and piggy bank figure. It also
 * hides and rearranges buttons in green builds and starts the city guide. Later resource changes
 * arrive through refreshRes with the new value and update a single label.
 */
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
namespace Monster
{
    public class MainCityCtrl : Controller<MainCityCtrl>
    {
        public MainCityView MainView
        {
            // The as cast gives null if the controller holds a view of another type.
            get { return View as MainCityView; }
        }
    }
	public class MainCityView : View
    {
        public GameObject firstChargeBtn;
        public GameObject redpacketComingBtn;
        public GameObject auctionBtn;
        public GameObject[] hideList;
        public GameObject[] moveList;
        private float currentTime;
        public Text savingpotCoinNum;
        public Text coins;
        public Text diamonds;
        public Text redpacket;

        public override void open()
        {
            base.open();
            coins.text = Functions.convertResNum2Str(Model<PlayerModel>.Self.Vo.Gold);
            diamonds.text = Functions.convertResNum2Str(Model<PlayerModel>.Self.Vo.diamonds);
            // redGold goes through the red packet converter, while gold and diamonds use the
            // resource formatter.
            redpacket.text = Functions.convertRedPacketNum2RmbNumStr(Model<PlayerModel>.Self.Vo.redGold);
            initEvent();
            initView();

            hideInGreen();

            Singleton<GuideMgr>.Self.playCityGuide(false, transform, true);
        }

        void initEvent()
        {
            onEvent(E_Cmd.refreshRes, refreshRes);
            onEvent(E_Cmd.updateItemBuyCount, initView);
            onEvent(E_Cmd.copyIdCode, copyIdCode);
        }

        void initView()
        {
            // Each button stays visible only while ShopCountModel still allows buying its shop id.
            firstChargeBtn.SetActive(Model<ShopCountModel>.Self.checkCanBuy(300001));
            redpacketComingBtn.SetActive(Model<ShopCountModel>.Self.checkCanBuy(320001));

            // Here the piggy bank uses the converter's default form, while refreshRes passes 4 as
            // the second argument.
            savingpotCoinNum.text = Functions.convertLongNum2ShortStr(Model<PlayerModel>.Self.Vo.piggyBank);
        }

        /// <summary>
        /// 更新资源
        /// </summary>
        /// <param name="type"></param>
        /// <param name="num"></param>
        public void refreshRes(object type1, object num1)
        {
            // type1 must be a boxed E_ResType and num1 a boxed long. Unboxing an int to long
            // throws InvalidCastException.
            E_ResType _type = (E_ResType)type1;
            if (_type == E_ResType.gold)
            {
                coins.text = Functions.convertResNum2Str((long)num1);
                //保险柜小猪存入数量
                savingpotCoinNum.text = Functions.convertLongNum2ShortStr(Model<PlayerModel>.Self.Vo.piggyBank, 4);
            }
            else if (_type == E_ResType.diamond)
            {
                diamonds.text = Functions.convertResNum2Str((long)num1);
            }
            else if (_type == E_ResType.redGold)
            {
                redpacket.text = Functions.convertRedPacketNum2RmbNumStr((long)num1);
            }
        }

        /// <summary>
        /// 绿色版隐藏相关按钮
        /// </summary>
        private void hideInGreen()
        {
            // In green builds every non-null hideList entry is hidden. Entries whose index i
            // satisfies i + moveList.Length >= hideList.Length - 1, other than the last, are
            // recorded in order. For example, with 6 entries and 2 in moveList, indexes 3 and 4
            // are recorded, and index 5 starts the timer.
            if (GameContext.bootConfig.isGreen)
            {
                GameObject[] moveListTmp = new GameObject[moveList.Length];
                int num = 0;
                for (int i = 0; i < hideList.Length; i++)
                {
                    if (hideList[i] != null)
                    {
                        GameObject go = hideList[i];
                        //隐藏引导
                        go.SetActive(false);
                        if (i == hideList.Length - 1)
                        {
                            // After 0.3 seconds, the last entry's parent shifts 200 units right.
                            // Each moveList[j] then takes the parent and local position of the
                            // j-th recorded hidden button.
                            Timer.create(() =>
                            {
                                //移动指定物品列表，隐藏按钮列到右侧
                                Vector3 hideListPos = go.transform.parent.localPosition;
                                go.transform.parent.localPosition = new Vector3(hideListPos.x + 200, hideListPos.y, hideListPos.z);
                                for (int j = 0; j < moveList.Length; j++)
                                {
                                    moveList[j].transform.parent = moveListTmp[j].transform.parent;
                                    moveList[j].transform.localPosition = moveListTmp[j].transform.localPosition;
                                }
                            }, 0.3f);
                        }
                        else if (i + moveListTmp.Length >= hideList.Length - 1)
                        {
                            moveListTmp[num++] = go;
                        }
                    }
                }
            }
        }

        private void testSprite()
        {
            // Loads the heart sprite asynchronously and puts it on the Image that is the parent of
            // the coins label.
            Singleton<ResManager>.Self.loadSprite("Images/Public/heart.png", sp =>
                {
                    Image iamge = coins.transform.parent.GetComponent<Image>();
                    Debug.LogError("the sprite is", sp);
                    iamge.sprite = sp;
                });
        }

        /// <summary>
        /// 复制id码
        /// </summary>
        /// <param name="param"></param>
        private void copyIdCode(int param)
        {
            // Only copyPubishWeb is handled. It copies the configured WeChat account value to the
            // clipboard and shows a tip.
            E_ShareCopy shazeCopy = (E_ShareCopy)param;
            if(shazeCopy == E_ShareCopy.copyPubishWeb)
            {
                var id = Model<GameSysConfigModel>.Self.WeChatConf.value;
                Utils.copyText(id);
                Singleton<UIManager>.Self.popTip("成功复制微信公众号名称");
            }            
        }
	}
}
