/*
 * Builds the previous ranking list from SuperFundBeforeModel when the view wakes. One FundLastItem
 * prefab is requested per entry, and when the last callback arrives the rows are filled in
 * enumeration order and parented under content.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    using UnityEngine;

    public class SuperLastView : View
    {
        public Transform content;

        private List<SuperLastItem> _itemList;

        protected override void Awake()
        {
            base.Awake();
            _itemList = new List<SuperLastItem>();
            initView();
        }

        private void initView()
        {
            for (int i = 0; i < SuperFundBeforeModel.Self.BaseVos.Count; i++)
            {
                ResManager.Self.loadPrefab("Prefab/Items/FundLastItem", createItem);
            }
        }

        private void createItem(GameObject o)
        {
            var item = o.Get<SuperLastItem>();
            _itemList.Add(item);
            if(_itemList.Count == SuperFundBeforeModel.Self.BaseVos.Count)
            {
                int index = 0;
                foreach(var kv in SuperFundBeforeModel.Self.BaseVos)
                {
                    _itemList[index].setUI( kv.Value as ChijiRankVo);
                    _itemList[index++].transform.SetParent(content,false);
                }
                // Each row takes 50 units, so 8 rows give a height of 400; the content is then
                // moved back to the top.
                content.Get<RectTransform>().SetHeight(50 * _itemList.Count);
                content.Get<RectTransform>().SetLocalPositionY(0);
            }

        }
    }

}
