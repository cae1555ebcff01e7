/*
 * Keeps an ordered tree of named debug windows, where each group holds name and window pairs and
 * may nest further groups. Slash-separated paths are split at the first slash and resolved one
 * level per recursive call, and registration creates any missing groups on the way. Enter, exit
 * and update reach only the child at SelectedIndex, while close closes every child and empties the
 * list. WinNames is rebuilt after each addition so it lists names in registration order.
 */
using System;
using System.Collections.Generic;


namespace FrameWork
{

    public sealed class DebugWinGroup : IDebugWin
    {
        public DebugWinGroup()
        {
            // Entries stay in registration order, and both SelectedIndex and WinNames index into
            // that order.
            _debugWins = new List<KeyValuePair<string, IDebugWin>>();
            // Zero selects the first registered entry once one exists; until then SelectedWindow
            // is null.
            _selectedIndex = 0;
            _winNames = null;
        }

        public void init(params object[] args)
        {
        }

        /// <summary>
        /// Closes every direct child, so nested groups close their own children in turn, then drops
        /// all entries.
        /// </summary>
        public void close()
        {
            foreach(var v in _debugWins)
            {
                v.Value.close();
            }
            _debugWins.Clear();
        }

        public void onEnter()
        {
            IDebugWin win = SelectedWindow;
            if (win != null)
            {
                win.onEnter();
            }
        }

        public void onExit()
        {
            IDebugWin win = SelectedWindow;
            if (win != null)
            {
                win.onExit();
            }
        }

        /// <summary>
        /// Only the selected child is updated; if that child is a group, the call descends to that
        /// group's selected child.
        /// </summary>
        public void update()
        {
            IDebugWin win = SelectedWindow;
            if (win != null)
            {
                win.update();
            }
        }

        public void onDraw()
        {
        }

        /// <summary>
        /// For "Battle/Units/Info" the root gets or creates group "Battle", that group gets or
        /// creates "Units", and "Info" is stored inside "Units".
        /// </summary>
        public void registerDebugWin(string path, IDebugWin win)
        {
            if(String.IsNullOrEmpty(path))
            {
                throw new Exception("Path is invalid.");
            }

            // A path with no slash, or whose first slash is its last character, is a leaf name, so
            // "Tools/" is stored whole under the key "Tools/".
            int index = path.IndexOf('/');
            if (index < 0 || index >= path.Length - 1)
            {
                // An existing name keeps its window and the new one is dropped without an error.
                if(null != findDebugWin(path))
                {
                    return;
                }
                _debugWins.Add(new KeyValuePair<string, IDebugWin>(path, win));
                refreshWinNames();
                return;
            }

            string groupName = path.Substring(0, index);
            string restPath = path.Substring(index + 1);
            // The name before the slash must name a group or nothing; an existing plain window
            // under that name makes this cast throw.
            DebugWinGroup group = (DebugWinGroup)findDebugWin(groupName);
            if (null == group)
            {
                group = new DebugWinGroup();
                _debugWins.Add(new KeyValuePair<string, IDebugWin>(groupName, group));
                refreshWinNames();
            }
            group.registerDebugWin(restPath, win);

        }

        /// <summary>
        /// Searches only this level, not nested groups, and needs an exact runtime type match, so
        /// subclasses of T do not match; the first match in registration order wins.
        /// </summary>
        public IDebugWin getDebugWin<T>()
        {
            foreach(var v in _debugWins)
            {
                if (v.Value.GetType() == typeof(T))
                {
                    return v.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a path the same way registration does, but returns null instead of creating a
        /// group when a segment is missing.
        /// </summary>
        public IDebugWin getDebugWin(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return null;
            }

            int index = path.IndexOf('/');
            if (index < 0 || index >= path.Length - 1)
            {
                return findDebugWin(path);
            }

            string groupName = path.Substring(0, index);
            string restPath = path.Substring(index + 1);
            DebugWinGroup group = (DebugWinGroup)findDebugWin(groupName);
            if(null==group)
            {
                return null;
            }
            return group.getDebugWin(restPath);
        }

        /// <summary>
        /// Rebuilt from scratch so WinNames[i] is the key of the entry at index i, the same index
        /// SelectedIndex uses.
        /// </summary>
        public void refreshWinNames()
        {
            _winNames = new string[DebugWinCount];
            int index = 0;
            foreach(var v in _debugWins)
            {
                _winNames[index++] = v.Key; 
            }
        }

        #region private
        /// <summary>
        /// Linear search of direct children by exact, case-sensitive key; the first match wins.
        /// </summary>
        private IDebugWin findDebugWin(string name)
        {
            foreach(var v in _debugWins)
            {
                if(v.Key == name)
                {
                    return v.Value;
                }
            }

            return null;
        }

        private readonly List<KeyValuePair<string, IDebugWin>> _debugWins;
        public int DebugWinCount
        {
            get
            {
                return _debugWins.Count;
            }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get
            {
                return this._selectedIndex;
            }
            set
            {
                this._selectedIndex = value;
            }
        }

        public IDebugWin SelectedWindow
        {
            get
            {
                // An index past the end, such as 0 in an empty group, yields null so the
                // forwarding methods do nothing.
                if(SelectedIndex >= DebugWinCount)
                {
                    return null;
                }

                return _debugWins[SelectedIndex].Value;
            }
        }

        private string[] _winNames = null;
        public string[] WinNames
        {
            get
            {
                return _winNames;
            }
        }
        #endregion


    }

    /// <summary>
    /// Pairs a window name with its window instance.
    /// </summary>
    public class RegWin
    {
        public RegWin(string name, IDebugWin win)
        {
            winName = name;
            winCls = win;
        }
        public string winName;
        public IDebugWin winCls;
    }
}
