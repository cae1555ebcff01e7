/*
 * Fills an item info panel from the item config table. setUI looks up the entry by id, loads its
 * icon by name and its frame by phase, and copies its name and description text.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster{
    public class ItemInfo : View{
        public Image icon;
        public Image frame;
        public Text name;
        public Text desc;
        public ItemInfo() {
        }

        public void setUI(int itemId){
            var item = AppSettings.GameConfigItemBaseSettings.Get(itemId);
            Singleton<GameResManager>.Self.getItemByName(icon, item.icon);
            Singleton<GameResManager>.Self.getItemFrameByIndex(frame, item.phase);
            name.text = item.name;
            desc.text = item.desc;
        }
    }
}
