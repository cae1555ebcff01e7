/*
 * Sends commands as form POSTs and routes the JSON reply into the event system. Every request
 * overload funnels into send, which builds the form, registers the call with NetMask and posts it
 * through a delegate that refers to itself, so it can be invoked again. onResponse then runs
 * beforeAct, dispatches each data block in order, reports a nonzero code and finally calls act
 * with the error flag.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using BestHTTP.Forms;
using LitJson;
using Monster;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Wire format (shared with the game server):
    /// request: POST httpUrl + cmd, form fields = the key/value pairs (values ToString()), plus user_id and token.
    /// reply: HTTP 200, UTF-8 JSON
    ///   {"code":0,"msg":"","data":[{"cmd":"update_user","data":[{"id":"1001","gold":"5000"},...]},...]}
    ///   code 0 is success, any other value is an error code for ErrorMsg.dealErrMsg; msg is optional.
    ///   data is the ordered list of blocks; cmd is the message id (case-sensitive), data its records.
    ///   Record values are strings (plain numbers are accepted); nested objects and arrays reach the Vo
    ///   as their JSON text.
    /// </summary>
    public static class HttpClient
    {
        /// <summary>
        /// Raised before every send, retries included, and lowered in the reply callback whatever
        /// the outcome; it backs inModal.
        /// </summary>
        private static int _requesting;

        public static string httpUrl { get; set; }

        public static string token { get; set; }

        public static string userId { get; set; }

        //有请求未返回时为true，期间忽略点击
        public static bool inModal
        {
            get { return _requesting > 0; }
        }

        public static bool isLoginCmd(string url)
        {
            return url != null && (url.EndsWith(HttpProto.C2S_Login) || url.EndsWith(HttpProto.C2S_WECHAT_LOGIN_TO_SERVER));
        }

        public static void request(string msgID, params object[] paramList)
        {
            send(msgID, null, null, paramList);
        }

        //成功后回调
        public static void request(string msgID, Action act, params object[] paramList)
        {
            // The wrapper drops the flag: act runs only on success, and nothing is called on
            // failure.
            send(msgID, isErr => { if (!isErr && act != null) act(); }, null, paramList);
        }

        //回调参数 isErr
        public static void request(string msgID, Action<bool> act, params object[] paramList)
        {
            send(msgID, act, null, paramList);
        }

        //beforeAct 在成功返回、解析消息之前调用，act 在解析之后调用
        public static void request(string msgID, Action act, Action beforeAct, params object[] paramList)
        {
            send(msgID, isErr => { if (!isErr && act != null) act(); }, beforeAct, paramList);
        }

        private static void send(string cmd, Action<bool> act, Action beforeAct, object[] paramList)
        {
            HTTPFormBase form = new HTTPFormBase();
            // Arguments pair up as key, value; an odd trailing key is ignored, so ("id", 5, "x")
            // sends only id=5.
            for (int i = 0; i + 1 < paramList.Length; i += 2)
            {
                form.AddField(paramList[i].ToString(), paramList[i + 1].ToString());
            }
            // Added after the caller's fields; an unset id or token goes out as an empty string.
            form.AddField("user_id", userId ?? string.Empty);
            form.AddField("token", token ?? string.Empty);

            string url = httpUrl + cmd;
            Singleton<NetMask>.Self.doRequest(url, cmd, form);

            // NetMask 重试时用同一表单再次调用
            Action<string, HTTPFormBase, string, bool> post = null;
            post = (u, data, c, isRetry) =>
            {
                _requesting++;
                HTTPRequest req = new HTTPRequest(new Uri(u), HTTPMethods.Post, (hr, res) =>
                {
                    _requesting--;
                    // A true result from checkError ends here without parsing or calling act;
                    // checkError gets post together with the url and cmd.
                    if (Singleton<NetMask>.Self.checkError(hr, res, u, c, post))
                    {
                        return;
                    }
                    onResponse(c, res, act, beforeAct);
                });
                req.Timeout = TimeSpan.FromSeconds(NetMask.TIME_OUT);
                req.ConnectTimeout = TimeSpan.FromSeconds(NetMask.TIME_OUT);
                req.setFiledData(data);
                req.Send();
            };
            post(url, form, cmd, false);
        }

        private static void onResponse(string cmd, HTTPResponse res, Action<bool> act, Action beforeAct)
        {
            // Any status other than 200 calls act(true) without reading the body, so beforeAct and
            // the blocks are skipped.
            if (res.StatusCode != 200)
            {
                if (act != null) act(true);
                return;
            }

            JsonData json = JsonMapper.ToObject(res.DataAsText);
            int code = (int)json["code"];
            // beforeAct runs only for code 0 and before any block is dispatched, so it sees the
            // state that the reply is about to change.
            if (code == 0 && beforeAct != null)
            {
                beforeAct();
            }

            // Blocks are dispatched even when code is nonzero, so an error reply can still update
            // data before the error is reported and act is called.
            if (json.ContainsKey("data"))
            {
                JsonData blocks = json["data"];
                for (int i = 0; i < blocks.Count; i++)
                {
                    dispatchBlock(cmd, blocks[i]);
                }
            }

            if (code != 0)
            {
                Debug.LogError(cmd + " 返回错误码：" + code + (json.ContainsKey("msg") ? " " + json["msg"] : string.Empty));
                ErrorMsg.dealErrMsg(code, cmd);
            }

            if (act != null)
            {
                act(code != 0);
            }
        }

        //一个协议块：READY_READ_DATA(key, 请求cmd)，逐条记录 dispatchMsg，RECEIVE_DATA_SUCCESS(key)
        private static void dispatchBlock(string cmd, JsonData block)
        {
            // Each block announces its own cmd as the key, with the request cmd only on
            // READY_READ_DATA, so one reply can update several message types.
            string key = (string)block["cmd"];
            Core.EventManager.dispatchEvent(GameEvent.READY_READ_DATA, key, cmd);

            JsonData records = block["data"];
            for (int i = 0; i < records.Count; i++)
            {
                // Vo 保留字典引用，每条记录用新的字典
                JsonData record = records[i];
                Dictionary<string, string> dict = new Dictionary<string, string>();
                foreach (string k in record.Keys)
                {
                    JsonData v = record[k];
                    // Strings pass through; other values become their JSON text (5000 becomes
                    // "5000", an object its {...} text), and a null entry stays null.
                    dict[k] = v == null ? null : v.IsString ? (string)v : v.ToJson();
                }
                Core.EventManager.dispatchMsg(key, dict);
            }

            Core.EventManager.dispatchEvent(GameEvent.RECEIVE_DATA_SUCCESS, key);
        }
    }
}
