/*
 * Tracks the active red-packet game type and the gold spent per play, opens a reward window when a
 * success response carries a reward level, and fills that window from per-type config before the
 * reward is claimed. The constructor hooks openRedWin to responseSuccess and openInfoSuccess to
 * the UI-opened event. openRedWin stores the level and opens "SuperRedOpen"; that window's open
 * event then runs openInfoSuccess, which sets title, box and ticket range and binds the confirm
 * button to requestRewrd. The set methods recompute allSpendGold from bet or chip config and ask
 * the attached view, when there is one, to redraw.
 */
namespace Monster
{
    using DG.Tweening;
    using FrameWork;
    using UnityEngine.UI;
    
    public class SuperRedPacketModel: Model<SuperRedPacketModel>
    {
        /// <summary>
        /// Reward config IDs are a base plus the reward level minus one; for example level 3 on
        /// this base gives 230803.
        /// </summary>
        public const int NORMAL_CONF_BASE  = 230801;

        public const int TREE_CONF_BASE  = 221801;

        public const int SUPER_CONF_BASE = 210801;
        
        /// <summary>
        /// Chooses the config table, the info text and the "type" sent when claiming, so it must be
        /// set before the SuperRed windows open.
        /// </summary>
        public E_SuperRedType currentType;

        /// <summary>
        /// Gold cost of one play, overwritten by setSuper, setNorml and setTree; it starts at 1
        /// until one of them runs.
        /// </summary>
        public int allSpendGold = 1;

        /// <summary>
        /// Level taken from the last nonzero success response; used both for the config lookup and
        /// the claim request.
        /// </summary>
        private int _currentRewardLv;
        /// <summary>
        /// Set when a claim is sent and cleared when the open window is filled, so repeated confirm
        /// clicks send one request per opened window.
        /// </summary>
        private bool _sendSuccess;

        /// <summary>
        /// Per-type data; openInfoSuccess indexes it directly by currentType, so an entry for that
        /// type must be present before "SuperRedOpen" opens.
        /// </summary>
        public System.Collections.Generic.Dictionary<E_SuperRedType, SuperRedPacketVo> allVos;

        /// <summary>
        /// Attached view; every update below skips it while it is null.
        /// </summary>
        public SuperRedPacket view;

        private SuperRedPacketModel()
        {
            allVos = new System.Collections.Generic.Dictionary<E_SuperRedType, SuperRedPacketVo>();
            onEvent(E_Cmd.responseSuccess, openRedWin);
            onEvent(EventID.OPEN_UI_SUCCESS, openInfoSuccess);
        }

        void openRedWin(int rewardLevel)
        {
            // A level of 0 means no reward: no window opens and the stored level stays as it was.
            if (rewardLevel==0) return;
            _currentRewardLv = rewardLevel;
            UIManager.Self.openModule("SuperRedOpen");
        }


        private void requestRewrd()
        {
            if (_sendSuccess)return;
            // The bag record type is set before the request so the later popReward treats the
            // result as a red packet.
            BagModel.Self.Type = E_RecordRes.redPacket;
            _sendSuccess = true;
            sendMsg("Index/Fruitsuper/getRedReward", (isErr) =>
            {
                // The window closes on both outcomes; only a successful reply shows the reward
                // popup.
                UIManager.Self.closeModule();
                if (!isErr)
                {
                    BagModel.Self.popReward();
                }
            }, "reward_level", _currentRewardLv, "type", (int) currentType);
        }



