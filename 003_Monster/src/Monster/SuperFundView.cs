/*
 * Builds the fund ranking list and the player's own summary when the view wakes. showRank requests
 * one prefab per SuperFundModel entry, and createItem counts the arrivals. On the last arrival,
 * refreshView gives each row its model entry and a 1-based rank in enumeration order, sorts by
 * that rank, parents the rows and sizes the content. Scrolling stays off until the list animation
 * reports that it has finished.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    using UnityEngine;
    using UnityEngine.UI;

    public class SuperFundView : View
    {
        public ScrollRect scrollRect;
        public Transform rankContent;

        public Image myIcon;
        public Image myFrame;
        public Text myRank;
        public Text myValue;
        public Text totalFund;


        private List<SuperFundItem> itemList;
        /// <summary>
        /// Counts prefab callbacks; refreshView runs only when this equals the entry count, so with
        /// no entries the list is never built.
        /// </summary>
        private int loadCount;

        protected override void Awake()
        {
            base.Awake();
            Controller<ChijiRankCtrl>.Self.addView(this);
            itemList = new List<SuperFundItem>();
            initIcon();
            showRank();
            initMyRank();
        }


        private void initMyRank()
        {
            ChijiRankVo myVo = null;
            int rankNum = 1;
            // The player's rank is the 1-based position of their entry in enumeration order, which
            // matches the ranks refreshView assigns. Example: a match on the third entry gives
            // rank 3.
            foreach (KeyValuePair<int, BaseVo> kv in SuperFundModel.Self.BaseVos)
            {
                ChijiRankVo vo = kv.Value as ChijiRankVo;
                if(vo.user_id == PlayerModel.Self.Vo.UserId)
                {
                    myVo = vo;
                    break;
                }
                rankNum++;
            }

            if (myVo != null)
            {
                myRank.text = "" + rankNum;
                myValue.text = Functions.convertLongStr2ShortStr(myVo.all_spend_gold+"");
            }
            else
            {
                myRank.text = "未上榜";
                myValue.text = Functions.convertLongStr2ShortStr(SuperFundModel.Self.myVo.all_spend_gold + "");
            }


        }
        private void refreshView()
        {
            int index = 0;
            foreach (KeyValuePair<int, BaseVo> kv in SuperFundModel.Self.BaseVos)
            {
                itemList[index].setUI(kv.Value as ChijiRankVo, index + 1);
                index++;
            }
            itemList.Sort();
            for (int i = 0; i < itemList.Count; i++)
            {
                var item = itemList[i];
                itemList[i].transform.SetParent(rankContent, false);
                item.transform.localPosition = new Vector3(365, item.transform.localPosition.y, 0);
            }
            // Scrolling is disabled while AnimMono plays and is turned back on by animCallback,
            // which is set as its finishCallback.
            scrollRect.enabled = false;

            var animMono = rankContent.Get<AnimMono>();
            animMono.setItems(itemList);
            animMono.finishCallback = animCallback;
            
            // Height is one deltaY step per row plus 10. Example: 20 rows with deltaY -110 give
            // 20*110+10 = 2210.
            rankContent.Get<RectTransform>().sizeDelta = new Vector2(720, itemList.Count * Mathf.Abs(animMono.deltaY) + 10);
        }

        private void animCallback()
        {
            scrollRect.enabled = true;
        }
        private void showRank()
        {
            for (int i = 0; i < SuperFundModel.Self.BaseVos.Count; i++)
            {
                ResManager.Self.loadPrefab("Prefab/Items/SuperJiinItem", createItem);
            }
        }


        private void createItem(GameObject o)
        {
            var item = o.Get<SuperFundItem>();
            itemList.Add(item);
            loadCount++;
            if(loadCount == SuperFundModel.Self.BaseVos.Count)
            {
                refreshView();
                
            }
        }

        private void initIcon()
        {
            Model<PlayerModel>.Self.getUserIcon(myIcon, Model<PlayerModel>.Self.Vo.avatar,Model<PlayerModel>.Self.Vo.head_url);
            Model<PlayerModel>.Self.getUserIconBorder(myFrame, Model<PlayerModel>.Self.Vo.avatarBorder);

            totalFund.text = SuperFundModel.Self.totalFund.bet_val + "";
        }
}

}
