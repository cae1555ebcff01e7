/*
 * Tracks the states of one object, identified by objID, and broadcasts ENTER_STATE, EXIT_STATE and
 * EXECUTE_STATE through EventManager whenever a state is entered, left or run. In single mode it
 * keeps one current state, and entering a new one exits the old. In parallel mode any number of
 * states run together, and their int values are OR-ed into a bit mask. State objects are created
 * on first use and cached per key, and execute runs the active states only when whatever drives
 * the machine calls it.
 */
using System;
using System.Collections.Generic;
using FrameWork.Core;
using UnityEngine;

namespace FrameWork
{
    // 状态机
    public class Fsm<T>
    {
        /// <summary>
        /// Caches FsmState objects by key, so enter and exit on the same key act on the same
        /// object.
        /// </summary>
        private Dictionary<T, FsmState<T>> _allStates;
        private bool _isParallel;

        private FsmState<T> _currentState;
        private FsmState<T> _prevState;

        private List<FsmState<T>> _parallelStates;
        private int _parallels; //记录并行状态
        private int _objID;

        public Fsm(bool isParallel, int objID)
        {
            _isParallel = isParallel;
            _allStates = new Dictionary<T, FsmState<T>>();
            if (_isParallel)
            {
                _parallelStates = new List<FsmState<T>>();
                _parallels = 0;
            }
            _objID = objID;
        }

        public void enter(T state)
        {
            FsmState<T> st = getState(state);
            if (_isParallel)
            {
                st.enter();
                addParallel(st);
            }
            else
            {
                // Calls exit on the current state before the new one is entered.
                // Entering A then B exits A.
                if (_currentState != null)
                {
                    _currentState.exit();
                }
                st.enter();
                _prevState = _currentState;
                _currentState = st;
            }
        }

        /// <summary>
        /// In single mode, exit only sends EXIT_STATE. The current state stays set, and execute
        /// keeps running it until another state is entered.
        /// </summary>
        public void exit(T state)
        {
            FsmState<T> st = getState(state);
            st.exit();
            if (_isParallel)
            {
                removeParallel(st);
            }
        }

        public void execute()
        {
            if (_isParallel)
            {
                if (_parallelStates.Count > 0)
                {
                    foreach (FsmState<T> st in _parallelStates)
                    {
                        st.execute();
                    }
                }
            }
            else if (_currentState != null)
            {
                _currentState.execute();
            }
        }

        public bool existState(T state)
        {
            // In parallel mode, state values must be distinct bit flags. With A = 1 and B = 2 both
            // entered, the mask is 3, and existState(B) gives 3 & 2 = 2, which is true. A state
            // whose value is 0 is never reported as present.
            int iState = (int)Convert.ChangeType(state, typeof(int));
            if (_isParallel)
            {
                return (_parallels & iState) > 0;
            }
            if (CurrentState == null)
            {
                return false;
            }

            int currIntState = (int) Convert.ChangeType(CurrentState.State, typeof (int));
            return currIntState == iState;
        }

        private void addParallel(FsmState<T> st)
        {
            // A running state is not added twice, so entering it again re-sends ENTER_STATE but
            // leaves the list and mask unchanged.
            if (!_parallelStates.Contains(st))
            {
                _parallels |= st.IntState;
                _parallelStates.Add(st);
            }
        }

        private void removeParallel(FsmState<T> st)
        {
            _parallels &= ~st.IntState;
            _parallelStates.Remove(st);
        }

        private bool canEnter(FsmState<T> st)
        {
            if (_isParallel)
            {
                return true;
            }
            if (_currentState == null)
            {
                return true;
            }

            return st.IntState <= _currentState.IntState;
        }

        private FsmState<T> getState(T state)
        {
            if (_allStates.ContainsKey(state))
            {
                return _allStates[state];
            }

            FsmState<T> st = new FsmState<T>(state, _objID);
            _allStates.Add(state, st);
            return st;

        }

        public FsmState<T> CurrentState
        {
            get { return _currentState; }
        }
    }

    public class FsmState<T>
    {
        /// <summary>
        /// Zero for a non-enum T. For an enum it holds the member's int value, which the parallel
        /// mask and existState depend on.
        /// </summary>
        public int IntState { get; set; }  //int值可比较大小
        public T State { get; private set; }

        public int ObjID { get; set; }
        public FsmState(T state,int objID)
        {
            State = state;
            IntState = 0;
            ObjID = objID;
            if (typeof(T).IsEnum)
            {
                IntState = (int)Convert.ChangeType(state, typeof(int));
            }
        }

        public void enter()
        {
            // ENTER_STATE, EXIT_STATE and EXECUTE_STATE are dispatched with the object ID and the state as parameters;
            // delegate subscribers receive only the object ID.
            sendEvent(EventID.ENTER_STATE);
        }

        public void exit()
        {
            sendEvent(EventID.EXIT_STATE);
        }
        public void execute()
        {
            sendEvent(EventID.EXECUTE_STATE);
        }

        private void sendEvent(int eventID)
        {
            EventManager.dispatchEvent(eventID, ObjID, State);
        }
    }
}
