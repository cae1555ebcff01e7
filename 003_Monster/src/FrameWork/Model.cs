/*
 * Caches the value objects built from server messages, keyed by server id, in a lazily created
 * singleton per subclass. The constructor hands the cache to GameContext and subscribes to two
 * game events, which are acted on only after init has named the messages this model uses. init
 * routes each of those messages to read<V>, which finds or creates a vo and merges the fields into
 * it. For a listed message, RECEIVE_DATA_SUCCESS then calls recvDataSuccess and READY_READ_DATA
 * calls beforeRead, both hooks for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FrameWork.Core;
using UnityEngine;

namespace FrameWork
{
    public class Model<T> : Entity, IModel where T : Model<T>
    {
        private Dictionary<int, BaseVo> _baseVos;
        BaseConf _config;
        protected static T _instance;
        private string[] _msgIds;

        /// <summary>
        /// 协议返回的第一个对象客户端线性缓储
        /// </summary>
        protected BaseVo _firstVo;

        public Model()
        {
            _baseVos = new Dictionary<int, BaseVo>();
            Monster.GameContext.addVos(_baseVos);

            onEvent(Monster.GameEvent.RECEIVE_DATA_SUCCESS, (Action<string>) (s =>
            {
                // _msgIds stays null until init runs, so events that arrive earlier are ignored.
                if (_msgIds == null) return;
                for (int i = _msgIds.Length - 1; i >= 0; i--)
                {
                    if (_msgIds[i] == s)
                    {
                        recvDataSuccess();
                        break;
                    }
                }
            }));
            onEvent(Monster.GameEvent.READY_READ_DATA, (Action<object, object>) ((o1, o2) =>
            {
                if (_msgIds == null) return;
                // The two event arguments are cast to strings, the message name and the raw JSON
                // text; the JSON text is passed to beforeRead as its second argument.
                var cmd = (string) o1;
                var jsonStr = (string) o2;
                for (int i = _msgIds.Length - 1; i >= 0; i--)
                {
                    if (_msgIds[i] == cmd)
                    {
                        beforeRead(cmd, jsonStr);
                        break;
                    }
                }
            }));
        }


        /// <summary>
        /// _msgIds指代此model感兴趣的协议
        /// </summary>
        /// <param name="msgIds"></param>
        public virtual void init<V>(params string[] msgIds) where V : BaseVo, new()
        {
            foreach (string msgId in msgIds)
            {
                onMsg(msgId, new Action<Dictionary<string, string>>(read<V>));
            }
            // Calling init again replaces _msgIds, so both event handlers then filter by the
            // latest list only.
            _msgIds = msgIds;
        }

        /// <summary>
        /// 查找
        /// </summary>
        /// <typeparam name="V"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public V getVo<V>(int id) where V : BaseVo
        {
            // Uses a direct cast, so a stored vo of another type throws InvalidCastException,
            // while a missing id yields null.
            if (BaseVos.ContainsKey(id))
                return (V) BaseVos[id];
            else
                return null;
        }

        /// <summary>
        /// Returns the first vo this model created, or null if there is none yet or it is not a V.
        /// </summary>
        public V getVo<V>() where V : BaseVo
            => _firstVo as V;

        protected virtual void beforeRead(string serverCmd, string requestCmd)
        {
        }

        protected virtual void read<V>(Dictionary<string, string> dict) where V : BaseVo, new()
        {
            int id;
            // The id comes from "id", then "user_id", then the ServerId of PlayerModel.Self.Vo.
            // For example, a message with neither field updates the entry under that vo's
            // ServerId; if that vo is null the message is logged and dropped.
            if (dict.ContainsKey("id")) id = int.Parse(dict["id"]);
            else if (dict.ContainsKey("user_id")) id = int.Parse(dict["user_id"]);
            else
            {
                if (Monster.PlayerModel.Self.Vo == null)
                {
                    Debug.LogError("id and user_id not exist, read " + typeof(V));
                    return;
                }
                id = Monster.PlayerModel.Self.Vo.ServerId;
            }

            if (BaseVos.ContainsKey(id))
            {
                var o = BaseVos[id];
                o.read(dict);
            }
            else
            {
                BaseVo o;
                // When the map is empty but a first vo exists, that instance is re-initialised and
                // reused, so references obtained earlier through getVo<V>() stay current.
                if (BaseVos.Count == 0 && _firstVo != null)
                {
                    o = _firstVo;
                }
                else
                {
                    o = new V();
                }

                o.init(dict);
                if (_firstVo == null)
                {
                    _firstVo = o;
                }

                BaseVos[o.ServerId] = o;
            }
        }

        /// <summary>
        /// 这个协议块的消息全都解析完了，可以开始处理了
        /// </summary>
        protected virtual void recvDataSuccess()
        {
            Debug.Log(" model  已经解析完全部服务器消息，BaseVos列表数据已经就绪");
        }

        public Dictionary<int, BaseVo> BaseVos
        {
            get { return _baseVos; }
        }

        public BaseConf BaseConf
        {
            get { return _config; }
            set { _config = value; }
        }

        public virtual IController Controller { get; set; }

        public virtual IView View { get; set; }

        public static T Self
        {
            get
            {
                if (_instance == null)
                {
                    // Takes a parameterless constructor of any visibility. Constructing the
                    // instance runs the Model constructor, which registers the cache and the event
                    // handlers, and reset runs before the instance is returned.
                    var crts = typeof(T).GetConstructors(BindingFlags.Instance | 
                                                         BindingFlags.NonPublic |
                                                         BindingFlags.Public);
                    ConstructorInfo c =
                        Array.Find(crts, info => info.GetParameters().Length == 0);
                    if (c == null)
                    {
                        Debug.LogError(typeof(T).FullName);
                        throw new Exception("继承单例的类必须具有protected 或private 的构造函数");
                    }

                    _instance = c.Invoke(null) as T;
                    _instance.reset();
                }
                return _instance;
            }
        }
    }
}
