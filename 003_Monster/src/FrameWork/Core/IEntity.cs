using System.Collections.Generic;

namespace FrameWork.Core
{
    //EventManager 通过此接口注册与分发，Entity 与 MonoEntity 实现
    public interface IEntity
    {
        //向EventManager 注册的 int 事件id
        List<int> EventList { get; }

        //向EventManager 注册的 string 消息id
        List<string> MsgList { get; }

        void handleEvent(int eventID, params object[] paramList);

        void handleMsg(string msgID, params object[] paramList);
    }
}
