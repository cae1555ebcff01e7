/*
 * Routes events by ID to two kinds of listeners kept in static tables. Entities are looked up by
 * int ID in EventHash and by string ID in MsgHash, and are called through handleEvent or
 * handleMsg. Plain delegates are kept by int ID in ActionHash, by string ID with no argument in
 * ActionHash1, and by string ID with one argument in ActionHash2. Entities join through
 * registerEntity, which reads their EventList and MsgList, and delegates join through the
 * addAction overloads. dispatchEvent with an int reaches EventHash entities and then ActionHash
 * delegates, dispatchEvent with a string reaches ActionHash2 and then ActionHash1, and only
 * dispatchMsg reaches MsgHash entities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.Core
{
    //解耦
    public class EventManager
    {
        /// <summary>
        /// Maps int event IDs to the entities listening for them. registerEntity fills it from each
        /// entity's EventList.
        /// </summary>
        private static Dictionary<int, List<IEntity>> _eventHash;
        /// <summary>
        /// Maps string message IDs to listening entities. Only dispatchMsg reads it.
        /// </summary>
        private static Dictionary<string, List<IEntity>> _msgHash;

        public static Dictionary<string, List<IEntity>> MsgHash
        {
            get
            {
                if (_msgHash == null)
                {
                    _msgHash = new Dictionary<string, List<IEntity>>();
                }
                return _msgHash;
            }
        }

        public static Dictionary<int, List<IEntity>> EventHash
        {
            get
            {
                if (_eventHash == null)
                {
                    _eventHash = new Dictionary<int, List<IEntity>>();
                }
                return _eventHash;
            }
        }

        /// <summary>
        /// Maps int event IDs to one-argument delegates. dispatchEvent(int) calls them after the
        /// entities.
        /// </summary>
        private static Dictionary<int, List<Action<object>>> _actionHash;

        public static Dictionary<int, List<Action<object>>> ActionHash
        {
            get
            {
                if (_actionHash == null)
                {
                    _actionHash = new Dictionary<int, List<Action<object>>>();
                }
                return _actionHash;
            }
        }

        //Cocos Action 风格
        private static Dictionary<string, List<Action>> _actionHash1;

        public static Dictionary<string, List<Action>> ActionHash1
        {
            get
            {
                if (_actionHash1 == null)
                {
                    _actionHash1 = new Dictionary<string, List<Action>>();
                }
                return _actionHash1;
            }
        }

        private static Dictionary<string, List<Action<object>>> _actionHash2;

        public static Dictionary<string, List<Action<object>>> ActionHash2
        {
            get
            {
                if (_actionHash2 == null)
                {
                    _actionHash2 = new Dictionary<string, List<Action<object>>>();
                }
                return _actionHash2;
            }
        }




        /// <summary>
        /// Adds the entity under every ID in its lists and skips IDs it is already listed under.
        /// Calling this again after the lists grow therefore only adds the new IDs.
        /// </summary>
        public static void registerEntity(IEntity entity)
        {
            if (entity.EventList != null && entity.EventList.Count > 0)
            {
                for (int i = 0; i < entity.EventList.Count; i++)
                {
                    addEntity(entity.EventList[i], entity);
                }
            }

            if (entity.MsgList != null && entity.MsgList.Count > 0)
            {
                for (int i = 0; i < entity.MsgList.Count; i++)
                {
                    addEntity(entity.MsgList[i], entity);
                }
            }
        }

        /// <summary>
        /// Removes the entity from each ID in its current lists and ignores IDs or entities that
        /// are not listed. Lists that become empty stay in the tables.
        /// </summary>
        public static void unregisterEntity(IEntity entity)
        {
            if (entity.EventList != null && entity.EventList.Count > 0)
            {
                for (int i = 0; i < entity.EventList.Count; i++)
                {
                    removeEntity(entity.EventList[i], entity);
                }
            }

            if (entity.MsgList != null && entity.MsgList.Count > 0)
            {
                for (int i = 0; i < entity.MsgList.Count; i++)
                {
                    removeEntity(entity.MsgList[i], entity);
                }
            }
        }

        /// <summary>
        /// evID must unbox to an int, otherwise the cast throws. A delegate added twice is stored
        /// once, because List.Contains compares delegates by target and method.
        /// </summary>
        public static void addAction(object evID, Action<object> eventAction)
        {
            int eventID = (int)evID;

            List<Action<object>> aList;
            if (ActionHash.ContainsKey(eventID))
            {
                aList = ActionHash[eventID];
            }
            else
            {
                aList = new List<Action<object>>();
                ActionHash.Add(eventID, aList);
            }

            if (!aList.Contains(eventAction))
            {
                aList.Add(eventAction);
            }
        }

        /// <summary>
        /// Parameterless handlers live in ActionHash1. Only dispatchEvent(string) runs them, after
        /// the ActionHash2 handlers.
        /// </summary>
        public static void addAction(string eventID, Action eventAction)
        {
            List<Action> aList;
            if (ActionHash1.ContainsKey(eventID))
            {
                aList = ActionHash1[eventID];
            }
            else
            {
                aList = new List<Action>();
                ActionHash1.Add(eventID, aList);
            }

            if (!aList.Contains(eventAction))
            {
                aList.Add(eventAction);
            }
        }

        /// <summary>
        /// Resolves to the string addAction overload, so the handler lands in ActionHash2.
        /// </summary>
        public static void addObjectEvent(string eventID, Action<object> eventAction)
        {
            addAction(eventID, eventAction);
        }

        /// <summary>
        /// Wraps arg in an array so that it reaches subscribers as the first parameter. This also
        /// reaches any parameterless ActionHash1 handlers on the same ID.
        /// </summary>
        public static void dispatchObjectEvent(string eventID, object arg = null)
        {
            dispatchEvent(eventID, new object[] {arg});
        }

        public static void removeObjectEvent(string eventID, Action<object> eventAction)
        {
            removeAction(eventID, eventAction);
        }

        /// <summary>
        /// A string ID selects this overload over the object one, which would cast its ID to int.
        /// </summary>
        public static void addAction(string eventID, Action<object> eventAction)
        {
            List<Action<object>> aList;
            if (ActionHash2.ContainsKey(eventID))
            {
                aList = ActionHash2[eventID];
            }
            else
            {
                aList = new List<Action<object>>();
                ActionHash2.Add(eventID, aList);
            }

            if (!aList.Contains(eventAction))
            {
                aList.Add(eventAction);
            }
        }


        /// <summary>
        /// Removing a delegate that was never added, or removing under an unknown ID, does nothing.
        /// </summary>
        public static void removeAction(object evID, Action<object> eventAction)
        {
            int eventID = (int)evID;

            if (ActionHash.ContainsKey(eventID))
            {
                List<Action<object>> aList = ActionHash[eventID];
                if (aList.Contains(eventAction))
                {
                    aList.Remove(eventAction);
                }
            }
        }

        public static void removeAction(string eventID, Action<object> eventAction)
        {
            if (ActionHash2.ContainsKey(eventID))
            {
                List<Action<object>> aList = ActionHash2[eventID];
                if (aList.Contains(eventAction))
                {
                    aList.Remove(eventAction);
                }
            }
        }

        public static void removeAction(string eventID, Action eventAction)
        {
            if (ActionHash1.ContainsKey(eventID))
            {
                List<Action> aList = ActionHash1[eventID];
                if (aList.Contains(eventAction))
                {
                    aList.Remove(eventAction);
                }
            }
        }

        /// <summary>
        /// Calls handleMsg on each registered entity in list order and passes every parameter
        /// through. No delegate table is consulted.
        /// </summary>
        public static void dispatchMsg(string msgID, params object[] paramList)
        {
            if (MsgHash.ContainsKey(msgID))
            {
                List<IEntity> eList = MsgHash[msgID];
                for (int i = 0; i < eList.Count; i++)
                {
                    eList[i].handleMsg(msgID, paramList);
                }
            }
        }

        /// <summary>
        /// Lists are walked from the end, so a handler that removes itself during dispatch does not
        /// make the loop skip another handler, and null entries met on the way are dropped. Each
        /// delegate gets only the first parameter, or null when none was given. For example,
        /// dispatchEvent("x", 5, "a") passes 5 to ActionHash2 handlers, while ActionHash1 handlers
        /// get nothing.
        /// </summary>
        public static void dispatchEvent(string eventID, params object[] paramList)
        {
            if (ActionHash2.ContainsKey(eventID))
            {
                List<Action<object>> eList = ActionHash2[eventID];
                for (int i = eList.Count - 1; i >= 0; i--)
                {
                    if (eList[i] != null)
                    {
                        if (paramList.Length > 0)
                        {
                            eList[i](paramList[0]);
                        }
                        else
                        {
                            eList[i](null);
                        }
                    }
                    else
                    {
                        eList.RemoveAt(i);
                    }
                }
            }

            if (ActionHash1.ContainsKey(eventID))
            {
                List<Action> eList = ActionHash1[eventID];
                for (int i = eList.Count - 1; i >= 0; i--)
                {
                    if (eList[i] != null)
                    {
                        eList[i]();
                    }
                    else
                    {
                        eList.RemoveAt(i);
                    }
                }
            }
        }

        //int event 
        public static void dispatchEvent(int eventID, params object[] paramList)
        {
            // Entities run first, in registration order, and each receives the whole parameter
            // array. Their handleEvent decides how many values it reads.
            if (EventHash.ContainsKey(eventID))
            {
                List<IEntity> eList = EventHash[eventID];
                for (int i = 0; i < eList.Count; i++)
                {
                    eList[i].handleEvent(eventID, paramList);
                }
            }

            if (ActionHash.ContainsKey(eventID))
            {
                List<Action<object>> eList = ActionHash[eventID];
                // Walked backwards like the string overload, and likewise passes only
                // paramList[0], or null.
                for (int i = eList.Count - 1; i >= 0; i--)
                {
                    if (eList[i] != null)
                    {
                        if (paramList.Length > 0)
                        {
                            eList[i](paramList[0]);
                        }
                        else
                        {
                            eList[i](null);
                        }
                    }
                    else
                    {
                        eList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Used by registerEntity for int IDs. The Contains check keeps an entity listed once per
        /// ID.
        /// </summary>
        private static void addEntity(int intId, IEntity entity)
        {
            List<IEntity> eList = null;
            if (EventHash.ContainsKey(intId))
            {
                eList = EventHash[intId];
            }
            else
            {
                eList = new List<IEntity>();
                EventHash.Add(intId, eList);
            }

            if (!eList.Contains(entity))
            {
                eList.Add(entity);
            }
        }

        /// <summary>
        /// String counterpart that fills MsgHash instead of EventHash.
        /// </summary>
        private static void addEntity(string strId, IEntity entity)
        {
            List<IEntity> eList = null;
            if (MsgHash.ContainsKey(strId))
            {
                eList = MsgHash[strId];
            }
            else
            {
                eList = new List<IEntity>();
                MsgHash.Add(strId, eList);
            }

            if (!eList.Contains(entity))
            {
                eList.Add(entity);
            }
        }

        private static void removeEntity(int intId, IEntity entity)
        {
            if (EventHash.ContainsKey(intId))
            {
                List<IEntity> eList = EventHash[intId];
                if (eList.Contains(entity))
                {
                    eList.Remove(entity);
                }
            }
        }

        private static void removeEntity(string strId, IEntity entity)
        {
            if (MsgHash.ContainsKey(strId))
            {
                List<IEntity> eList = MsgHash[strId];
                if (eList.Contains(entity))
                {
                    eList.Remove(entity);
                }
            }
        }
    }
}
