// Stand-in for the ByteDance ad SDK (ByteDance.Union): an ad service, not rebuilt. Every load answers
// through the listener passed with OnError: there are no ads here. So no ad object is ever handed out.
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
        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener) { listener.OnError(NoAd, Message(slot)); }
        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener) { listener.OnError(NoAd, Message(slot)); }
    }

    public sealed class NativeAd
    {
        NativeAd() { }
    }

    public sealed class RewardVideoAd
    {
        RewardVideoAd() { }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { }
        public void SetDownloadListener(IAppDownloadListener listener) { }
        public void ShowRewardVideoAd() { }
    }

    public sealed class FullScreenVideoAd
    {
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
