/*
 * Owns one root window group and gates its per-frame update behind IsActive, which starts false.
 * Registration and lookups go straight to the root group once an empty path or null window has
 * been filtered out. Close deactivates the manager and closes every registered window.
 */
using System;
using UnityEngine;


namespace FrameWork
{
    public class DebugWinManager
    {
        #region singleton
        /// <summary>
        /// Created lazily on the first read of Self; the public constructor still allows separate
        /// instances.
        /// </summary>
        private static DebugWinManager _instance = null;
        public static DebugWinManager Self
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DebugWinManager();
                }
                return _instance;
            }
        }
        #endregion

        public DebugWinManager()
        {
            _winRoot = new DebugWinGroup();
            _isActive = false;
        }

        public void update()
        {
            // Nothing updates until a caller sets IsActive to true.
            if(!IsActive)
            {
                return;
            }

            WinRoot.update();
        }

        public void close()
        {
            IsActive = false;
            WinRoot.close();
        }

        public void registerDebugWin(string path, IDebugWin win)
        {
            // Empty paths are dropped here silently, whereas the group itself would throw for
            // them.
            if(String.IsNullOrEmpty(path))
            {
                return;
            }

            if(win == null)
            {
                return;
            }

            WinRoot.registerDebugWin(path, win);
        }

        public IDebugWin getDebugWin(string path)
        {
            return WinRoot.getDebugWin(path);
        }

        public IDebugWin getDebugWin<T>()
        {
            return WinRoot.getDebugWin<T>();
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
            }
        }

        public DebugWinGroup WinRoot
        {
            get
            {
                return _winRoot;
            }
        }



        #region pri
        private DebugWinGroup _winRoot; // root path
        private bool _isActive;
        #endregion
    }
}
