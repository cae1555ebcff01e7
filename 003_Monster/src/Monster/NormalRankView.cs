/*
 * Shows the NormalChijiModel ranking with a load-count-then-refresh flow: one prefab load per
 * entry in BaseVos, then refreshView after the last callback. refreshView fills rows with
 * chijiType 1 and sorts them by rank. Entries are read by enumerating BaseVos and casting each
 * Value to ChijiRankVo, so rows are paired with entries in that enumeration order before sorting.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using System;

namespace Monster
{
    public class NormalRankView : View
        {
            public ScrollRect scrollRect;
            public Transform rankContent;

            public Image myIcon;
            public Image myFrame;

            public Text myRank;
            public Text myValue;

            private List<ChijiRankItem> itemList = null;
            int loadCount = 0;
            protected override void Awake()
            {
                base.Awake();
                itemList = new List<ChijiRankItem>();
                initIcon();
                showRank();
                initMyRank();
            }

            private void initMyRank()
            {
                ChijiRankVo myVo = null;
                int myIndex = 1;
                // Stops at the first entry whose user_id is the player's. The rank shown is that
                // entry's rankNum; without a match, the not-listed text and the model's myVo.val
                // are shown.
                foreach (var item in Model<NormalChijiModel>.Self.BaseVos)
                {
                    ChijiRankVo vo = item.Value as ChijiRankVo;
                    if (vo.user_id == Model<PlayerModel>.Self.Vo.UserId)
                    {
                        myVo = vo;
                        break;
                    }
                    myIndex++;
                }
                if (myVo == null)
                {
                    myRank.text = "未上榜";
                    myValue.text = Functions.convertLongStr2ShortStr(Model<NormalChijiModel>.Self.myVo.val.ToString());
                }
                else
                {
                    myRank.text = myVo.rankNum.ToString();
                    myValue.text = Functions.convertLongStr2ShortStr(myVo.maxWInGold);
                }
            }

            private void refreshView()
            {
                int index = 0;
                foreach (var item in Model<NormalChijiModel>.Self.BaseVos)
                {
                    // index walks itemList in step with the enumeration of BaseVos. Both counts
                    // equal BaseVos.Count by the time this runs, because createItem calls
                    // refreshView only then.
                    this.itemList[index++].setUI((item.Value as ChijiRankVo).id, 1);
                }

                itemList.Sort();

                for(int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].transform.SetParent(rankContent, false);
                }

            // Disabled until AnimMono's finishCallback, animCallback, re-enables it.
            scrollRect.enabled = false;

                AnimMono ani = rankContent.Get<AnimMono>();
                ani.setItems(itemList);
                ani.finishCallback = animCallback;

                // Content height grows with row count: rows times |deltaY| plus 10, so 15 rows
                // with deltaY 90 give 1360.
                rankContent.Get<RectTransform>().sizeDelta = new Vector2(700, itemList.Count * Mathf.Abs(ani.deltaY) + 10);
            }

            private void animCallback()
            {
                scrollRect.enabled = true;
            }

            private void showRank()
            {
                for (int i = 0; i < Model<NormalChijiModel>.Self.BaseVos.Count; i++)
                {
                    Singleton<ResManager>.Self.loadPrefab("Prefab/Items/ChijiRankItem", createItem);
                }
            }

            private void createItem(GameObject o)
            {
                ChijiRankItem item = o.Get<ChijiRankItem>();
                itemList.Add(item);
                loadCount++;
                // True exactly once, on the callback that brings loadCount to the entry count.
                if (loadCount == Model<NormalChijiModel>.Self.BaseVos.Count)
                {
                    refreshView();
                }
            }

            private void initIcon()
            {
                Model<PlayerModel>.Self.getUserIcon(myIcon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
                Model<PlayerModel>.Self.getUserIconBorder(myFrame, Model<PlayerModel>.Self.Vo.avatarBorder);
                
            }
        }
}
