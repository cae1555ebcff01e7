/*
 * Runs the invite-friends screen with its prize wheel, scrolling winner list and share panel.
 * GeneralizeView registers itself with the GeneralizeCtrl singleton in Awake, and the controller's
 * MyView and CanRun setter rely on that. The controller also fills the ShareFriends UI's link text
 * and QR sprites when that UI opens. The view fills the wheel slots from share setting 1 and
 * requests the winner list and share info. On a wheel result, it finds the slot matching the
 * server's prize and spins the pointer with iTween. Each frame the winner rows scroll upward and
 * are recycled at the bottom with the next list entry, and a TimeCounter re-requests the list when
 * it completes.
 */
using FrameWork;
using Monster;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using cn.sharesdk.unity3d;
using LitJson;

#region GeneralizeCtrl
namespace Monster
{
    using UnityEngine;
    using System.Collections;
    using FrameWork;

    public class GeneralizeCtrl : Controller<GeneralizeCtrl>
    {
        bool _canRun;

        /// <summary>
        /// Setting the value also enables or disables the ClickEvent on MyView.actionBtn, so the
        /// view must already be registered through addView before the first set.
        /// </summary>
        public bool CanRun {
            get { return _canRun; }
            set { _canRun = value; 
                if(_canRun)
                {
                    MyView.actionBtn.Get<ClickEvent>().enabled = true;
                }else
                {
                    MyView.actionBtn.Get<ClickEvent>().enabled = false;
                }
            }
        }

        public GeneralizeCtrl()
        {
            // Subscribed from construction, so the handler is called for every UI that opens and
            // filters by name itself.
            onEvent((int)E_Cmd.UiOpenSucess, openSuccess);
        }

        public GeneralizeView MyView
        {
            get { return View as GeneralizeView; }
        }

        GameObject _qrMask;

        /// <summary>
        /// openSuccess must have run for ShareFriends first; before that _qrMask is null and
        /// SetActive throws NullReferenceException.
        /// </summary>
        public void showExpand(bool isShow)
        {
            _qrMask.SetActive(isShow);
        }

        void openSuccess(string uiName)
        {
            if(uiName == "ShareFriends")
            {
                GameObject go = UIManager.Self.getUIObj(uiName);
                Text linkTxt = go.F<Text>("bg/mid/Image4/link");
                linkTxt.text = Model<ShareModel>.Self.Vo.share_url;

                //头像 二维码
                Image icon = go.F<Image>("bg/mid/Image3/icon");
                int width = 256, height = 256;
                // A single 256x256 QR texture of share_url, with its pivot at the centre, backs
                // both the small icon and the enlarged qrMask image.
                Sprite sp = Sprite.Create(Utils.generateQR(Model<ShareModel>.Self.Vo.share_url, width, height),
                    new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

                icon.sprite = sp;
                icon.transform.localScale = new Vector3(0.88f, 0.8f, 1f);

                // Cached and hidden, so the enlarged QR appears only through showExpand(true).
                _qrMask = go.F("bg/qrMask");
                _qrMask.SetActive(false);
                Image qrMaskImg = go.F<Image>("bg/qrMask/qrCode");
                qrMaskImg.sprite = sp;
            }
        }
    }
}
#endregion

namespace Monster
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;
    using FrameWork;

    public class GeneralizeItem : MonoBehaviour, IComparable
    {
        public Text nameText;
        public Text descText;

        public void setUI()
        {
            
        }

        public int CompareTo(object obj)
        {
            return 1;
        }
    }

    public class GeneralizeView : View
    {
        public Text inviteNum;
        /// <summary>
        /// 奖品列表
        /// </summary>
        public List<GameObject> rewardList;

        /// <summary>
        /// 与转盘 Point 节点下的图片相关
        /// </summary>
        public Transform point;


        public GameObject light;

        /// <summary>
        /// 旋转圈数
        /// </summary>
        public int rotate;

        /// <summary>
        /// 转盘速度
        /// </summary>
        public float speed;

