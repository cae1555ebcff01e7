/*
 * Wraps an ad SDK for reward video, full-screen video, and native banner and interstitial ads.
 * Loads go through a lazily created AdNative. Nested listener classes receive the SDK callbacks
 * and write the loaded ad objects back into the manager's fields, which the Show methods check
 * before playing. In the reward flow, LoadRewardAd stores the caller's callbacks, the cached ad is
 * shown automatically, OnVideoComplete sets isFinish, and OnAdClose decides between the success
 * and fail callbacks. Native ads are Java objects and are shown through an Android NativeAdManager
 * together with the current Unity activity.
 */
using System;
using UnityEngine;
using FrameWork;
using ByteDance.Union;
namespace Monster
{
    public class AdsMgr : Singleton<AdsMgr>
    {
        /// <summary>
        /// Receives false when a reward ad is already held, and true when the SDK reports a load
        /// error.
        /// </summary>
        private Action<bool> _loadFailCb;//加载广告失败回调
        private Action _successCb;//观看广告完成回调
        /// <summary>
        /// Invoked just before a reward ad is shown, on a close without completion, and from
        /// ViewAdsFail.
        /// </summary>
        private Action _failCb;

        /// <summary>
        /// Reset to false by every LoadRewardAd and set true by OnVideoComplete. It is read when
        /// the ad closes to choose the success or fail callback.
        /// </summary>
        public bool isFinish;

        /// <summary>
        /// Created on first access and reused for every later load.
        /// </summary>
        private AdNative AdNative
        {
            get
            {
                return adNative ?? (adNative = SDK.CreateAdNative());
            }
        }
        private AdNative adNative;

        private RewardVideoAd rewardAd;

        private FullScreenVideoAd fullScreenVideoAd;

        private NativeAd bannerAd;
        private NativeAd intersititialAd;

        /// <summary>
        /// These hold item 0 of the Java list delivered by NativeAdListener. When one is non-null,
        /// reloading that slot is blocked and showing it is allowed.
        /// </summary>
        private AndroidJavaObject mBannerAd;
        private AndroidJavaObject mIntersititialAd;
        /// <summary>
        /// Fetched once by GetNativeAdManager and passed to every native show call.
        /// </summary>
        private AndroidJavaObject activity;
        private AndroidJavaObject mNativeAdManager;

        /// <summary>
        /// The result arrives later in NativeAdListener.OnNativeAdLoad, which fills mBannerAd.
        /// </summary>
        public void LoadNativeBannerAd()
        {
            if (mBannerAd != null)
            {
                Debug.LogError("广告已经加载");
                return;
            }
            AdSlot adSlot = new AdSlot.Builder()
                            .SetCodeId("YOUR_NATIVE_BANNER_CODE_ID") //广告位id
                            .SetSupportDeepLink(true)
                            .SetImageAcceptedSize(600, 257)//单位是dp
                            .SetNativeAdType(AdSlotType.Banner)
                            .SetAdCount(1)
                            .Build();
            // The slot type given to the listener decides which field receives the loaded ad.
            AdNative.LoadNativeAd(adSlot, new NativeAdListener(this, AdSlotType.Banner));
        }

        public void LoadNativeIntersititialAd()
        {
            if (mIntersititialAd != null)
            {
                Debug.LogError("广告已经加载");
                return;
            }
            AdSlot adSlot = new AdSlot.Builder()
                            .SetCodeId("YOUR_NATIVE_INTERSTITIAL_CODE_ID") //广告位id
                            .SetSupportDeepLink(true)
                            .SetImageAcceptedSize(600, 257)//单位是dp
                            .SetNativeAdType(AdSlotType.InteractionAd)
                            .SetAdCount(1)
                            .Build();
            AdNative.LoadNativeAd(adSlot, new NativeAdListener(this, AdSlotType.InteractionAd));
        }

