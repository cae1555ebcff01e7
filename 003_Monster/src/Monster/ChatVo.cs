/*
 * Reads one chat message, then stores it in ChatModel and raises chatEventUpdate with the
 * message's talk_type and the message itself. Reading a record is therefore also the step that
 * delivers it to the model and to listeners.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
    public class ChatVo : BaseVo
    {
        public int id;
        public string senderName;
        public string sender_id;
        public string msg;
        public string headUrl;
        public string avatar;
        public string avatar_border;
        public string talk_type;
        public long create_time;
        public string create_date;
        public ChatVo() : base()
        {

        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);
            id = getInt("id", id);
            senderName = getStr("user_name", senderName);
            sender_id = getStr("sender_id", sender_id);
            msg = getStr("msg", msg);
            headUrl = getStr("head_url", headUrl);
            avatar = getStr("avatar", avatar);
            avatar_border = getStr("avatar_border", avatar_border);
            talk_type = getStr("talk_type", talk_type);
            create_time = getLong("create_time", create_time);
            create_date = getStr("create_date", create_date);

            // The model update runs before the event is sent, and both run on every call, so
            // reading the same record twice passes it to updateData twice.
            Model<ChatModel>.Self.updateData(this);
            sendEvent(E_Cmd.chatEventUpdate,talk_type,this);
        }
        
    }
}
