/*
 * One chat row. setUI fills in the sender name, message text, avatar and frame, keeps the send
 * date and time for ChatView's time markers, and sizes the bubble and row to the laid-out text.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class ChatItem : MonoBehaviour
    {
        public Image icon;
        public Image frame;
        public Text nameText;
        public Text MsgText;
        public Image msgBg;
        public Image bg;
        public string sendDate;
        public long sendTime;

        //新聊天对话
        public void setUI(string name, ChatVo vo)
        {
            nameText.text = name;
            MsgText.text = vo.msg;
            //头像
            Model<PlayerModel>.Self.getUserIcon(icon, vo.avatar, vo.headUrl);
            Model<PlayerModel>.Self.getUserIconBorder(frame, vo.avatar_border);
            sendDate = vo.create_date;
            sendTime = vo.create_time;
            float textH = MsgText.preferredHeight;
            float textW = MsgText.preferredWidth;
            // The bubble width is capped at 260. For example, text 400 wide and 40 high gives a
            // bubble 285 by 60 and a row 100 high.
            if(textW > 260)
            {
                textW = 260;
            }
            msgBg.GetComponent<RectTransform>().SetHeight(textH + 20);
            msgBg.GetComponent<RectTransform>().SetWidth(textW + 25);
            bg.GetComponent<RectTransform>().SetHeight(textH + 60);
        }
    }
}
