/*
 * Slot-machine screen. It wires the buttons, ticks a random prize counter up every second, maps
 * reel icons to grid cells and draws paylines with Vectrosity. A spin has FruitManager generate
 * the grid and odds, locks the bet buttons, scrolls the reels for 3 s and stops them. One second
 * later it unlocks the controls. The timing is chained with Invoke: the icon map is built 0.1 s
 * after Start and the first payline 1 s after that; DrawLine depends on that map.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FrameWork;
using System;
using Picker;


namespace Monster
{
    [ClassViewPath("Fruit/Prefab/fruit_view")]
    public class FruitView : View
    {       
        public Button btnBack;
        public Text txtPrize;
        public Text txtTotalStake;
        public Text textStake;
        public Button btnPlay;
        public Button btnRewardInfo;
        public Button btnAddLine;
        public Button btnSubLine;
        public Button btnAddStake;
        public Text txtLineNum;

        public List<MassivePickerScrollRect> pcrList;
        public List<Image> imgLine;
        public Texture lineTexture;
        /// <summary>
        /// One color per payline index 0 to 8, read by DrawLine.
        /// </summary>
        public Color[]  mClolrArr = new Color[]{ Color.red, Color.green, Color.blue, Color.yellow, Color.red, Color.green, Color.blue, Color.yellow, Color.red };
        private FruitModel mFruitModel;
        private int mCount;
        /// <summary>
        /// Payline index to its drawn line; DrawLine keeps only keys below the requested count.
        /// </summary>
        private Dictionary<int, Vectrosity.VectorLine> mLineDict = new Dictionary<int, Vectrosity.VectorLine>();
        private List<FruitPickItem> mFruitItemList = new List<FruitPickItem>();
        private int[] defFruit = new int[] { 1, 2, 3, 4, 5, 6, 7 };
        // Use this for initialization
        void Start()
        {
            mCount = UnityEngine.Random.Range(100000, 9000000);
            txtPrize.text = mCount.ToString();
            InvokeRepeating("AddCount", 1.0f, 1.0f);

            btnPlay.onClick.AddListener(OnPlayer);
            btnRewardInfo.onClick.AddListener(OnFruitInfo);
            btnAddLine.onClick.AddListener(OnAddLine);
            btnSubLine.onClick.AddListener(OnSubLine);
            btnAddStake.onClick.AddListener(OnAddStake);
            btnBack.onClick.AddListener(OnBtnBack);

            foreach (var img in imgLine)
            {
                img.gameObject.SetActive(false);
            }
            // Only the first line indicator is shown, matching the model's starting line count of
            // 1.
            imgLine[0].gameObject.SetActive(true);

            mFruitModel = Singleton<FruitManager>.Self.GetFruitModel();
            txtLineNum.text = mFruitModel.CurLineNum.ToString();
            textStake.text = mFruitModel.CurBetStake.ToString();
            txtTotalStake.text = mFruitModel.TotalStake.ToString();          
            Invoke("InitPcker", 0.1f);
        }

        void InitPcker()
        {
            int itemCount = 0;
            foreach (MassivePickerScrollRect pickerScrollRect in pcrList)
            {
                // Reel (column) number, 0 for the first picker.
                itemCount = pcrList.IndexOf(pickerScrollRect);

                MassiveZoomPickerLayoutGroup itemgroup = pickerScrollRect.transform.GetChild(0).GetComponent<MassiveZoomPickerLayoutGroup>();
                for (int i = 0; i < 3; ++i)
                {
                    MassivePickerItem pickerItem = itemgroup.GetPickerItem(i);
                    FruitPickItem w = new FruitPickItem();
                    w.icon = pickerItem.GetComponent <Image>();
                    // Row 1 of reel 2 gives index 7, the same cell RandReward and payline types
                    // use; fruitId then becomes 7 % 11 + 1 = 8.
                    w.index = i * 5 + itemCount;   // 在容器中的位置
                    w.fruitId = w.index % 11 + 1;
                    mFruitItemList.Add(w);
                }

                pickerScrollRect.ScrollAt(1, true);
            }
            Invoke("DefaultDrawLine", 1f);
        }

        void AddCount()
        {
            mCount += 1;
            txtPrize.text = mCount.ToString();
        }

        //开始转动游戏
        void OnPlayer()
        {
            // Ignores presses while a stop or playback call is still pending, so spins cannot
            // overlap.
            if (IsInvoking("OnStop") || IsInvoking("OnEndPlayBack"))
            {
                return;
            }
            Singleton<FruitManager>.Self.GenRandomReward();  // 生成下注结果
            // Drawing zero lines destroys every payline on screen.
            DrawLine(0);
            btnAddLine.interactable = false;
            btnSubLine.interactable = false;
            btnAddStake.interactable = false;

            //计算赔率
            int odds = Singleton<FruitManager>.Self.CalcLineOdds(5);
            Debug.Log("赔率 ======= " +odds);
            //隐藏蓝色的线条
            foreach (var item in imgLine)
            {
                item.gameObject.SetActive(false);

            }
            foreach (var pickerScrollRect in pcrList)
            {
                pickerScrollRect.StartScroll();
            }

            Invoke("OnStop", 3f);
        }

        void OnStop()
        {
            foreach (var pickerScrollRect in pcrList)
            {
                pickerScrollRect.StopScroll();
            }
            
            Invoke("OnEndPlayBack", 1f);
        }

        void OnFruitInfo()
        {

        }

        //加线
        void OnAddLine()
        {
            // Wraps around: going past the number of line indicators returns to 1.
            if ((++mFruitModel.CurLineNum) > imgLine.Count)
            {
                mFruitModel.CurLineNum = 1;
            }

            foreach (var item in imgLine)
            {
                // Shows indicators whose position is below the new line count.
                int idx = imgLine.IndexOf(item);
                if (idx < mFruitModel.CurLineNum)
                {
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
            txtLineNum.text = mFruitModel.CurLineNum.ToString();
            textStake.text = mFruitModel.CurBetStake.ToString();

            txtTotalStake.text = mFruitModel.TotalStake.ToString();

            DrawLine(mFruitModel.CurLineNum);
        }

        //减线
        void OnSubLine()
        {
            // Wraps around: dropping below 1 goes to the number of line indicators.
            if ((--mFruitModel.CurLineNum) < 1)
            {
                mFruitModel.CurLineNum = imgLine.Count;
            }

            foreach (var item in imgLine)
            {
                int idx = imgLine.IndexOf(item);
                if (idx < mFruitModel.CurLineNum)
                {
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            txtLineNum.text = mFruitModel.CurLineNum.ToString();
            textStake.text = mFruitModel.CurBetStake.ToString();
            txtTotalStake.text = mFruitModel.TotalStake.ToString();
            DrawLine(mFruitModel.CurLineNum);
        }

        void OnBtnBack()
        {
            DrawLine(0);

        }
        void OnAddStake()
        {
            // Checks the VIP requirement of the next level, capped at 10, before changing
            // anything. From level 10 the check uses level 10 itself, and the increment then wraps
            // to 0. betLvel_Stake therefore needs entries 0 through 10.
            int idx = mFruitModel.CurStakeNum + 1;
            if(idx > 10)
            {
                idx = 10;
            }
            var bet = AppSettings.GameConfigFriutBetSettings.Get(idx);
            if (bet.vip_lvl > PlayerModel.Self.Vo.VipLv)
            {
                UIManager.Self.popTip("需要VIP" + bet.vip_lvl + "才能切换到下个档位");
                return;
            }

            if ((++mFruitModel.CurStakeNum) > 10)
            {
                mFruitModel.CurStakeNum = 0;
            }

            txtLineNum.text = mFruitModel.CurLineNum.ToString();
            textStake.text = mFruitModel.CurBetStake.ToString();
            txtTotalStake.text = mFruitModel.TotalStake.ToString();


        }

        void DefaultDrawLine()
        {
            DrawLine(1);
        }

        /// <summary>
        /// Creates any missing line for payline indices below lineNum, then destroys the rest. Each
        /// point is the screen position of the reel icon for one cell in bet_lineType[i].type, so
        /// InitPcker must have run first, or FindImgByIndex returns null.
        /// </summary>
        void DrawLine(int lineNum)
        {
            //创建线条
            for (int i = 0; i < lineNum; i++)
            {
                if (!mLineDict.ContainsKey(i) || mLineDict[i] == null)
                {

                    List<Vector2> lineLst = new List<Vector2>();
                    BetLineType lineType = mFruitModel.Cfg.bet_lineType[i];
                    foreach (var item in lineType.type)
                    {
                        Vector2 vec = FindImgByIndex(item).icon.transform.position;
                        lineLst.Add(vec);
                    }
                    var vector = Vectrosity.VectorLine.SetLine(mClolrArr[i], lineLst.ToArray());
                    vector.texture = lineTexture;
                    vector.lineWidth = 10.0f;
                    vector.Draw();
                    mLineDict[i] = vector;
                }
            }
            //移除线条
            List<int> removeLst = new List<int>();
            // Keys are collected first because a Dictionary cannot be modified while its Keys are
            // being enumerated.
            foreach (var key in mLineDict.Keys)
            {
                if (key >= lineNum)
                {
                    removeLst.Add(key);
                }
            }
            foreach (var item in removeLst)
            {
                Vectrosity.VectorLine line = mLineDict[item];
                Vectrosity.VectorLine.Destroy(ref line);
                mLineDict.Remove(item);
            }

        }

        void OnEndPlayBack()
        {

            // CurOdds is the value computed when the spin started.
            if (mFruitModel.CurOdds > 0)
            {
                //显示可以领取的奖励，及奖励线条路径提示
            }
            btnAddLine.interactable = true;
            btnSubLine.interactable = true;
            btnAddStake.interactable = true;

            //停止滚动
            foreach (var pickerScrollRect in pcrList)
            {
                pickerScrollRect.ScrollAt(1, false);
            }
        }

        /// <summary>
        /// Linear search over the 15 mapped icons; returns null for an index that was never mapped.
        /// </summary>
        private FruitPickItem FindImgByIndex(int index)
        {
            foreach (var item in mFruitItemList)
            {
                if (item.index == index)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