        private void openInfoSuccess(string uiName)
        {
            if (uiName == "SuperRedInfo")
            {
                var go = UIManager.Self.getUIObj("SuperRedInfo");
                if (go != null)
                {
                    Text info = go.F<Text>("bg/mid/info");
                    if (currentType == E_SuperRedType.chickFruit)
                    {
                        info.text = "1、在欢乐大爆炸中玩游戏可得奖券";
                    }
                    else if (currentType == E_SuperRedType.superFruit)
                    {
                        info.text = "1、在疯狂打地鼠中玩游戏可得奖券";
                    }
                    else if (currentType == E_SuperRedType.luckyTree)
                    {
                        info.text = "1、在甜品乐翻天中进行召唤可得奖券";
                    }
                }
            }
            else if (uiName == "SuperRedOpen")
            {
                var go = UIManager.Self.getUIObj("SuperRedOpen");
                if (go != null)
                {
                    // The box sprite follows vo.reward_level (2 gives box2, 3 or more gives box3,
                    // anything else box1), while title and ticket range follow _currentRewardLv.
                    SuperRedPacketVo vo = allVos[currentType];
                    Image title = go.F<Image>("bg/title");
                    Image box = go.F<Image>("bg/box");
                    Text info = go.F<Text>("bg/tip2");
                    Button btnClose = go.F<Button>("bg/BtnConfirm");
                    
                    string boxName = "box1";
                    if (vo.reward_level == 2)
                    {
                        boxName = "box2";
                    }
                    if (vo.reward_level >= 3)
                    {
                        boxName = "box3";
                    }

                    string rewardStr = string.Empty;
                    
                    if (currentType == E_SuperRedType.chickFruit)
                    {
                        var config = AppSettings.GameConfigGoodluckChickfriutRewardSettings.Get(NORMAL_CONF_BASE + (_currentRewardLv-1));

                        string idStr = config.ID.ToString();
                        // The last digit of the config ID picks the title sprite; for example ID
                        // 230803 gives "tit3".
                        string lv = idStr.Substring(idStr.Length-1,1);
                        GameResManager.Self.getRedBox(title,"tit"+lv);

                        rewardStr = config.reward;
                    }
                    else if (currentType == E_SuperRedType.superFruit)
                    {
                        var config = AppSettings.GameConfigGoodluckSuperfriutRewardSettings.Get(SUPER_CONF_BASE + (_currentRewardLv-1));
                        
                        string idStr = config.ID.ToString();
                        string lv = idStr.Substring(idStr.Length-1,1);
                        GameResManager.Self.getRedBox(title,"tit"+lv);
                        
                        rewardStr = config.reward;
                    }
                    else if (currentType == E_SuperRedType.luckyTree)
                    {
                        var config = AppSettings.GameConfigGoodluckDtreeRedpackRewardSettings.Get(TREE_CONF_BASE + (_currentRewardLv - 1));

                        string idStr = config.ID.ToString();
                        string lv = idStr.Substring(idStr.Length-1,1);
                        GameResManager.Self.getRedBox(title,"tit"+lv);

                        rewardStr = config.reward;
                    }

                    // Re-arms requestRewrd for this newly shown window.
                    _sendSuccess = false;
                    
                    GameResManager.Self.getRedBox(box,boxName);

                    // The reward field is a comma list whose first and last entries are shown
                    // divided by 100; for example "500,1000,2000" is shown as 5-20.
                    string[] rewards = rewardStr.Split(',');
                    
                    info.text = string.Format("随机获得{0}-{1}奖券", int.Parse(rewards[0])/100f,int.Parse(rewards[rewards.Length - 1])/100f);
                    // Confirming the window sends the claim for the current level and type.
                    btnClose.onClick.AddListener(requestRewrd);
                }
            }
        }

        public void setSuper(int goldLv,int lineLv)
        {
            // A level of zero or below leaves allSpendGold and the view unchanged.
            if (goldLv <= 0 || lineLv <= 0) return;
            int goldPerLine = AppSettings.GameConfigGoodluckSuperfriutBetSettings.Get(goldLv).gold_bet;
            // Spend is per-line bet times line count; for example a gold_bet of 100 with 9 lines
            // gives 900.
            allSpendGold = goldPerLine * lineLv;
            if (view != null)
            {
                view.changeRed();
            }
        }

        public void setNorml(int goldLv,int lineLv)
        {
            if (goldLv <= 0 || lineLv <= 0) return;
            int goldPerLine = AppSettings.GameConfigGoodluckChickfriutBetSettings.Get(goldLv).gold_bet;
            allSpendGold = goldPerLine * lineLv;
            if (view != null)
            {
                view.changeRed();
            }
        }


        public void setTree(int level)
        {
            // The chip cost for the bet level currently held by LuckyTreeModel becomes the spend.
            var config = AppSettings.GameConfigGoodluckDtreeChipSettings.Get(LuckyTreeModel.Self.CurrentBetLv);
            allSpendGold = config.goldchip;
            if (view != null)
            {
                view.changeRed();
            }
        }

        /// <summary>
        /// Redraws the view and its red-packet display when a view is attached.
        /// </summary>
        public void refreshView()
        {
            if (view != null)
            {
                view.refreshView();
                view.changeRed();
            }
        }
    }
}
