/*
 * Drives a rewarded-video button for one of three uses chosen by serialized fields: pet merging
 * (mergePet), buying the pet buyPetId, or the bonus after killing a monster. Awake fixes the ad
 * slot, the daily remaining count, the tip text and the request type code for that use, and
 * setPetId later switches an instance to the buy-pet use. A tap checks the loading state, the
 * remaining count and, when buying, free battlefield space. It then loads an ad the same way
 * VideoAds does. Success sends Index/Video/other_reward with the type code and a use-specific val,
 * then shows the result.
 */
using FrameWork;
using AppSettings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster {
    //新激励视频
    public class VideoNewAds : View {
        public Button viewBtn;
        public bool mergePet;
        public int buyPetId;

        private string _slotID;
        private int _limitNum;
        private string _tipInfo;
        private long _rewardSoul; //怪物看广告获得金币
        private int _type;
        private bool _adsLoading;

        protected override void Awake() {
            base.Awake();
            viewBtn.onClick.AddListener(viewVideos);
            if (mergePet) {
                // Merge ads get a fixed count of 1000 and no tip text.
                _limitNum = 1000;
                _slotID = VideoCtrl.MERGE_PET_SLOT_ID; //宠物合成
                _type = 11;
            } else if (buyPetId > 0) {
                // The remaining count is the configured buy limit minus today's pet video count
                // from VideoModel.
                _limitNum = Model<GameSysConfigModel>.Self.AdsBuyPetLimit.NumVal - Model<VideoModel>.Self.Vo.petVideoCount;
                _tipInfo = "今日免费购买次数用完";
                _slotID = VideoCtrl.BUY_PET_SLOT_ID; //购买宠物
                _type = 13;
            } else { //杀怪
                _limitNum = Model<GameSysConfigModel>.Self.AdsMonnsterLimit.NumVal - Model<VideoModel>.Self.Vo.specialVideoCount;
                _tipInfo = "今日杀怪次数广告已经用完";
                _slotID = VideoCtrl.MONSTER_SLOT_ID; //怪物
                var moneyNum = this.F<Text>("bottom/moneyNum");
                // The reward is the configured rate times the drop stored by
                // VideoCtrl.showMonsterVideo. For example, rate 3 and dropSoul 40 display x120. It
                // is computed once here, so showMonsterVideo must have run before this view wakes.
                _rewardSoul = Model<GameSysConfigModel>.Self.AdsMonosterRate.NumVal * Controller<VideoCtrl>.Self.dropSoul;
                moneyNum.text = "x" + _rewardSoul;
                _type = 14;
            }
            onEvent(GameEvent.VIEW_TX_VIDEO, viewTxCb);
        }

        /// <summary>
        /// Sets the same fields as Awake's buy-pet branch, for an instance whose pet ID is known
        /// only after Awake.
        /// </summary>
        public void setPetId(int petId) {
            buyPetId = petId;
            _tipInfo = "今日免费购买次数用完";
            _slotID = VideoCtrl.BUY_PET_SLOT_ID; //购买宠物
            _limitNum = Model<GameSysConfigModel>.Self.AdsBuyPetLimit.NumVal - Model<VideoModel>.Self.Vo.petVideoCount;
            _type = 13;
        }

        private void viewVideos() {
            if (this._adsLoading) { //视频加载中
                UIManager.Self.popTip("视频正在加载中，请耐心等待");
                return;
            }
            if (_limitNum <= 0) {
                UIManager.Self.popTip(_tipInfo);
                return;
            }
            //创建宠物的时候判断炮台数量
            if (buyPetId > 0 && Model<PetModel>.Self.getPetCount() >= 9) {
                UIManager.Self.popTip("当前战场没有可创建炮台的空位，观看失败");
                return;
            }
            loadAds();
        }

        private void loadAds() {
            GuideMgr.Self.ModalBattle = true;
            if (Controller<VideoCtrl>.Self.isPlayTxAds()) {
                Controller<VideoCtrl>.Self.loadTxAds();
            } else {
                // Uses the slot fixed for this instance's use.
                AdsMgr.Self.LoadRewardAd(_slotID, loadFail, viewSuccess, viewFail);
            }
            this._adsLoading = true;
        }

        private void viewSuccess() {
            GuideMgr.Self.ModalBattle = false;
            this._adsLoading = false;
            queryRecord();
            AdsMgr.Self.DisposeAds();
        }
        private void viewFail() {
            GuideMgr.Self.ModalBattle = false;
            this._adsLoading = false;
        }
        private void loadFail(bool isLoadFail) {
            AdsMgr.Self.DisposeAds();
            // _adsLoading is cleared before the branch, also when the same slot is requested
            // again.
            this._adsLoading = false;
            if (isLoadFail) {
                UIManager.Self.popTip("视频加载出错，暂无可用视频");
                GuideMgr.Self.ModalBattle = false;
            } else {
                AdsMgr.Self.LoadRewardAd(_slotID, loadFail, viewSuccess, viewFail);
            }
        }
        private void queryRecord() {
            // val defaults to the ID stored by showMonsterVideo. Merging sends 0 and buying sends
            // the pet ID.
            string val = Controller<VideoCtrl>.Self.paramVal;
            if (mergePet) {
                // Merging clears BagModel's pending rewards and sets their record type before the
                // request, ahead of the popReward in the reply.
                Model<BagModel>.Self.clearRewards();
                Model<BagModel>.Self.Type = E_RecordRes.redPacket;
                val = "0";
            } else if (buyPetId > 0) {
                val = buyPetId.ToString();
            }
            // The pet field view update is sent before the request, not after its reply.
            FrameWork.Core.EventManager.dispatchEvent("UPDATE_PET_FIELD_VIEW");
            this.sendMsg("Index/Video/other_reward", isErr => {
                if (isErr) {
                    UIManager.Self.popTip("视频次数已经试用完毕，无法领取奖励");
                } else if (mergePet) {
                    UIManager.Self.closeModule();
                    Model<BagModel>.Self.popReward();
                } else if (buyPetId > 0) {
                    GameConfigPetSetting conf = GameConfigPetSettings.Get(buyPetId);
                    UIManager.Self.popTip("成功获得宠物 [" + conf.name + "]");
                } else {
                    UIManager.Self.closeModule();
                    // Shows _rewardSoul of item 102, the same amount displayed in Awake, as a
                    // one-item batch, so first and last are both true.
                    Model<BagModel>.Self.showRewardItem(102, _rewardSoul, true, true);
                }
            }, "type", _type, "val", val);
        }
        //腾讯广告回调
        private void viewTxCb(int ret) {
            // Only an instance that started a load reacts to the broadcast result, and other
            // result codes are ignored.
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