        /// <summary>
        /// The callbacks are stored before the already-loaded check, so even the early-return path
        /// replaces the previous caller's callbacks.
        /// </summary>
        public void LoadRewardAd(string slotID, Action<bool> loadFailCb, Action successCb, Action failCb)
        {
            isFinish = false;
            _loadFailCb = loadFailCb;
            _successCb = successCb;
            _failCb = failCb;
            // If an ad is still held, the caller gets loadFailCb(false) and no new request is
            // made.
            if (rewardAd != null)
            {
                Debug.LogError("广告已经加载成功");
                if (loadFailCb != null) loadFailCb(false);
                return;
            }
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(slotID) //广告位id
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(1080, 1920)//单位是dp
            .SetRewardName("金币") //奖励的名称
            .SetRewardAmount(3)   //奖励的数量
            .SetUserID("user123")
            .SetMediaExtra("media_extra") //附加参数，可选
            .SetOrientation(AdOrientation.Horizontal)//必填参数，期望视频的播放方向：HORIZONTAL 或 VERTICAL
            .Build();
            // On success the listener stores the ad, and once the video is cached it calls
            // ShowRewardAd, so callers never show it themselves.
            AdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(this));
        }
        #region AD Callback
        private sealed class RewardVideoAdListener : IRewardVideoAdListener
        {
            AdsMgr mgr;
            public RewardVideoAdListener(AdsMgr mgr)
            {
                this.mgr = mgr;
            }

