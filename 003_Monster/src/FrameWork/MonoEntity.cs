/*
 * A Unity component that lets a game object subscribe to numbered events and to named server
 * messages, which reach it through handleEvent and handleMsg. onEvent and onMsg record each id in
 * a list and the callback in a per-id table, then register the component with EventManager. The
 * dispatch methods cast the incoming parameters to the callback's delegate type. Outgoing calls go
 * the other way: sendEvent forwards to EventManager.dispatchEvent and sendMsg to
 * HttpClient.request. The tables are created in Awake, so subscriptions must come after it, and
 * OnDestroy unregisters the component.
 */
using System;
using System.Collections.Generic;
using FrameWork.Core;
using UnityEngine;

namespace FrameWork
{
    public class MonoEntity : MonoBehaviour, IEntity
    {
        private int _entityID;
        /// <summary>
        /// Callbacks are stored as object because several delegate types share one list per id;
        /// dispatch recovers the type with as-casts.
        /// </summary>
        private Dictionary<int, List<object>> _eventHash;
        /// <summary>
        /// _eventList and _msgList hold each subscribed id once, in subscription order, and are
        /// exposed through EventList and MsgList.
        /// </summary>
        private List<int> _eventList;
        private Dictionary<string, List<object>> _msgHash;
        private List<string> _msgList;

        public MonoEntity()
        {
        }

        public List<int> EventList
        {
            get { return _eventList; }
        }

        public List<string> MsgList
        {
            get { return _msgList; }
        }

        public int EntityID
        {
            get
            {
                // Awake sets the id to -1, so the first read after Awake takes a value from
                // EngineConst.EntityID and later reads return that same value.
                if (_entityID < 0) _entityID = EngineConst.EntityID;
                return _entityID;
            }
        }

        public bool IsDestroyed
        {
            // Unity overloads == so that a destroyed component compares equal to null, which lets
            // this detect destruction while the C# reference is still held.
            get { return this == null || gameObject == null; }
        }

        protected virtual void Awake()
        {
            // Subclasses that override Awake must call base.Awake, or the tables stay null and
            // onEvent, onMsg and both dispatch methods throw NullReferenceException.
            _entityID = -1;
            _eventHash = new Dictionary<int, List<object>>();
            _msgHash = new Dictionary<string, List<object>>();
            _msgList = new List<string>();
            _eventList = new List<int>();
        }

        /// <summary>
        /// 从EventManager注销
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Overrides must call base.OnDestroy so the component is unregistered from
            // EventManager.
            EventManager.unregisterEntity(this);
        }

        public virtual void reset()
        {
        }

        public virtual void sendEvent(object evID, params object[] paramList)
        {
            // evID is unboxed to int, so it must be a boxed int or an enum whose underlying type
            // is int; any other type throws InvalidCastException. The same holds for every onEvent
            // overload.
            EventManager.dispatchEvent((int) evID, paramList);
        }

        public virtual void sendMsg(string msgID, params object[] paramList)
        {
            HttpClient.request(msgID, paramList);
        }

        public virtual void sendMsg(string msgID, Action act, params object[] paramList)
        {
            HttpClient.request(msgID, act, paramList);
        }

        public virtual void sendMsg(string msgID, Action<bool> act, params object[] paramList)
        {
            HttpClient.request(msgID, act, paramList);
        }

        /// <summary>
        /// Each onMsg and onEvent overload differs only in the delegate type it accepts; all end in
        /// the same add2List and add2Hash pair.
        /// </summary>
        protected void onMsg(string msgID, Action<Dictionary<string, string>> act)
        {
            add2List(msgID);
            add2Hash(msgID, act);
        }

        protected void onMsg(string msgID, Action<int> act)
        {
            add2List(msgID);
            add2Hash(msgID, act);
        }

        protected void onMsg(string msgID, Action<int, string> act)
        {
            add2List(msgID);
            add2Hash(msgID, act);
        }

        protected void onEvent(object evID, Action act)
        {
            var id = (int)evID;
            add2List(id);
            add2Hash(id, act);
        }

        protected void onEvent(object evID, Action<int> act)
        {
            var id = (int)evID;
            add2List(id);
            add2Hash(id, act);
        }

        protected void onEvent(object evID, Action<string> act)
        {
            var id = (int)evID;
            add2List(id);
            add2Hash(id, act);
        }

        protected void onEvent(object evID, Action<GameObject> act)
        {
            var id = (int) evID;
            add2List(id);
            add2Hash(id, act);
        }

        protected void onEvent(object evID, Action<object, object> act)
        {
            var id = (int) evID;
            add2List(id);
            add2Hash(id, act);
        }

        protected void onEvent(object evID, Action<object, object, object> act)
        {
            var id = (int)evID;
            add2List(id);
            add2Hash(id, act);
        }

