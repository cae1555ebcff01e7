/*
 * Base for objects that listen for events and messages. onEvent and onMsg store a typed callback
 * per ID in the entity's own tables, record the ID in EventList or MsgList, and register the
 * entity with EventManager. When EventManager later dispatches an int event or a message, it calls
 * handleEvent or handleMsg. These find the stored callbacks for that ID, test each against the
 * supported delegate shapes, and invoke the first one that fits with values unpacked from the
 * parameter array. The send methods go the other way, handing IDs to EventManager or requests to
 * HttpClient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    //推荐做法是程序定义常量，资源表中填写，开发时尽可能少涉及程序
    public abstract class Entity : FrameWork.Core.IEntity
    {
        /// <summary>
        /// -1 means no ID has been assigned yet, and EntityID fills it on first read.
        /// </summary>
        private int _entityID;

        //方法回调
        private Dictionary<int, List<object>> _eventHash;
        private Dictionary<string, List<object>> _msgHash;

        //Entity 向EventManager 注册的 id
        private List<int> _eventList;
        private List<string> _msgList;

        /// <summary>
        /// reset is called from here, so an override runs before a derived class's constructor
        /// body. At that point it sees only field initializers and these empty tables.
        /// </summary>
        public Entity()
        {
            _entityID = -1;

            _eventHash = new Dictionary<int, List<object>>();
            _msgHash = new Dictionary<string, List<object>>();

            _msgList = new List<string>();
            _eventList = new List<int>();

            reset();
        }

        /// <summary>
        /// On finalization the entity is removed from every EventManager table it joined, using the
        /// current EventList and MsgList.
        /// </summary>
        ~Entity()
        {
            Core.EventManager.unregisterEntity(this);
        }

        //全局唯一	
        public int EntityID
        {
            // The value comes from EngineConst.EntityID on first read and is kept, so later reads
            // return the same ID.
            get
            {
                if (_entityID < 0)
                {
                    _entityID = EngineConst.EntityID;
                }
                return _entityID;
            }
        }

        // 对象自身需要执行逻辑或者访问其他对象
        public virtual void reset()
        {
        }

        // 玩家->控制层，  消息源，多消息，非网络消息 eg：100 = 1 * 100 + 0000 
        // 可扩展可管理 require EventType.cs
        public virtual void sendEvent(object evID, params object[] paramList)
        {
            // The int overload of dispatchEvent reaches registered entities through handleEvent as
            // well as ActionHash delegates.
            Core.EventManager.dispatchEvent((int)evID, paramList);
        }

        // Controller -> Model
        // Handler RequestComand @Protocol
        public virtual void sendEvent(string evID, params object[] paramList)
        {
            // The string overload of dispatchEvent reaches only ActionHash2 and ActionHash1
            // delegates, not entity handlers.
            Core.EventManager.dispatchEvent(evID, paramList);
        }

        // Model->server server->model
        public virtual void sendMsg(string msgID, params object[] paramList)
        {
            // Within EventManager, onMsg callbacks are reached only through dispatchMsg with the
            // same ID, which calls handleMsg.
            HttpClient.request(msgID, paramList);
        }

        public virtual void sendMsg(string msgID, Action act, params object[] paramList)
        {
            HttpClient.request(msgID, act, paramList);
        }

        //false: 断线状态
        public virtual void sendMsg(string msgID, Action<bool> act, params object[] paramList)
        {
            HttpClient.request(msgID, act, paramList);
        }
        public virtual void sendMsg(string msgID, Action act, Action beforeAct, params object[] paramList)
        {
            HttpClient.request(msgID, act, beforeAct, paramList);
        }
 
        // 服务端(数据)->客户端(模型)
        // 服务端接口的回调， 自身对象若更新包含UI的部分则应为回调设计为coroutine 
        protected void onMsg(string msgID, Action<Dictionary<string, string>> act)
        {
            // The ID has to be in MsgList before add2Hash runs, because add2Hash calls
            // registerEntity, which reads MsgList to decide where the entity is listed.
            add2List(msgID);
            add2Hash(msgID, act);
        }

        // 服务端(数据)->客户端(模型)
        protected void onMsg(string msgID, Action<int> act)
        {
            add2List(msgID);
            add2Hash(msgID, act);
        }

        // 服务端，ERROR
        protected void onMsg(string msgID, Action<int, string> act)
        {
            add2List(msgID);
            add2Hash(msgID, act);
        }

        // 自身对象系统内部的运行 ControllerA->ControllerB
        // args方法执行的参数
        protected void onEvent(object evID, Action act)
        {
            // The ID is added to EventList before add2Hash registers the entity, for the same
            // reason as in onMsg.
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        protected void onEvent(object evID, Action<int> act)
        {
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        //  界面包含多个字符串信息， EventManager.dispatchEvent(EV_QUEST_EXE, taskId, stage::Completed);
        //
        protected void onEvent(object evID, Action<string> act)
        {
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        //点击回调事件，很好用。
        protected void onEvent(object evID, Action<GameObject> act)
        {
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        protected void onEvent(object evID, Action<object,object> act)
        {
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        protected void onEvent(object evID, Action<object,object, object> act)
        {
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        protected void onEvent(object evID, Action<object, object, object, object> act)
        {
            int intId = (int)evID;
            add2List(intId);
            add2Hash(intId, act);
        }

        /// <summary>
        /// Each branch breaks out of the loop after invoking a callback, so only the first callback
        /// in the list with a supported shape runs per dispatch. paramList must hold at least as
        /// many values as that callback takes, and each value is cast to the callback's parameter
        /// type. Only the Action&lt;string&gt; shape accepts an empty array, and it then gets null.
        /// For example, an Action&lt;object,object&gt; gets paramList[0] and paramList[1].
        /// </summary>
        public void handleEvent(int eventID, params object[] paramList)
        {
            if (_eventHash.ContainsKey(eventID))  // 对象为空判null 而非 empty
            {
                List<object> aList = _eventHash[eventID];
                foreach (object act in aList)
                {
                    Action act1 = act as Action;
                    if (act1 != null)
                    {
                        act1();
                        break;
                    }

                    Action<int> act2 = act as Action<int>;
                    if (act2 != null)
                    {
                        act2((int)paramList[0]);
                        break;
                    }

                    Action<string> act3 = act as Action<string>;
                    if (act3 != null)
                    {
                        if (paramList.Length == 0)
                        {
                            act3(null);
                        }
                        else
                        {
                            act3((string)paramList[0]);
                        }
                        break;
                    }

                    Action<GameObject> act4 = act as Action<GameObject>;
                    if (act4 != null)
                    {
                        act4((GameObject)paramList[0]);
                        break;
                    }

                    Action<object, object> act5 = act as Action<object, object>;
                    if (act5 != null)
                    {
                        act5(paramList[0],paramList[1]);
                        break;
                    }

                    Action<object,object, object> act6 = act as Action<object,object, object>;
                    if (act6 != null)
                    {
                        act6(paramList[0],paramList[1],paramList[2]);
                        break;
                    }

                    Action<object,object,object, object> act7 = act as Action<object,object,object, object>;
                    if (act7 != null)
                    {
                        act7(paramList[0],paramList[1], paramList[2],paramList[3]);
                        break;
                    }
                }
            }
        }

        //请求消息
        public void handleMsg(string msgID, params object[] paramList)
        {
            // Follows the same pattern for messages. Action<int> unboxes the first value,
            // Action<int,string> casts the first two, and dictionary callbacks receive the first
            // value cast to their dictionary type.
            if (_msgHash.ContainsKey(msgID))
            {
                List<object> aList = _msgHash[msgID];
                foreach (object act in aList)
                {
                    Action<int> act1 = act as Action<int>;
                    if (act1 != null)
                    {
                        act1((int)paramList[0]);
                        break;
                    }

                    Action<Dictionary<string, string>> act2 = act as Action<Dictionary<string, string>>;
                    if (act2 != null)
                    {
                        act2((Dictionary<string, string>)paramList[0]);
                        break;
                    }

                    Action<Dictionary<int, Dictionary<string, string>>> act3 = act as Action<Dictionary<int, Dictionary<string, string>>>;
                    if (act3 != null)
                    {
                        act3((Dictionary<int, Dictionary<string, string>>)paramList[0]);
                    }

                    Action<int,string> act4 = act as Action<int,string>;
                    if (act4 != null)
                    {
                        act4((int)paramList[0],(string)paramList[1]);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Adds the callback once per ID, then registers the whole entity again. EventManager skips
        /// IDs it already has, so repeated calls only list the new ones.
        /// </summary>
        private void add2Hash(int eventID, object act)
        {
            List<object> aList;
            if (_eventHash.ContainsKey(eventID))
            {
                aList = _eventHash[eventID];
            }
            else
            {
                aList = new List<object>();
                _eventHash[eventID] = aList;
            }

            if (!aList.Contains(act))
            {
                aList.Add(act);
            }

            Core.EventManager.registerEntity(this);
        }


        private void add2Hash(string msgID, object act)
        {
            List<object> aList;
            if (_msgHash.ContainsKey(msgID))
            {
                aList = _msgHash[msgID];
            }
            else
            {
                aList = new List<object>();
                _msgHash[msgID] = aList;
            }

            if (!aList.Contains(act))
            {
                aList.Add(act);
            }

            Core.EventManager.registerEntity(this);
        }

        /// <summary>
        /// Keeps each ID once, so EventList and MsgList hold no duplicates.
        /// </summary>
        private void add2List(int eventId)
        {
            if (_eventList.Contains(eventId))
            {
                return;
            }

            _eventList.Add(eventId);
        }

        private void add2List(string msgId)
        {
            if (_msgList.Contains(msgId))
            {
                return;
            }

            _msgList.Add(msgId);
        }

        /// <summary>
        /// EventManager reads these lists to register and unregister the entity. The live lists are
        /// returned.
        /// </summary>
        public List<string> MsgList
        {
            get { return _msgList; }
        }

        public List<int> EventList
        {
            get { return _eventList; }
        }
    }
}
