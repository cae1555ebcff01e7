/*
 * Fills one boss handbook row from a monster head config, and gives List.Sort an ordering for the
 * rows.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class BossHandbookItem : MonoBehaviour,System.IComparable
    {
        public Text title;
        public Image icon;
        public Text name;

        /// <summary>
        /// Sort key, taken from the config's gold value in setUI.
        /// </summary>
        private int index;
        
        public void setUI(AppSettings.GameConfigMonsterHeadSetting conf)
        {
            index = conf.gold;
            name.text = conf.name;
            title.text = conf.gold.ToString();
            GameResManager.Self.getMonsterIconByName( icon, conf.mode_id );
        }
        
        /// <summary>
        /// Returns -1 when this row's gold is greater, so Sort puts higher gold first; e.g. a row
        /// with 500 sorts before one with 200.
        /// </summary>
        public int CompareTo(object obj)
        {
            BossHandbookItem last = obj as BossHandbookItem;

            if (last.index < index)
            {
                return -1;
            }
            
            return 1;
        }
    }
}