        protected void onEvent(object evID, Action<object, object, object, object> act)
        {
            var id = (int)evID;
            add2List(id);
            add2Hash(id, act);
        }

        /// <summary>
        /// Walks the callbacks for the event in subscription order, calls only the first one whose
        /// delegate type matches, and returns, so later callbacks for the same id do not run.
        /// paramList must hold as many values as that delegate takes, of matching types, or the
        /// index or the cast throws. An event id with no callbacks does nothing.
        /// </summary>
        public void handleEvent(int eventID, params object[] paramList)
        {
            if (_eventHash.ContainsKey(eventID))
            {
                var list = _eventHash[eventID];
                foreach (var a in list)
                {
                    var action = a as Action;
                    if (action != null)
                    {
                        action();
                        return;
                    }
                    else
                    {
                        var intFun = a as Action<int>;
                        if (intFun != null)
                        {
                            // The (int) unboxing needs an actual boxed int; a boxed long or a
                            // string here throws InvalidCastException.
                            intFun((int)paramList[0]);
                            return;
                        }
                        else
                        {
                            var strFun = a as Action<string>;
                            if (strFun != null)
                            {
                                strFun((string)paramList[0]);
                                return;
                            }
                            else
                            {
                                var gFun = a as Action<GameObject>;
                                if (gFun != null)
                                {
                                    gFun((GameObject) paramList[0]);
                                    return;
                                }
                                else
                                {
                                    // The multi-argument delegates receive the raw objects and
                                    // leave the casts to the callback, as the READY_READ_DATA
                                    // handler in Model does.
                                    var func = a as Action<object, object>;
                                    if (func != null)
                                    {
                                        func(paramList[0], paramList[1]);
                                        return;
                                    }
                                    else
                                    {
                                        var func2 = a as Action<object, object, object>;
                                        if (func2 != null)
                                        {
                                            func2(paramList[0], paramList[1], paramList[2]);
                                            return;
                                        }
                                        else
                                        {
                                            var func3 = a as Action<object, object, object, object>;
                                            if (func3 != null)
                                            {
                                                func3(paramList[0], paramList[1], paramList[2], paramList[3]);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For Action&lt;int&gt;, Action&lt;Dictionary&lt;string, string&gt;&gt; and Action&lt;int,
        /// string&gt; callbacks it calls the first match in subscription order and returns.
        /// paramList[0] is cast to the delegate's first parameter type, and paramList[1] to string
        /// for the two-argument form.
        /// </summary>
        public void handleMsg(string msgID, params object[] paramList)
        {
            if (_msgHash.ContainsKey(msgID))
            {
                var list = _msgHash[msgID];
                foreach (var a in list)
                {
                    var intFun = a as Action<int>;
                    if (intFun != null)
                    {
                        intFun((int) paramList[0]);
                        return;
                    }
                    else
                    {
                        var dicFun = a as Action<Dictionary<string, string>>;
                        if (dicFun != null)
                        {
                            dicFun((Dictionary<string, string>)paramList[0]);
                            return;
                        }
                        else
                        {
                            var cs2ds = a as Action<Dictionary<int, Dictionary<string, string>>>;
                            if (cs2ds != null)
                            {
                                cs2ds((Dictionary<int, Dictionary<string, string>>) paramList[0]);
                            }
                            var intStrFun = a as Action<int, string>;
                            if (intStrFun != null)
                            {
                                intStrFun((int) paramList[0], (string)paramList[1]);
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void add2Hash(int eventID, object act)
        {
            List<object> list;
            if (_eventHash.ContainsKey(eventID))
            {
                list = _eventHash[eventID];
            }
            else
            {
                list = new List<object>();
                _eventHash[eventID] = list;
            }
            // Contains uses delegate equality, meaning the same method on the same target, so
            // subscribing one method of one object twice leaves a single entry.
            if (!list.Contains(act))
            {
                list.Add(act);
            }

            EventManager.registerEntity(this);
        }

        private void add2Hash(string msgID, object act)
        {
            List<object> list;
            if (_msgHash.ContainsKey(msgID))
            {
                list = _msgHash[msgID];
            }
            else
            {
                list = new List<object>();
                _msgHash[msgID] = list;
            }
            if (!list.Contains(act))
            {
                list.Add(act);
            }

            EventManager.registerEntity(this);
        }

        /// <summary>
        /// 加入到监听协议列表
        /// </summary>
        /// <param name="eventId"></param>
        private void add2List(int eventId)
        {
            // Keeps the list free of duplicates, so an id subscribed with several callbacks
            // appears once.
            if (_eventList.Contains(eventId)) return;
            _eventList.Add(eventId);
        }

        private void add2List(string msgId)
        {
            if (_msgList.Contains(msgId)) return;
            _msgList.Add(msgId);
        }
    }
}
