// Stand-in for ShareSDK (cn.sharesdk.unity3d), the sign-in and share service: not rebuilt. No account is
// ever authorized: sign-in and user-info requests answer ResponseState.Fail through the handler set.
// A share takes the content the game built (kept in Shared) and answers ResponseState.Success with it,
// or ResponseState.Fail once a caller sets FailShares. ResponseState is the project's own enum (002_Origami).
// Compiles with the game (C# 7.3).
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, QQ }

    public class ShareContent
    {
        internal readonly Hashtable content = new Hashtable();

        public void SetTitle(string title) { content["title"] = title; }
        public void SetTitleUrl(string url) { content["titleUrl"] = url; }
        public void SetText(string text) { content["text"] = text; }
        public void SetDesc(string desc) { content["desc"] = desc; }
        public void SetComment(string comment) { content["comment"] = comment; }
        public void SetUrl(string url) { content["url"] = url; }
        public void SetImageUrl(string url) { content["imageUrl"] = url; }
        public void SetShareType(int type) { content["shareType"] = type; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        /// <summary>The contents shared, in order.</summary>
        public static readonly System.Collections.Generic.List<Hashtable> Shared = new System.Collections.Generic.List<Hashtable>();
        /// <summary>Set, a share answers Fail (as when the user's share app is missing).</summary>
        public static bool FailShares;

        int lastReqID;

        int Answer(EventHandler handler, ResponseState state, PlatformType type, Hashtable data = null)
        {
            int reqID = ++lastReqID;
            data = data ?? new Hashtable();
            if (state == ResponseState.Fail && !data.ContainsKey("msg")) data["msg"] = "not authorized";
            if (handler != null) handler(reqID, state, type, data);
            return reqID;
        }

        public int Authorize(PlatformType type) { return Answer(authHandler, ResponseState.Fail, type); }
        public int GetUserInfo(PlatformType type) { return Answer(showUserHandler, ResponseState.Fail, type); }
        public int ShowShareContentEditor(PlatformType type, ShareContent content)
        {
            if (FailShares) return Answer(shareHandler, ResponseState.Fail, type, new Hashtable { ["msg"] = "share failed" });
            var shared = new Hashtable(content.content) { ["platform"] = type };
            Shared.Add(shared);
            return Answer(shareHandler, ResponseState.Success, type, new Hashtable(shared));
        }
        public void CancelAuthorize(PlatformType type) { }
        public bool IsAuthorized(PlatformType type) { return false; }
        /// <summary>Nobody is signed in, so there is no auth info.</summary>
        public Hashtable GetAuthInfo(PlatformType type) { return new Hashtable(); }
    }
}
