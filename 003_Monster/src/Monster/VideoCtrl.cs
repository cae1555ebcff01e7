/*
 * Tracks the daily rewarded-video counts and cooldowns for the gift and money kinds, and helps
 * other screens start ads. The constructor loads the remaining counts and next allowed times from
 * day-scoped GamePlayerPrefs keys built by Utils.makeTodayKey. Without a stored value, they
 * default to the configured limit and the current server time. setNextTime writes them back after
 * each claimed reward, and getRemainTime turns a stored next time into the time left. isPlayTxAds
 * splits traffic between the two ad providers by configured weights, and loadTxAds starts the
 * Android-side ad through Java interop.
 */
using FrameWork;
using AppSettings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster {
    public class VideoCtrl : Controller<VideoCtrl> {
        public const string TX_ADS_ID = "YOUR_TX_ADS_APP_ID";

        //广点通平台
        public const string TX_ADS_SLOT_ID = "YOUR_TX_ADS_SLOT_ID";
        public const string GAME2_SLOT_ID = "YOUR_GAME2_SLOT_ID";
        /// <summary>
        /// These slot IDs are passed to AdsMgr.LoadRewardAd. VideoAds picks MAINCITY or BATTLE by
        /// its type, and VideoNewAds picks MONSTER, BUY_PET or MERGE_PET.
        /// </summary>
        public const string MAINCITY_SLOT_ID = "YOUR_MAINCITY_SLOT_ID";
        public const string BATTLE_SLOT_ID = "YOUR_BATTLE_SLOT_ID";
        public const string MONSTER_SLOT_ID = "YOUR_MONSTER_SLOT_ID";
        public const string BUY_PET_SLOT_ID = "YOUR_BUY_PET_SLOT_ID";
        public const string MERGE_PET_SLOT_ID = "YOUR_MERGE_PET_SLOT_ID";

        /// <summary>
        /// These are joined in pairs, such as VIDEO_GIFT + REMAIN, and passed to Utils.makeTodayKey
        /// to form the preference keys.
        /// </summary>
        const string VIDEO_GIFT = "videoGift";
        const string VIDEO_MONEY = "videoMoney";
        const string REMAIN = "remain";
        const string NEXT = "next";

        public int giftRemainNum;
        public int moneyRemainNum;
        public long giftNextTime;
        public long moneyNextTime;
        public string paramVal;
        public int dropSoul;
        private int _diffLv;

        /// <summary>
        /// Runs when the controller singleton is first created, so GameSysConfigModel must already
        /// hold the ad limits. With nothing stored for today, the count is the full limit and the
        /// next time is now, so the first video has no cooldown.
        /// </summary>
        public VideoCtrl() {
            int videoGiftRemain = Model<GameSysConfigModel>.Self.BAdsLimit.NumVal;
            giftRemainNum = GamePlayerPrefs.GetInt(Utils.makeTodayKey(VIDEO_GIFT + REMAIN), videoGiftRemain);
            int videoMoneyRemain = Model<GameSysConfigModel>.Self.MAdsLimit.NumVal;
            moneyRemainNum = GamePlayerPrefs.GetInt(Utils.makeTodayKey(VIDEO_MONEY + REMAIN), videoMoneyRemain);
            long now = GameContext.getServerTime();
            giftNextTime = GamePlayerPrefs.GetLong(Utils.makeTodayKey(VIDEO_GIFT + NEXT), now);
            moneyNextTime = GamePlayerPrefs.GetLong(Utils.makeTodayKey(VIDEO_MONEY + NEXT), now);
        }

        public void setNextTime(E_CountTime type) {
            //count = param.a+(cur-1)*param.b ,count = count>param.c?param.c:count
            int parama = Model<GameSysConfigModel>.Self.AdsParamA.NumVal;
            int paramb = Model<GameSysConfigModel>.Self.AdsParamB.NumVal;
            int paramc = Model<GameSysConfigModel>.Self.AdsParamC.NumVal;
            if (type == E_CountTime.videoGift) {
                giftRemainNum--;
                // The plays used are the limit minus the remaining count after the decrement. For
                // example, A 60, B 30, C 300, limit 5 and 2 remaining give 60 + 3 × 30 = 150, so
                // the next time is now + 150. A result above C is cut to C.
                long t1 = parama + (Model<GameSysConfigModel>.Self.BAdsLimit.NumVal - giftRemainNum) * paramb;
                t1 = t1 > paramc ? paramc : t1;
                giftNextTime = t1 + GameContext.getServerTime();
                // Both values are saved under today's keys, so a restart on the same day keeps
                // them.
                GamePlayerPrefs.SetLong(Utils.makeTodayKey(VIDEO_GIFT + NEXT), giftNextTime);
                GamePlayerPrefs.SetInt(Utils.makeTodayKey(VIDEO_GIFT + REMAIN), giftRemainNum);
            } else if (type == E_CountTime.videoMoney) {
                moneyRemainNum--;
                long t2 = parama + (Model<GameSysConfigModel>.Self.MAdsLimit.NumVal - moneyRemainNum) * paramb;
                t2 = t2 > paramc ? paramc : t2;
                moneyNextTime = t2 + GameContext.getServerTime();
                GamePlayerPrefs.SetLong(Utils.makeTodayKey(VIDEO_MONEY + NEXT), moneyNextTime);
                GamePlayerPrefs.SetInt(Utils.makeTodayKey(VIDEO_MONEY + REMAIN), moneyRemainNum);
            }
            // The event is sent even when type is neither kind and nothing was changed.
            sendEvent(GameEvent.VIDOE_TIME_REFRESH);
        }

        public long getRemainTime(E_CountTime type) {
            long t = 0;
            long now = GameContext.getServerTime();
            if (type == E_CountTime.videoGift) {
                // Returns 0 once the next time has passed, and also for any type other than the
                // two kinds.
                if (giftNextTime >= now) {
                    t = giftNextTime - now;
                }
            } else if (type == E_CountTime.videoMoney) {
                if (moneyNextTime >= now) {
                    t = moneyNextTime - now;
                }
            }
            return t;
        }        
        public void showMergeVideo(GameConfigPetSetting conf) {
            // Opens the merge-pet ad only for pets at or above the configured level.
            if (conf.pet_lvl >= Model<GameSysConfigModel>.Self.AdsMergePetLv.NumVal) {
                UIManager.Self.openModule(GameConst.UI_ADS_MERGE_PET);
            }
        }

        public void createPetAdsRate() {
            float rate = UnityEngine.Random.Range(0f, 1f);
            _diffLv = rate >= 0.5 ? 1 : 2;
        }

        public bool showPetAds(GameConfigPetSetting conf) {
            return false;
        }

        public void showMonsterVideo(string onlyID, string strDrop) {
            paramVal = onlyID;
            // A non-numeric drop string leaves dropSoul at 0, because TryParse writes 0 on
            // failure. VideoNewAds multiplies dropSoul by a configured rate for its reward, and it
            // sends paramVal as val.
            int.TryParse(strDrop, out dropSoul);
            UIManager.Self.openModule("VideoMonsterDie");
        }

        public void loadTxAds() {
            // Each call creates a new Java helper and fetches the current Unity activity.
            // AndroidJavaObject works only in an Android player.
            AndroidJavaObject helper = new AndroidJavaObject("com.bun.miitmdid.app.TxAdsHelper");
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            helper.Call("loadAds", activity, "unity 调用广点通广告加载");
        }

        public bool isPlayTxAds() {
            string weight = Model<GameSysConfigModel>.Self.AdsWight.value;
            // Equal weights are used when the config is empty or has fewer than two
            // comma-separated parts.
            int otherWeight = 5000;
            int txWeight = 5000;
            try {
                if (!string.IsNullOrEmpty(weight)) {
                    string[] arr = weight.Split(',');
                    if (arr.Length >= 2) {
                        otherWeight = int.Parse(arr[0]);
                        txWeight = int.Parse(arr[1]);
                    }
                }
            } catch (Exception) {
                Debug.LogError("config error " + weight);
                otherWeight = 500;
                txWeight = 500;
            }
            // A higher txWeight picks the Android-side ad more often. For example, with 3000,7000,
            // a draw above 3000 in the 0–10000 range picks it, and any other draw uses AdsMgr.
            int rand = Utils.getRandArea(0, otherWeight + txWeight);
            return rand > otherWeight;
        }
    }
}