        /// <summary>
        ///  转盘等待时间
        /// </summary>
        public float delay;

        /// <summary>
        ///  转盘类型
        /// </summary>
        public iTween.EaseType runType;

        int _angle = 0;

        int lastAngle = 0;

        public GameObject actionBtn;

        public List<GameObject> friendsList;

        public List<Transform> nameList;

        private int dataIndex = 0;

        //滚动速度
        float moveSpeed = 12f;
        //高度
        float h = 30f;

        protected override void Awake()
        {
            base.Awake();
            // Order matters: addView must come before CanRun is set, because the setter reaches
            // actionBtn through MyView.
            GeneralizeCtrl.Self.addView(this);
            onEvent(E_Cmd.runRedTable, runTable);
            onEvent(E_Cmd.copyIdCode, shareFriends);
            GeneralizeCtrl.Self.CanRun = true;

            // Removed again in OnDestroy, so the share SDK stops calling this view once it is
            // destroyed.
            GameConfig.sharesdk.shareHandler += shareHanlder;

            initTable();
            initCounter();

            // The name list is requested here and again from the counter callback; initNameList
            // and moveName read whatever the model holds when they run.
            Model<GeneralizeNameListModel>.Self.getSeverNameList();
            Model<ShareModel>.Self.queryShareInfo();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameConfig.sharesdk.shareHandler -= shareHanlder;
        }


        private void OnDisable()
        {
            iTween.Stop(gameObject);
        }

        public void initNameList()
        {
            // Fills row i from entry i for as many rows as both lists have; extra rows keep their
            // text, and a null or empty list changes nothing. Each reward string is parsed into
            // [id, amount] pairs, and only the first pair's amount is shown, followed by 奖券.
            if (Model<GeneralizeNameListModel>.Self.nameList != null && Model<GeneralizeNameListModel>.Self.nameList.Count > 0)
            {
                for (int i = 0; i < nameList.Count; i++)
                {
                    if (i < Model<GeneralizeNameListModel>.Self.nameList.Count)
                    {
                        JsonData json = Model<GeneralizeNameListModel>.Self.nameList[i];
                        string userName = json["user_name"].ToString();
                        string awardNum = json["reward"].ToString();
                        nameList[i].transform.Find("t1").Get<Text>().text = userName;
                        List<long[]> rewardList = Functions.itemStr2IntList(awardNum);
                        string rewardStr = string.Empty;
                        long num = rewardList[0][1];
                        rewardStr = Functions.convertRedPacketNum2RmbNumStr(num) + "奖券";
                        nameList[i].transform.Find("t3").Get<Text>().text = rewardStr;
                    }
                }
            }
        }

        /// <summary>
        /// 初始化奖品
        /// </summary>
        void initTable()
        {
            // Entry i of reward2 fills slot i of rewardList, which showResult relies on; reward2
            // needs at least rewardList.Count pairs, or list[i] is out of range.
            AppSettings.GameConfigShareSetting setting = AppSettings.GameConfigShareSettings.Get(1);
            var list = Functions.itemStr2IntList(setting.reward2);
            //装封装 Icon 和 数量
            for (int i = 0; i < rewardList.Count; i++)
            {
                rewardList[i].transform.Find("bg/num").Get<Text>().text = Functions.convertRedPacketNum2RmbNumStr(list[i][1]);
                AppSettings.GameConfigItemBaseSetting gcis = AppSettings.GameConfigItemBaseSettings.Get((int)list[i][0]);
                GameResManager.Self.getItemByName(rewardList[i].transform.Find("bg/icon").Get<Image>(), gcis.icon, null, false, true);
                rewardList[i].transform.Find("bg/icon").Get<ClickItemInfo>().itemId = (int)list[i][0];

                // Amounts of 8800 and up get a flash effect: 8800 gets it, 8799 does not.
                if (list[i][1] >= 8800)
                {
                    GameResManager.Self.loadFlashEffect(rewardList[i].transform.Find("bg/icon"), Vector3.zero, Vector3.zero, E_SortDepth.UISpriteParticle);
                }
            }
        }