            public void OnError(int code, string message)
            {
                Debug.LogError("the error code is：" + code + ", OnRewardError: " + message);
                // Routes to LoadRewardAdError, which reports _loadFailCb(true).
                mgr.LoadRewardAdError();
            }
            //视频广告加载成功，渲染后在SetRewardAdInteractionListener监听
            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Debug.Log("OnRewardVideoAdLoad");
                ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(mgr));
                ad.SetDownloadListener(new AppDownloadListener(mgr));
                // Stored here so that the null check in ShowRewardAd passes when the cache
                // callback arrives.
                mgr.rewardAd = ad;
            }
            public void OnRewardVideoCached()
            {
                Debug.Log("OnRewardVideoCached");
                mgr.ShowRewardAd();
            }

        }
        public void LoadRewardAdError()
        {
            Debug.LogError("加载广告失败，请查看对应的错误码");
            if (_loadFailCb != null)
            {
                _loadFailCb(true);
            }
        }
        /// <summary>
        /// Called from OnAdClose. For example, if the user closes before OnVideoComplete has fired,
        /// isFinish is still false and _failCb runs instead of _successCb.
        /// </summary>
        public void ViewAdsSuccess()
        {
            if (isFinish)
            {
                if (_successCb != null)
                    _successCb();
            }
            else
            {
                if (_failCb != null)
                    _failCb();
            }
        }
        public void ViewAdsFail()
        {
            Debug.LogError("中途退出没观看完整的视频");
            if (_failCb != null)
                _failCb();
        }
        //展示广告
        public void ShowRewardAd()
        {
            // Without a loaded ad, this only logs an error.
            if (this.rewardAd == null)
            {
                Debug.LogError("请先加载广告");
                return;
            }
            if (_failCb != null)
                _failCb();//先讲失败回调给搞了，如果中断实在退出的实现失败回调
            // rewardAd is not cleared here. A later LoadRewardAd therefore takes the
            // already-loaded branch until DisposeAds sets it to null.
            rewardAd.ShowRewardVideoAd();

        }
        /// <summary>
        /// Unlike the reward ad, this ad is not shown when it is cached. ShowFullScreenVideoAd must
        /// be called after the load listener has stored it.
        /// </summary>
        public void LoadFullScreenVideoAd()
        {
            AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId("YOUR_FULLSCREEN_VIDEO_CODE_ID") //广告位id
            .SetSupportDeepLink(true)
            .SetImageAcceptedSize(1080, 1920)//单位是dp
            .SetOrientation(AdOrientation.Horizontal)//必填参数，期望视频的播放方向：HORIZONTAL 或 VERTICAL
            .Build();
            AdNative.LoadFullScreenVideoAd(adSlot, new FullScreenVideoAdListener(this));
        }
        public void ShowFullScreenVideoAd()
        {
            if (this.fullScreenVideoAd == null)
            {
                Debug.LogError("请先加载广告");
                return;
            }
            fullScreenVideoAd.ShowFullScreenVideoAd();
            // Cleared right after showing, so each loaded ad plays once and the next show needs a
            // new load.
            fullScreenVideoAd = null;
        }
        private sealed class FullScreenVideoAdListener : IFullScreenVideoAdListener
        {
            AdsMgr mgr;
            public FullScreenVideoAdListener(AdsMgr mgr)
            {
                this.mgr = mgr;
            }
            /// <summary>
            /// Only logs, so fullScreenVideoAd keeps whatever it held before.
            /// </summary>
            public void OnError(int code, string message)
            {
                Debug.LogError("OnFullScreenError: " + message);
            }
            //视频广告物料加载完成时的回调，建议在此置视频播放按钮的状态为可见，一般用于控制play按键状态 
            public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
            {
                Debug.Log("OnFullScreenAdLoad");
                ad.SetFullScreenVideoAdInteractionListener(new FullScreenAdInteractionListener(mgr));
                ad.SetDownloadListener(new AppDownloadListener(mgr));
                mgr.fullScreenVideoAd = ad;
            }
            //视频缓存到本地的回调
            public void OnFullScreenVideoCached()
            {
                Debug.Log("OnFullScreenVideoCached");
            }
        }
        /// <summary>
        /// Calls the Java method showNativeBannerAd with the activity and the loaded Java ad
        /// object. The manager is fetched on first use.
        /// </summary>
        public void ShowNativeBannerAd()
        {
            if (mBannerAd == null)
            {
                Debug.LogError("请先加载广告");
                return;
            }
            if (mNativeAdManager == null)
            {
                mNativeAdManager = GetNativeAdManager();
            }
            mNativeAdManager.Call("showNativeBannerAd", activity, mBannerAd);
        }
        public void ShowNativeIntersititialAd()
        {
            if (mIntersititialAd == null)
            {
                Debug.LogError("请先加载广告");
                return;
            }
            if (mNativeAdManager == null)
            {
                mNativeAdManager = GetNativeAdManager();
            }
            mNativeAdManager.Call("showNativeIntersititialAd", activity, mIntersititialAd);
        }

        /// <summary>
        /// Returns the cached manager if there is one. Otherwise it takes the activity from
        /// UnityPlayer.currentActivity and the manager from the static getNativeAdManager, caching
        /// both. AndroidJavaClass makes this work only on Android.
        /// </summary>
        public AndroidJavaObject GetNativeAdManager()
        {
            if (mNativeAdManager != null)
            {
                return mNativeAdManager;
            }
            if (activity == null)
            {
                AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            AndroidJavaClass JavaClass = new AndroidJavaClass("com.bytedance.android.NativeAdManager");
            mNativeAdManager = JavaClass.CallStatic<AndroidJavaObject>("getNativeAdManager");

            return mNativeAdManager;
        }
        /// <summary>
        /// 销毁广告代码
        /// </summary>
        public void DisposeAds()
        {
            // Only the loaded-ad references are dropped. The stored callbacks, isFinish, adNative,
            // activity and mNativeAdManager are kept.
            rewardAd = null;
            fullScreenVideoAd = null;
            mBannerAd = null;
            mIntersititialAd = null;
        }
        private sealed class NativeAdInteractionListener : IInteractionAdInteractionListener
        {
            AdsMgr mgr;
            public NativeAdInteractionListener(AdsMgr mgr)
            {
                this.mgr = mgr;
            }
            //广告展示给用户时的回调，一般用来统计"广告展示"用户行为
            public void OnAdShow()
            {
                Debug.Log("NativeAd show");
            }
            //广告被点击后的回调, 一般用来统计"广告点击"用户行为
            public void OnAdClicked()
            {
                Debug.Log("NativeAd click");
            }
            //广告关闭时的回调
            public void OnAdDismiss()
            {
                Debug.Log("NativeAd close");
            }
        }
        private sealed class NativeAdListener : INativeAdListener
        {
            AdsMgr mgr;
            /// <summary>
            /// Fixed at construction. Banner fills mBannerAd, and any other type fills
            /// mIntersititialAd.
            /// </summary>
            AdSlotType type;
            public NativeAdListener(AdsMgr mgr, AdSlotType type)
            {
                this.mgr = mgr;
                this.type = type;
            }
            public void OnError(int code, string message)
            {
                // Only logs, so the target field stays null and the load can be called again.
                Debug.LogError("OnNativeAdError: " + message);
            }
            //广告加载成功的回调
            public void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad)
            {
                // An empty list leaves both fields unchanged. Otherwise item 0 goes into the field
                // of the slot type that was requested.
                int size = list.Call<int>("size");
                if (size > 0)
                {
                    if (type == AdSlotType.Banner)
                        mgr.mBannerAd = list.Call<AndroidJavaObject>("get", 0);
                    else
                        mgr.mIntersititialAd = list.Call<AndroidJavaObject>("get", 0);
                }
                Debug.Log("OnNativeAdLoad");
            }


        }
        /// <summary>
        /// Only logs playback events and does not touch any manager state.
        /// </summary>
        private sealed class FullScreenAdInteractionListener : IFullScreenVideoAdInteractionListener
        {
            AdsMgr mgr;
            public FullScreenAdInteractionListener(AdsMgr mgr)
            {
                this.mgr = mgr;
            }
            public void OnAdShow()
            {
                Debug.Log("fullScreenVideoAd show");
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("fullScreenVideoAd bar click");
            }
            //视频广告关闭时的回调
            public void OnAdClose()
            {
                Debug.Log("fullScreenVideoAd close");
            }
            //视频广告播放完毕时的回调。
            public void OnVideoComplete()
            {
                Debug.Log("fullScreenVideoAd complete");
            }

            public void OnVideoError()
            {
                Debug.Log("fullScreenVideoAd OnVideoError");
            }

            public void OnSkippedVideo()
            {
                Debug.Log("fullScreenVideoAd OnSkippedVideo");
            }
        }
        /// <summary>
        /// Ties reward playback events to the manager: completion sets isFinish, and closing
        /// resolves the flow.
        /// </summary>
        private sealed class RewardAdInteractionListener : IRewardAdInteractionListener
        {
            AdsMgr mgr;
            public RewardAdInteractionListener(AdsMgr mgr)
            {
                this.mgr = mgr;
            }

            //广告展示给用户时的回调，一般用来统计"广告展示"用户行为
            public void OnAdShow()
            {
            }

            public void OnAdVideoBarClick()
            {
                Debug.Log("rewardVideoAd bar click");
            }
            //视频广告关闭时的回调
            public void OnAdClose()
            {
                Debug.Log("rewardVideoAd close");
                // Closing, not completion, is what triggers the success or fail callback.
                mgr.ViewAdsSuccess();
            }
            //视频广告播放完毕时的回调
            public void OnVideoComplete()//广告播放完成一次
            {
                Debug.Log("rewardVideoAd complete");
                // This must happen before OnAdClose for the caller's success callback to run.
                mgr.isFinish = true;
            }

            public void OnVideoError()
            {
                // Only logs, and no caller callback is invoked here.
                Debug.LogError("rewardVideoAd error");
            }
            //视频广告奖励验证的回调。
            public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                // The verification result is only logged. Success is decided by isFinish alone.
                Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount +
                   " name:" + rewardName);
            }
        }
        /// <summary>
        /// Every download-state callback only logs or does nothing.
        /// </summary>
        private sealed class AppDownloadListener : IAppDownloadListener
        {
            AdsMgr mgr;
            public AppDownloadListener(AdsMgr mgr)
            {
                this.mgr = mgr;
            }
            //点击"开始下载"后弹出二次确认对话框的回调(开始下载前)，一般用来暂停视频播放
            public void OnIdle()
            {
            }
            //下载中，点击下载区域暂停
            public void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载中，点击下载区域暂停");
            }
            //下载暂停，点击下载区域继续
            public void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("下载暂停，点击下载区域继续");
            }
            //下载失败，点击下载区域重新下载
            public void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.LogError("下载失败，点击下载区域重新下载");
            }
            //下载完成，点击下载区域重新下载

            public void OnDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("下载完成，点击下载区域重新下载");
            }
            //安装完成，点击下载区域打开
            public void OnInstalled(string fileName, string appName)
            {
                Debug.Log("安装完成，点击下载区域打开");
            }
        }
        #endregion
    }
}
