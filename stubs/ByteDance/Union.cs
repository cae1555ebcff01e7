// Stand-in for the ByteDance ad SDK (ByteDance.Union): an ad service, not rebuilt. A rewarded video loads on
// the next frame, is cached, and when shown plays to its end (shown, completed, reward verified, closed), each
// answer on a later frame as the SDK's are; a test's call makes the loads fail instead (FailRewardVideos).
// Native and full-screen loads answer through OnError: there are no such ads here.
using UnityEngine;

namespace ByteDance.Union
{
    public enum AdSlotType { Banner, InteractionAd }
    public enum AdOrientation { Horizontal }

    public class AdSlot
    {
        public string CodeId { get; private set; }

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId) { slot.CodeId = codeId; return this; }
            /// <summary>
            /// Every setter but SetCodeId ignores its argument here, while the SDK sends these
            /// values with the ad request.
            /// </summary>
            public Builder SetSupportDeepLink(bool support) { return this; }
            public Builder SetImageAcceptedSize(int width, int height) { return this; }
            public Builder SetNativeAdType(AdSlotType type) { return this; }
            public Builder SetAdCount(int count) { return this; }
            public Builder SetRewardName(string name) { return this; }
            public Builder SetRewardAmount(int amount) { return this; }
            public Builder SetUserID(string userId) { return this; }
            public Builder SetMediaExtra(string extra) { return this; }
            public Builder SetOrientation(AdOrientation orientation) { return this; }
            public AdSlot Build() { return slot; }
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }
    }

    public class AdNative
    {
        /// <summary>The error code the loads answer with.</summary>
        public const int NoAd = -1;

        static string Message(AdSlot slot) { return "no ads here (slot " + slot.CodeId + ")"; }

        public void LoadNativeAd(AdSlot slot, INativeAdListener listener) { listener.OnError(NoAd, Message(slot)); }
        /// <summary>Set by a test: rewarded videos fail to load.</summary>
        public static bool FailRewardVideos;

        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            PlayerLoop.NextFrame(() =>
            {
                if (FailRewardVideos) { listener.OnError(NoAd, Message(slot)); return; }
                listener.OnRewardVideoAdLoad(new RewardVideoAd());
                listener.OnRewardVideoCached();
            });
        }
        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener) { listener.OnError(NoAd, Message(slot)); }
    }

    public sealed class NativeAd
    {
        NativeAd() { }
    }

    public sealed class RewardVideoAd
    {
        IRewardAdInteractionListener listener;

        internal RewardVideoAd() { }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { this.listener = listener; }
        /// <summary>
        /// Ignored, so no download callback ever fires here.
        /// </summary>
        public void SetDownloadListener(IAppDownloadListener listener) { }

        /// <summary>The video plays to its end.</summary>
        public void ShowRewardVideoAd()
        {
            PlayerLoop.NextFrame(() =>
            {
                if (listener == null) return;
                listener.OnAdShow();
                listener.OnVideoComplete();
                // Fixed values here, whatever the Builder was given; the SDK reports the reward's
                // amount and name in these arguments.
                listener.OnRewardVerify(true, 0, "");
                listener.OnAdClose();
            });
        }
    }

    public sealed class FullScreenVideoAd
    {
        /// <summary>
        /// No instance can be made here, so the empty methods below never run; in the SDK,
        /// ShowFullScreenVideoAd plays the ad and reports to the listener.
        /// </summary>
        FullScreenVideoAd() { }

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { }
        public void SetDownloadListener(IAppDownloadListener listener) { }
        public void ShowFullScreenVideoAd() { }
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);
        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);
        void OnFullScreenVideoCached();
    }

    public interface IInteractionAdInteractionListener
    {
        void OnAdShow();
        void OnAdClicked();
        void OnAdDismiss();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnSkippedVideo();
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }
}
