/*
 * One bag row. setUI copies an item config's ID, name, description, icon, frame, diamond cost and
 * sort_num into the row and sets the click parameters of its use and buy buttons; refreshUI later
 * updates only the owned count. The count decides which button shows, and Index, taken from
 * sort_num, drives CompareTo.
 */
using AppSettings;
using FrameWork;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    /// <summary>
    /// Bag row; sorted by sort_num ascending. Ties return 0.
    /// </summary>
    public class BagItem : MonoBehaviour,IComparable
    {
        public GameObject useBtn;
        public GameObject buyBtn;
        public Image icon;
        public Image frame;
        public Text nameText;
        public Text descText;
        public Text costNum;

        private int _id;
        private string _itemName;
        private string _itemDesc;
        private int _itemCount;
        private int _index;

        public int Id => _id;

        public int ItemCount
        {
            get { return _itemCount; }
            // Rewrites both labels from the cached name and description, so setUI must store those
            // before setting the count; a count of 3 appends " X 3" to the name. A count of 0 or
            // below shows the buy button instead of use.
            set
            {
                _itemCount = value;
                nameText.text = _itemName + " X " + _itemCount;
                descText.text = _itemDesc;
                if (_itemCount > 0)
                {
                    buyBtn.SetActive(false);
                    useBtn.SetActive(true);
                }
                else
                {
                    buyBtn.SetActive(true);
                    useBtn.SetActive(false);
                }
            }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public void setUI(GameConfigItemBaseSetting conf,int count)
        {
            _id = conf.ID;
            // The icon's info handler receives this item's ID.
            transform.Find("frame/icon").Get<ClickItemInfo>().itemId = _id;
            Index = conf.sort_num;
            _itemName = conf.name;
            _itemDesc = conf.desc;
            
            //icon
            GameResManager.Self.getItemByName(icon, conf.icon);
            //frame
            GameResManager.Self.getItemFrameByIndex(frame, conf.phase);

            ItemCount = count;
            costNum.text = conf.cost_diamond.ToString();
            useBtn.GetComponent<ClickEvent>().strParam = _id.ToString();
            // Item 201 turns its use button into a goToTask shortcut with parameter 103 and
            // relabels it; the strParam set above stays.
            if (_id == 201)
            {
                useBtn.GetComponent<ClickEvent>().cmd = E_Cmd.goToTask;
                useBtn.GetComponent<ClickEvent>().intParam = 103;
                useBtn.transform.Find("Text").Get<Text>().text = "前往";
            }

            buyBtn.GetComponent<ClickEvent>().strParam = _id.ToString();
        }

        public void refreshUI(int count)
        {
            ItemCount = count;
        }


        public int CompareTo(object obj)
        {
            BagItem item = obj as BagItem;
            if (_index > item._index)
            {
                return 1;
            }
            else if (_index == item._index)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
