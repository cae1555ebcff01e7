/*
 * Drives one rewarded-video button, either the video gift kind or the video money kind depending
 * on type. Awake shows the configured rewards, computes today's remaining plays and cooldown, and
 * listens for refresh and ad-result events. A tap must pass three checks: no load in progress,
 * plays left, and the cooldown over. It then loads an ad from one of two providers, chosen by
 * VideoCtrl.isPlayTxAds. Either provider's success path calls queryRecord, which claims the reward
 * from the server and, on success, starts the next cooldown and shows the reward items.
 * _adsLoading and GuideMgr.ModalBattle are set while an ad is pending and cleared when it reaches
 * a final result.
 */
using FrameWork;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster {
    public class VideoAds : View {
        public Button viewBtn;
        public Text remainTime;
        public Image[] icons;
        public Image[] frames;
        public Text[] rewardTxts;
        public E_CountTime type;

        private int _limitNum;
        private bool _adsLoading;

        protected override void Awake() {
            base.Awake();
            viewBtn.onClick.AddListener(viewVideos);
            // showRewards runs in Awake, so type must already be set on the prefab rather than
            // assigned after instantiation.
            showRewards();
            // VIDOE_TIME_REFRESH is sent by VideoCtrl.setNextTime and refreshes the count and cooldown.
            onEvent(GameEvent.VIDOE_TIME_REFRESH, refreshLimit);
            // VIEW_TX_VIDEO carries the Tencent ad result code.
            onEvent(GameEvent.VIEW_TX_VIDEO, viewTxCb);
        }

        private void viewVideos() {
            if (this._adsLoading) { //视频加载中
                UIManager.Self.popTip("视频正在加载中，请耐心等待");
                return;
            }
            // _limitNum is today's limit minus the plays used, as computed by refreshLimit.
            if (_limitNum <= 0) {
                UIManager.Self.popTip(type == E_CountTime.videoGift ? "今日视频礼包已经售罄" : "今日视频赚金已经售罄");
                return;
            }
            long reTime = Controller<VideoCtrl>.Self.getRemainTime(type);
            if (reTime > 0) {
                UIManager.Self.popTip("奖励还需要" + Utils.second2DayTimeFormat(reTime) + "才能领取");
                return;
            }
            loadAds();
        }
        private void loadAds() {
            GuideMgr.Self.ModalBattle = true;
            if (Controller<VideoCtrl>.Self.isPlayTxAds()) {
                Controller<VideoCtrl>.Self.loadTxAds();
            } else {
                // Gift buttons use the battle slot and money buttons use the main city slot.
                // loadFail's retry chooses the slot the same way.
                string slotId = VideoCtrl.MAINCITY_SLOT_ID;
                if (type == E_CountTime.videoGift) {
                    slotId = VideoCtrl.BATTLE_SLOT_ID;
                }
                AdsMgr.Self.LoadRewardAd(slotId, loadFail, viewSuccess, viewFail);
            }
            // viewTxCb ignores ad results while this flag is false, so only a button that started
            // a load reacts to the broadcast event.
            this._adsLoading = true;
        }
        private void showRewards() {
            // The reward config is MAdsReward by default and BAdsReward for gift buttons, and
            // queryRecord makes the same choice.
            GameSysConfigVo vo = Model<GameSysConfigModel>.Self.MAdsReward;
            if (type == E_CountTime.videoGift) {
                vo = Model<GameSysConfigModel>.Self.BAdsReward;
            }
            var itemList = Functions.itemStr2IntList(vo.value);
            for (int i = 0; i < itemList.Count; i++) {
                // Rewards beyond the number of icon slots are not shown.
                if (i < icons.Length) {
                    var item = itemList[i];
                    var confItem = GameConfigItemBaseSettings.Get((int)item[0]);
                    Singleton<GameResManager>.Self.getItemByName(icons[i], confItem.icon, null, false, false);
                    Singleton<GameResManager>.Self.getItemFrameByIndex(frames[i], confItem.phase);
                    rewardTxts[i].text = Functions.getUnit((int)item[0], item[1]);
                }
            }
            refreshLimit();
        }

        private void refreshLimit() {
            // For example, a limit of 5 with 2 plays used gives _limitNum 3, and that number is
            // shown as the remaining count.
            _limitNum = type == E_CountTime.videoGift ? Model<VideoModel>.Self.Vo.playFightCount : Model<VideoModel>.Self.Vo.playCount;
            if (type == E_CountTime.videoGift) {
                _limitNum = Model<GameSysConfigModel>.Self.BAdsLimit.NumVal - _limitNum;
            } else {
                _limitNum = Model<GameSysConfigModel>.Self.MAdsLimit.NumVal - _limitNum;
            }
            if (remainTime != null) {
                remainTime.text = "（剩余" + _limitNum + "次）";
            }
            // The countdown child, if present, receives the cooldown from VideoCtrl.getRemainTime,
            // which is 0 once the next allowed time has passed.
            TimeCounter counter = this.GetChild<TimeCounter>();
            if (counter != null) {
                counter.setRemainTime(Controller<VideoCtrl>.Self.getRemainTime(type), null);
            }
        }

        private void viewSuccess() {
            GuideMgr.Self.ModalBattle = false;
            _adsLoading = false;
            queryRecord();
            // The ad is disposed right after the reward request is sent, not after the reply
            // arrives.
            AdsMgr.Self.DisposeAds();
        }
        private void viewFail() {
            GuideMgr.Self.ModalBattle = false;
            this._adsLoading = false;
        }
        private void loadFail(bool isLoadFail) {
            AdsMgr.Self.DisposeAds();
            if (isLoadFail) {
                UIManager.Self.popTip("视频加载出错，暂无可用视频");
                GuideMgr.Self.ModalBattle = false;
                this._adsLoading = false;
            } else {
                string slotId = VideoCtrl.MAINCITY_SLOT_ID;
                if (type == E_CountTime.videoGift) {
                    slotId = VideoCtrl.BATTLE_SLOT_ID;
                }
                AdsMgr.Self.LoadRewardAd(slotId, loadFail, viewSuccess, viewFail);
            }
        }

        private void queryRecord() {
            // The server receives type 2 while a battle is running and type 1 otherwise.
            string t = GameContext.inBattle() ? "2" : "1";
            this.sendMsg("Index/Video/reward", isErr => {
                if (isErr) {
                    UIManager.Self.popTip("视频次数已经试用完毕，无法领取奖励");
                } else {
                    // setNextTime lowers the local count, stores the new cooldown and sends
                    // VIDOE_TIME_REFRESH, which runs refreshLimit here again.
                    Controller<VideoCtrl>.Self.setNextTime(type);
                    GameSysConfigVo vo = Model<GameSysConfigModel>.Self.MAdsReward;
                    if (type == E_CountTime.videoGift) {
                        vo = Model<GameSysConfigModel>.Self.BAdsReward;
                    }
                    var itemStr = Functions.itemStr2IntList(vo.value);
                    for (int i = 0; i < itemStr.Count; i++) {
                        // isFirst and isLast mark the two ends of the batch for
                        // BagModel.showRewardItem. A single reward is both.
                        bool isFirst = i == 0;
                        bool isLast = i == itemStr.Count - 1;
                        Model<BagModel>.Self.showRewardItem((int)itemStr[i][0], itemStr[i][1], isFirst, isLast);
                    }
                }
            }, "type", t);
        }
        //腾讯广告回调
        private void viewTxCb(int ret) {
            // Result codes other than the three handled ones are ignored.
            if (!_adsLoading) {
                return;
            }
            E_TxResult result = (E_TxResult)ret;
            if (result == E_TxResult.success) {
                viewTxSuccess();
            } else if (result == E_TxResult.expire) {
                viewTxExpire();
            } else if (result == E_TxResult.error) {
                viewTxError();
            }
        }
        private void viewTxSuccess() {
            GuideMgr.Self.ModalBattle = false;
            _adsLoading = false;
            queryRecord();
        }
        private void viewTxError() {
            UIManager.Self.popTip("视频加载出错，请稍候再试");
            GuideMgr.Self.ModalBattle = false;
            _adsLoading = false;
        }
        private void viewTxExpire() {
            GuideMgr.Self.ModalBattle = false;
            _adsLoading = false;
            UIManager.Self.popTip("激励视频广告已过期，请再次请求广告后进行广告展示");
        }
    }
}
