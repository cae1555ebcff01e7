/*
 * Chat window with three scroll lists: all, player and system. Queued messages are replayed in
 * Awake, and new ones come in through chatEventUpdate. updateChatMessage loads a left or right row
 * prefab twice, once for the message's own tab and once for the all tab. The load callbacks read
 * the shared chatVo, currentType and height fields that the latest updateChatMessage set. A time
 * marker is inserted when two neighbouring rows are more than 60 apart in sendTime. A content that
 * grows taller than the viewport is scrolled toward its newest rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using FrameWork;

namespace Monster
{
    public class ChatView : View
    {
        /// <summary>
        /// Added after every row and time marker to the running height totals.
        /// </summary>
        private float spaceH = 20f;//每条消息的上下间距
        //道具个数提示
        public Text itemCount;
        #region 3个滑动界面
        public GameObject viewPort;//视窗
        public GameObject allScroll;//全部
        public GameObject playerScroll;//玩家
        public GameObject sysScroll;//系统
        public Transform allContent;
        public Transform playerContent;
        public Transform sysContent;
        #endregion
        //聊天消息
        public InputField msgField;//输入框
        private GameObject playerMsgBorder;
        private GameObject selfMsgBorder;

        private List<ChatItem> allChatItems;
        private List<ChatItem> playerItems;
        private List<ChatItem> sysItems;

        private List<GameObject> timeIcon;//时间显示(条目左右居中/时间提示图标)

        /// <summary>
        /// The viewport height, captured in Awake. Content taller than this is scrolled.
        /// </summary>
        private float offsetH;//content下移的偏移量
        /// <summary>
        /// Reset to 0 by each updateChatMessage, so these hold only the height added for the
        /// current message.
        /// </summary>
        private float allDtH;//已显示内容的总高度
        private float playerDtH;
        private float sysDtH;

        private ChatVo chatVo;
        /// <summary>
        /// Read by createTimeIconCallback to choose whether a marker goes to the system or the
        /// player content.
        /// </summary>
        private string currentType;//消息类型（1系统 2玩家）

        protected override void Awake()
        {
            base.Awake();
            onEvent(E_Cmd.refreshBag, showItemCount);
            allChatItems = new List<ChatItem>();
            playerItems = new List<ChatItem>();
            sysItems = new List<ChatItem>();
            timeIcon = new List<GameObject>();
            // viewPort must be assigned before initView runs, because replaying messages already
            // compares against offsetH.
            offsetH = viewPort.Get<RectTransform>().sizeDelta.y;
            initView();
            initEvent();
        }

        /// <summary>
        /// 初始化UI显示
        /// </summary>
        private void initView()
        {
            showExistMsg();
            showItemCount();
        }

        private void OnEnable()
        {
            // Every time the view is shown, it switches back to the all tab and re-scrolls each
            // list.
            selectMsg(1);
        }
        private void showItemCount()
        {
            // The count is the stock of the chat item in the bag. It falls back to 0 when the bag
            // has no entry for that item.
            if (Model<BagModel>.Self.selectVo(Model<ChatModel>.Self.chatItemId) == null)
                itemCount.text = "发送(0)";
            else
            itemCount.text = "发送(" + Model<BagModel>.Self.selectVo(Model<ChatModel>.Self.chatItemId).itemCount + ")";
        }

        /// <summary>
        /// 添加聊天界面事件监听
        /// </summary>
        private void initEvent()
        {
            onEvent(E_Cmd.selectChatPage, selectMsg);//界面选中
            onEvent(E_Cmd.chatBtnSend, sendChatMessage);//发送按钮
            onEvent(E_Cmd.chatEventUpdate, updateChatMessage);//更新聊天消息
        }

        /// <summary>
        /// 显示已经存在的聊天条目
        /// </summary>
        private void showExistMsg()
        {
            // Player messages are requested before system messages, so in the all tab rows are
            // grouped by queue, not mixed by time.
            foreach(ChatVo item in Model<ChatModel>.Self.playerMsgQueue)
            {
                updateChatMessage(2, item);
            }
            foreach(ChatVo item in Model<ChatModel>.Self.sysMsgQueue)
            {
                updateChatMessage(1, item);
            }
        }
        /// <summary>
        /// type "1" is a system message and "2" a player message. Every message is built twice,
        /// once for its own tab and once for the all tab; each load hands its message to its row.
        /// </summary>
        private void updateChatMessage(object type, object data)
        {
            allDtH = 0; playerDtH = 0; sysDtH = 0;
            chatVo = data as ChatVo;
            currentType = type.ToString();
            //消息bg
            if (type.ToString() == "1")
            {
                // Both ids are compared as strings. A match means the local user sent the message,
                // so the right-aligned prefab is used.
                if(chatVo.sender_id == Model<UserModel>.Self.Vo.UserId.ToString())
                {
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemRight", createSysItem, chatVo);
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemRight", createAllItem, chatVo);
                }else
                {
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemLeft", createSysItem, chatVo);
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemLeft", createAllItem, chatVo);
                }
            }
            // Any type other than "1" or "2" loads nothing.
            if (type.ToString() == "2")
            {
                if (chatVo.sender_id == Model<UserModel>.Self.Vo.UserId.ToString())
                {
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemRight", createPlayerItem, chatVo);
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemRight", createAllItem, chatVo);
                }
                else
                {
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemLeft", createPlayerItem, chatVo);
                    Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemLeft", createAllItem, chatVo);
                }
            }
        }

        /// <summary>
        /// 发送聊天消息
        /// </summary>
        private void sendChatMessage()
        {
            // Only an exactly empty field is ignored. Whitespace-only text is still sent.
            if (msgField.text == string.Empty) { return; }
            Model<ChatModel>.Self.sendChatMsg(msgField.text, null);
            msgField.text = string.Empty;
        }

        /// <summary>
        /// type 1 shows the all tab, 2 the player tab and 3 the system tab. Each content taller
        /// than the viewport is moved up by the difference. For example, content 900 high in a
        /// viewport 600 high gives y 300, which shows the last 600.
        /// </summary>
        private void selectMsg(int type)
        {
            allScroll.SetActive(type == 1);
            playerScroll.SetActive(type == 2);
            sysScroll.SetActive(type == 3);
            float dH = allContent.GetComponent<RectTransform>().sizeDelta.y;
            if (dH > offsetH)
            {
                allContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, dH - offsetH);
            }
            dH = playerContent.GetComponent<RectTransform>().sizeDelta.y;
            if (dH > offsetH)
            {
                playerContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, dH - offsetH);
            }
            dH = sysContent.GetComponent<RectTransform>().sizeDelta.y;
            if (dH > offsetH)
            {
                sysContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, dH - offsetH);
            }
            sendEvent(E_Cmd.pageSelected, E_Cmd.selectChatPage, type);
        }

        #region 条目生成
        private void createAllItem(GameObject o, object vo)
        {
            chatVo = vo as ChatVo;
            ChatItem chatItem = o.Get<ChatItem>();
            allChatItems.Add(chatItem);
            createAllItemCallback();
        }
        private void createAllItemCallback()
        {
            // A talk_type of "1" is labelled 系统 in the all tab. Otherwise the sender's name is
            // shown.
            allChatItems[allChatItems.Count - 1].setUI(chatVo.talk_type=="1" ? "系统" : chatVo.senderName, chatVo);
            // The newest row is compared only with the previous row in the same list. The gap must
            // be strictly greater than 60.
            if (allChatItems.Count >= 2 && (allChatItems[allChatItems.Count - 1].sendTime - allChatItems[allChatItems.Count - 2].sendTime) > 60)
            {
                Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemTime", createAllTimeIcon);
            }
            allChatItems[allChatItems.Count - 1].gameObject.setParent(allContent, false);
            allDtH += allChatItems[allChatItems.Count - 1].transform.Get<RectTransform>().sizeDelta.y + spaceH;
            var dH = allContent.GetComponent<RectTransform>().sizeDelta.y;
            // Example: viewport 600, content 500, allDtH 120. 500 > 480, so y = 500 − 600 + 120 =
            // 20.
            if (dH > offsetH - allDtH)
            {
                allContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, dH - offsetH + allDtH);
            }
        }

        private void createPlayerItem(GameObject o, object vo)
        {
            chatVo = vo as ChatVo;
            ChatItem chatItem = o.Get<ChatItem>();
            playerItems.Add(chatItem);
            createPlayerItemCallback();
        }
        private void createPlayerItemCallback()
        {
            playerItems[playerItems.Count - 1].setUI(chatVo.senderName, chatVo);
            if (playerItems.Count >= 2 && (playerItems[playerItems.Count - 1].sendTime - playerItems[playerItems.Count - 2].sendTime) > 60)
            {
                // Player and system markers share createTimeIcon, which places them by
                // currentType.
                Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemTime", createTimeIcon);
            }
            playerItems[playerItems.Count - 1].gameObject.setParent(playerContent, false);
            playerDtH += playerItems[playerItems.Count - 1].transform.Get<RectTransform>().sizeDelta.y + spaceH;
            var dH = playerContent.GetComponent<RectTransform>().sizeDelta.y;
            if (dH > offsetH - playerDtH)
            {
                playerContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, dH - offsetH + playerDtH);
            }
        }

        private void createSysItem(GameObject o, object vo)
        {
            chatVo = vo as ChatVo;
            ChatItem chatItem = o.Get<ChatItem>();
            sysItems.Add(chatItem);
            createSysItemCallback();
        }
        private void createSysItemCallback()
        {
            // System rows are always labelled 系统, whatever the sender name.
            sysItems[sysItems.Count - 1].setUI("系统", chatVo);
            if (sysItems.Count >= 2 && (sysItems[sysItems.Count - 1].sendTime - sysItems[sysItems.Count - 2].sendTime) > 60)
            {
                Singleton<ResManager>.Self.loadPrefab(@"Prefab/Items/chatItemTime", createTimeIcon);
            }
            sysItems[sysItems.Count - 1].gameObject.setParent(sysContent, false);
            sysDtH += sysItems[sysItems.Count - 1].transform.Get<RectTransform>().sizeDelta.y + spaceH;
            var dH = sysContent.GetComponent<RectTransform>().sizeDelta.y;
            if(dH > offsetH - sysDtH)
            {
                sysContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, dH - offsetH + sysDtH);
            }
        }

        private void createTimeIcon(GameObject o)
        {
            // Both marker paths append to the same timeIcon list, and each callback fills the last
            // element.
            timeIcon.Add(o);
            createTimeIconCallback();
        }
        private void createAllTimeIcon(GameObject o)
        {
            timeIcon.Add(o);
            createAllTimeIconCallback();
        }
        private void createTimeIconCallback()
        {
            // The time text comes from the newest all-tab row even for player and system markers.
            // sendDate must have a space with at least three characters after it, or Split or
            // Remove throws.
            string[] s = allChatItems[allChatItems.Count - 1].sendDate.Split(' ');//“2017年7月1日 15：23”
            string timeStr = s[1].Remove(s[1].Length - 3, 3);
            timeIcon[timeIcon.Count - 1].GetComponentInChildren<Text>().text = timeStr;

            // Markers go to the content of the latest message's type. A currentType other than "1"
            // or "2" leaves the marker unparented.
            if (currentType == "1")
            {
                timeIcon[timeIcon.Count - 1].gameObject.setParent(sysContent, false);
                sysDtH += timeIcon[timeIcon.Count - 1].transform.Get<RectTransform>().sizeDelta.y + spaceH;
            }
            else if (currentType == "2")
            {
                timeIcon[timeIcon.Count - 1].gameObject.setParent(playerContent, false);
                playerDtH += timeIcon[timeIcon.Count - 1].transform.Get<RectTransform>().sizeDelta.y + spaceH;
            }
        }
        private void createAllTimeIconCallback()
        {
            string[] s = allChatItems[allChatItems.Count - 1].sendDate.Split(' ');//“2017年7月1日 15：23”
            string timeStr = s[1].Remove(s[1].Length - 3, 3);
            timeIcon[timeIcon.Count - 1].GetComponentInChildren<Text>().text = timeStr;
            // All-tab markers always go to allContent, and their height counts toward allDtH.
            timeIcon[timeIcon.Count - 1].gameObject.setParent(allContent, false);
            allDtH += timeIcon[timeIcon.Count - 1].transform.Get<RectTransform>().sizeDelta.y + spaceH;
        }
        #endregion
    }
}
