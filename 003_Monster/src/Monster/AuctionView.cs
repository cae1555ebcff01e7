/*
 * Market list screen. initView destroys the current rows and requests one AuctionItem prefab per
 * entry in AuctionModel.Self.BaseVos, passing each listing along. createItem fills each loaded
 * row, and once the row count equals the entry count it sorts the rows and attaches them to
 * content. The screen rebuilds on refreshAuctionList and buyItemSuccess, and search narrows the
 * model to at most one listing before rebuilding.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class AuctionView : View
    {
        public Transform content;
        public GameObject noItem;
        public GameObject noSearchItem;
        public Button searchBtn;
        public Text searchField;

        private List<AuctionItemView> _items;
        private bool _isSearch;

        protected override void Awake()
        {
            base.Awake();
            _items = new List<AuctionItemView>();
            initView();
            searchBtn.onClick.AddListener(searchItem);
            onEvent(E_Cmd.refreshAuctionList, initView);
            onEvent(E_Cmd.buyItemSuccess,upItemFinish);
        }

        void upItemFinish(int uid)
        {
            initView();
        }
        void initView()
        {
            if (_items.Count > 0)
            {
                foreach (AuctionItemView tempItem in _items)
                {
                    Destroy(tempItem.gameObject);
                }
                _items.Clear();
            }

            // The empty-state object shows only when the model holds no listings; the no-result
            // object is hidden here and only searchFinish turns it on.
            Dictionary<int, BaseVo> tempDics = AuctionModel.Self.BaseVos;
            if (tempDics.Count > 0)
            {
                noItem.SetActive(false);
                foreach (KeyValuePair<int, BaseVo> kv in AuctionModel.Self.BaseVos)
                {
                    AuctionVo auctionVo = kv.Value as AuctionVo;
                    ResManager.Self.loadPrefab("Prefab/Items/AuctionItem", createItem, auctionVo);
                }
            }
            else
            {
                noItem.SetActive(true);
            }
            noSearchItem.SetActive(false);
            
            if (AuctionCtrl.Self.addItemVo != null)
            {
                // A pending purchase is shown once as a reward, then cleared so a later rebuild
                // does not repeat it.
                BagModel.Self.showRewardItem(AuctionCtrl.Self.addItemVo.itemId,AuctionCtrl.Self.addItemVo.count,true,true);
                AuctionCtrl.Self.addItemVo = null;
            }
        }

        void createItem(GameObject o, object obj)
        {
            AuctionVo vo = obj as AuctionVo;
            AuctionItemView item = o.Get<AuctionItemView>();
            item.setItem(vo,false);
            _items.Add(item);
            Dictionary<int,BaseVo> tempDics = AuctionModel.Self.BaseVos;
            // Rows are attached only after the last one arrives; with 3 listings, the first two
            // rows stay unparented until the third is added.
            if (tempDics.Count == _items.Count)
            {
                _items.Sort((a, b) =>
                {
                    // Longest remaining time comes first; rows with 7200 and 3600 seconds compare
                    // as 3600 - 7200 = -3600, placing the 7200 row ahead.
                    return (int) (b.rTime - a.rTime);
                });

                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].transform.SetParent(content);
                    _items[i].transform.localScale = Vector3.one;
                }
            }
        }

        //搜索订单
        void searchItem()
        {
            if (string.IsNullOrEmpty(searchField.text))
            {
                UIManager.Self.popWin("搜索内容不能为空","请输入要要搜索的订单号或者用户ID");
                return;
            }
            // Non-numeric input is rejected here.
            long id;
            if (!long.TryParse(searchField.text, out id))
            {
                UIManager.Self.popWin("搜索内容无效","请输入要要搜索的订单号或者用户ID");
                return;
            }
            AuctionVo resultVo = null;
            // The typed number is matched only against showId, the displayed order number, and the
            // first match wins.
            foreach (KeyValuePair<int, BaseVo> kv in AuctionModel.Self.BaseVos)
            {
                AuctionVo vo = (AuctionVo)kv.Value;
                if (id == vo.showId)
                {
                    resultVo = vo;
                    break;
                }
            }
            // The model itself is cut down to the match, or emptied, so the full list is gone
            // until the model is filled again.
            AuctionModel.Self.BaseVos.Clear();
            if (resultVo != null)
            {
                AuctionModel.Self.BaseVos.Add(resultVo.ServerId,resultVo);
            }
            searchFinish();
        }

        void searchFinish()
        {
            initView();
            Dictionary<int,BaseVo> retDics = AuctionModel.Self.BaseVos;
            if (retDics.Count == 0)
            {
                noSearchItem.SetActive(true);
                noItem.SetActive(false);
            }
        }
    }
}
