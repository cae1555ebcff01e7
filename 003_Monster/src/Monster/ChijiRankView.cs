/*
 * Builds the ChijiRankModel rank list and the player's own rank line. Awake starts one prefab load
 * per entry in allChijiDatas. Each load callback adds a row and counts it, and only the callback
 * that makes the count equal the entry count triggers refreshView. refreshView fills, sorts,
 * parents and animates the rows, and the scroll view stays disabled until AnimMono calls back.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using System;

namespace Monster
{
        public class ChijiRankView : View
        {
            public ScrollRect scrollRect;
            public Transform rankContent;

            public Image myIcon;
            public Image myFrame;

            public Text myRank;
            public Text myValue;

            private List<ChijiRankItem> itemList = null;
            /// <summary>
            /// Number of load callbacks received, compared with the data count to detect the last
            /// one. With no entries no load starts, so refreshView never runs.
            /// </summary>
            int loadCount = 0;
            protected override void Awake()
            {
                base.Awake();
                Controller<ChijiRankCtrl>.Self.addView(this);
                itemList = new List<ChijiRankItem>();
                initIcon();
                showRank();
                initMyRank();
            }

            private void initMyRank()
            {
                // Linear search for the logged-in player's entry by user_id. Without one, the rank
                // shows the not-listed text and the value comes from the model's own myVo.
                ChijiRankVo myVo = null;
                for (int i = 0; i < Model<ChijiRankModel>.Self.allChijiDatas.Count; i++)
                {
                    ChijiRankVo vo = Model<ChijiRankModel>.Self.getData(Model<ChijiRankModel>.Self.allChijiDatas[i]);
                    if (vo.user_id == Model<PlayerModel>.Self.Vo.UserId)
                    {
                        myVo = vo;
                        break;
                    }
                }
                if (myVo == null)
                {
                    myRank.text = "未上榜";
                    myValue.text = Functions.convertLongStr2ShortStr(Model<ChijiRankModel>.Self.myVo.val.ToString());
                }
                else
                {
                    myRank.text = myVo.rankNum.ToString();
                    myValue.text = Functions.convertLongStr2ShortStr(myVo.maxWInGold);
                }
            }

            private void refreshView()
            {
                for (int i = 0; i < Model<ChijiRankModel>.Self.allChijiDatas.Count; i++)
                {
                    // Rows are filled by index in load order, then sorted by rankNum, so screen
                    // order follows rank rather than load order.
                    itemList[i].setUI(Model<ChijiRankModel>.Self.allChijiDatas[i], 0);
                }

                itemList.Sort();

                for(int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].transform.SetParent(rankContent, false);
                }

                // Scrolling is turned off while rows animate in, and animCallback turns it back
                // on.
                scrollRect.enabled = false;

                AnimMono ani = rankContent.Get<AnimMono>();
                ani.setItems(itemList);
                ani.finishCallback = animCallback;

                // Height is rows times the row step plus 10: 20 rows with deltaY -80 give 20 * 80
                // + 10 = 1610.
                rankContent.Get<RectTransform>().sizeDelta = new Vector2(700, itemList.Count * Mathf.Abs(ani.deltaY) + 10);
            }

            private void animCallback()
            {
                scrollRect.enabled = true;
            }

            private void showRank()
            {
                for (int i = 0; i < Model<ChijiRankModel>.Self.allChijiDatas.Count; i++)
                {
                    Singleton<ResManager>.Self.loadPrefab("Prefab/Items/ChijiRankItem", createItem);
                }
            }

            private void createItem(GameObject o)
            {
                ChijiRankItem item = o.Get<ChijiRankItem>();
                itemList.Add(item);
                loadCount++;
                if (loadCount == Model<ChijiRankModel>.Self.allChijiDatas.Count)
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
