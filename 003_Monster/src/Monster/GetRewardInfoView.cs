/*
 * Builds the exchange history list. On wake it registers with GetRewardInfoCtrl and asks
 * GetRewardHistoryModel for server data. initView then requests one row prefab per history ID, and
 * createItem collects the rows until there is one per ID.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class GetRewardInfoView: View
    {
        public Transform content;

        private List<GetRewardInfoItem> itemList;
        private int itemLoadCount;
        protected override void Awake()
        {
            base.Awake();
            Controller<GetRewardInfoCtrl>.Self.addView(this);
            itemList = new List<GetRewardInfoItem>();
            Model<GetRewardHistoryModel>.Self.getSeverData();
        }

        public void initView(){
            for (int i = 0; i < Model<GetRewardHistoryModel>.Self.allIds.Count; i++)
            {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/GetRewardInfoItem",createItem);
            }
        }


        private void createItem(GameObject o){
            var item = o.Get<GetRewardInfoItem>();
            itemList.Add(item);

            // Rows are bound to IDs by position only after all of them have arrived, so load order
            // does not matter. Sorting then reorders them newest first before parenting, and
            // parenting order is what sets their display order.
            if (itemList.Count==Model<GetRewardHistoryModel>.Self.allIds.Count)
            {
                //所有项目已经加载完毕
                for (int i = 0; i < Model<GetRewardHistoryModel>.Self.allIds.Count; i++)
                {
                    itemList[i].setUI(Model<GetRewardHistoryModel>.Self.allIds[i]);
                }

                itemList.Sort();

                for (int i = 0; i < Model<GetRewardHistoryModel>.Self.allIds.Count; i++)
                {
                    itemList[i].transform.SetParent(content,false);
                }
            }

        }
    }
}