        public void refreshFriendsList()
        {
            // Slots that have a friend show the avatar and border, either success or 未兑换, and no
            // plus sign, and they can't be clicked. Slots past the friend count, or every slot
            // when the list is null or empty, show border 1, 点击邀请 and the plus sign, and they
            // accept clicks. The invite count is refreshed at the end in every case.
            if (Model<GeneralizeFriendsModel>.Self.friendsList != null && Model<GeneralizeFriendsModel>.Self.friendsList.Count > 0)
            {
                for (int i = 0; i < friendsList.Count; i++)
                {
                    if (i < Model<GeneralizeFriendsModel>.Self.friendsList.Count)
                    {
                        Image head = friendsList[i].transform.Find("mask/icon").Get<Image>();
                        head.enabled = true;
                        Model<PlayerModel>.Self.getUserIcon(head, Model<GeneralizeFriendsModel>.Self.friendsList[i].avatar,Model<GeneralizeFriendsModel>.Self.friendsList[i].headUrl);
                        Image avatarBorder = friendsList[i].transform.Find("frame").Get<Image>();
                        Model<PlayerModel>.Self.getUserIconBorder(avatarBorder, Model<GeneralizeFriendsModel>.Self.friendsList[i].avatarBorder);
                        // Only taskFinish 1 counts as done; any other value shows 未兑换.
                        if (Model<GeneralizeFriendsModel>.Self.friendsList[i].taskFinish == 1)
                        {
                            friendsList[i].transform.Find("success").gameObject.SetActive(true);
                            friendsList[i].transform.Find("invite").gameObject.SetActive(false);
                        }
                        else
                        {
                            friendsList[i].transform.Find("success").gameObject.SetActive(false);
                            friendsList[i].transform.Find("invite").gameObject.SetActive(true);
                            friendsList[i].transform.Find("invite").Get<Text>().text = "未兑换";
                            friendsList[i].transform.Find("invite").Get<Text>().color = new Color(102 / 255.0f, 38 / 255.0f, 38 / 255.0f, 1);
                        }
                        friendsList[i].GetComponent<ClickEvent>().enabled = false;
                        friendsList[i].F("plus").SetActive(false);
                    }
                    else
                    {
                        Image head = friendsList[i].transform.Find("mask/icon").Get<Image>();
                        head.enabled = false;
                        Image avatarBorder = friendsList[i].transform.Find("frame").Get<Image>();
                        Model<PlayerModel>.Self.getUserIconBorder(avatarBorder, "1");
                        friendsList[i].transform.Find("success").gameObject.SetActive(false);
                        friendsList[i].transform.Find("invite").gameObject.SetActive(true);
                        friendsList[i].transform.Find("invite").Get<Text>().text = "点击邀请";
                        friendsList[i].transform.Find("invite").Get<Text>().color = new Color(102 / 255.0f, 38 / 255.0f, 38 / 255.0f, 1);
                        friendsList[i].GetComponent<ClickEvent>().enabled = true;
                        friendsList[i].F("plus").SetActive(true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < friendsList.Count; i++)
                {
                    Image head = friendsList[i].transform.Find("mask/icon").Get<Image>();
                    head.enabled = false;
                    Image avatarBorder = friendsList[i].transform.Find("frame").Get<Image>();
                    Model<PlayerModel>.Self.getUserIconBorder(avatarBorder, "1");
                    friendsList[i].transform.Find("success").gameObject.SetActive(false);
                    friendsList[i].transform.Find("invite").gameObject.SetActive(true);
                    friendsList[i].transform.Find("invite").Get<Text>().text = "点击邀请";
                    friendsList[i].transform.Find("invite").Get<Text>().color = new Color(102 / 255.0f, 38 / 255.0f, 38 / 255.0f, 1);
                    friendsList[i].GetComponent<ClickEvent>().enabled = true;
                    friendsList[i].F("plus").SetActive(true);
                }
            }
            setInviteCount();
        }

        public void setInviteCount()
        {
            inviteNum.text = Model<GeneralizeStatuModel>.Self.Vo.spreadCount.ToString();
        }

        void runTable()
        {
            // The light stays off while the wheel turns; moveCallback turns it back on once the
            // iTween completes.
            light.SetActive(false);
            Model<GeneralizeStatuModel>.Self.runTable();
        }


        void shareFriends(int shareParam)
        {
            // The three shareFriend values and shareByWx all start the same WeChat share; any
            // value not listed here does nothing.
            E_ShareCopy shareType = (E_ShareCopy)shareParam;

            if (shareType == E_ShareCopy.shareFriend1 || shareType == E_ShareCopy.shareFriend2 || shareType == E_ShareCopy.shareFriend3)
            {
                Model<ShareModel>.Self.toShare(PlatformType.WeChat);
            }
            else if (shareType == E_ShareCopy.shareByWx)
            {
                Model<ShareModel>.Self.toShare(PlatformType.WeChat);
            }
            else if (shareType == E_ShareCopy.shareByQQ)
            {
                Model<ShareModel>.Self.toShare(PlatformType.QQ);
            }
            else if (shareType == E_ShareCopy.closeQR)
            {
                GeneralizeCtrl.Self.showExpand(false);
            }
            else if (shareType == E_ShareCopy.copyQRCode)
            {
               GeneralizeCtrl.Self. showExpand(true);
            }else if(shareType == E_ShareCopy.copyLink)
            {
                Utils.copyText(Model<ShareModel>.Self.Vo.share_url);
                UIManager.Self.popTip("成功拷贝用户专属链接");
            }
        }

        /// <summary>
        /// 分享回调
        /// </summary>
        /// <param name="reqID"></param>
        /// <param name="state"></param>
        /// <param name="type"></param>
        /// <param name="result"></param>
        void shareHanlder(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            // Called for every share response while subscribed; only the state and platform are
            // logged.
            Debug.LogError("分享回调，状态码:" + state + "，类型：" + type);
            if (state == ResponseState.Success)
            {
            }
        }

        /// <summary>
        /// 显示并且设置大转盘的结果
        /// </summary>
        public void showResult()
        {
            GeneralizeStatusVo vo = Model<GeneralizeStatuModel>.Self.Vo;
            if (vo != null)
            {
                AppSettings.GameConfigShareSetting shareSetting = AppSettings.GameConfigShareSettings.Get(1);

                // The wheel stops on the slot of the server's prize: entry i of reward2 fills slot i.
                long[] prize = Functions.itemStr2IntList(vo.rewardItem)[0];
                // FindIndex matches both the item id and the amount; a result of -1 matches no
                // case below and leaves _angle unchanged.
                int curIdx = Functions.itemStr2IntList(shareSetting.reward2).FindIndex(r => r[0] == prize[0] && r[1] == prize[1]);
                // lastAngle is taken from the previous _angle before the switch overwrites it, so
                // runPlane can cancel the offset the last spin left.
                lastAngle = (360 - _angle);
                // Slot i maps to (360 - 45*i) mod 360 degrees, giving eight slots 45 degrees
                // apart: slot 0 gives 0, slot 2 gives 270 and slot 7 gives 45.
                switch (curIdx)
                {
                    case 0:
                        _angle = 0;
                        break;
                    case 1:
                        _angle = 315;
                        break;
                    case 2:
                        _angle = 270;
                        break;
                    case 3:
                        _angle = 225;
                        break;
                    case 4:
                        _angle = 180;
                        break;
                    case 5:
                        _angle = 135;
                        break;
                    case 6:
                        _angle = 90;
                        break;
                    case 7:
                        _angle = 45;
                        break;
                }
                runPlane();
            }
        }

        /// <summary>
        /// 转动别针
        /// </summary>
        void runPlane()
        {
            // CanRun is cleared first, so actionBtn can't start another spin while this one runs.
            GeneralizeCtrl.Self.CanRun = false;
            // iTween RotateBy takes amounts in full turns, hence the division by 360. The
            // lastAngle term cancels the previous offset, so the pointer always ends at -_angle.
            // Example: rotate 5, previous _angle 90 (lastAngle 270) and new _angle 270 give z = -5
            // - 0.75 - 0.75 = -6.5 turns; starting from -90°, the pointer moves by -2340° to
            // -2430°, which is the same as -270°.
            float angle = -rotate - _angle / 360.0f - lastAngle / 360.0f;
            // The completion callback is found by the name moveCallback on this view's gameObject,
            // so renaming that method stops the light from coming back.
            iTween.RotateBy(point.gameObject,
                iTween.Hash(
                    "z", angle,
                    "speed", speed,
                    "delay", delay,
                    "easeType",
                    runType,
                    "oncomplete", "moveCallback",
                    "onCompleteTarget", gameObject
                    ));
        }

        void moveCallback()
        {
            light.SetActive(true);
        }

        void Update()
        {
            moveName(Time.deltaTime);
        }

        void moveName(float dtTime)
        {
            for (int i = 0; i < nameList.Count; i++)
            {
                float tempY = 0f;
                // A row above y 15 jumps to h (30) below the row before it in list order, and row
                // 0 wraps to the last row. Rows after the first read a neighbour that was already
                // moved this frame. Example: row 0 at 15.2, with the last row at -44.8, jumps to
                // -74.8 and then rises by dt * 12.
                if (nameList[i].transform.localPosition.y > 15)
                {
                    if (i == 0)
                    {
                        tempY = nameList[nameList.Count - 1].transform.localPosition.y - h;
                    }
                    else
                    {
                        tempY = nameList[i - 1].transform.localPosition.y - h;
                    }
                    //刷新名字和奖励
                    if (Model<GeneralizeNameListModel>.Self.nameList != null && Model<GeneralizeNameListModel>.Self.nameList.Count > 0)
                    {
                        // dataIndex walks the model list and wraps to 0 after the last entry; with
                        // 5 entries it shows 0, 1, 2, 3, 4, 0. With no data, a recycled row keeps
                        // its old text.
                        JsonData json = Model<GeneralizeNameListModel>.Self.nameList[dataIndex];
                        string userName = json["user_name"].ToString();
                        string awardNum = json["reward"].ToString();
                        nameList[i].transform.Find("t1").Get<Text>().text = userName;
                        List<long[]> rewardList = Functions.itemStr2IntList(awardNum);
                        string rewardStr = string.Empty;
                        long num = rewardList[0][1];
                        rewardStr = Functions.convertRedPacketNum2RmbNumStr(num) + "奖券";
                        nameList[i].transform.Find("t3").Get<Text>().text = rewardStr;

                        if (dataIndex < Model<GeneralizeNameListModel>.Self.nameList.Count - 1)
                        {
                            dataIndex++;
                        }
                        else
                        {
                            dataIndex = 0;
                        }
                    }
                }
                else
                {
                    tempY = nameList[i].transform.localPosition.y;
                }
                // Every row, recycled or not, then rises by moveSpeed (12) units per second.
                nameList[i].transform.localPosition = new Vector3(nameList[i].transform.localPosition.x, tempY + dtTime * moveSpeed, nameList[i].transform.localPosition.z);
            }
        }

        void initCounter()
        {
            // Without a TimeCounter child, no refresh is ever set up. When the counter completes,
            // a Timer re-requests the name list and sets CountTime from Utils.getDayLastSecond of
            // the server time.
            TimeCounter counter = this.GetChild<TimeCounter>();
            if (counter != null)
            {
                counter.completeCb = () =>
                {
                    Timer.create(() => {
                        Model<GeneralizeNameListModel>.Self.getSeverNameList();
                        counter.CountTime = Utils.getDayLastSecond(GameContext.getServerTime());
                    }, 1, false);
                };
            }
        }
    }
}
