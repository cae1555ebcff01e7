/*
 * Tracks one pending HTTP request in shared fields and shows a mask panel while it is outstanding.
 * doRequest arms the state with three tries and a three-second timer, and update counts that timer
 * down each frame. checkError inspects each response, spending tries and resending, and either
 * gives up to a maintenance message or a timeout re-login, or hides the mask.
 */
namespace Monster
{
    using BestHTTP;
    using BestHTTP.Forms;
    using FrameWork;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class NetMask : Singleton<NetMask>
    {
        private const string LOGIN_RETRY = "正在玩命登录中.....";
		private const string OTHER_RETRY = "网络不顺畅，正在拼命加载中.....";
		private string contactQQ = "服务器正在维护中，具体维护时间及更新内容可留意官网或公众号（renrelix）更新公告";
        private GameObject _netMask;
        private string _requestCmd;
        private Text _countDown;
        private BestHTTP.Forms.HTTPFormBase _data;
        private float _requestTime;
        private string _requestUrl;
        public const int TIME_OUT = 5;
        private const int TRY_NUM = 3;
        private Text _maskTip;
        private Action<string, HTTPFormBase, string, bool> _tryRequest;
        private const int WAIT_TIME = 3;
        private int _tryNum;

        /// <summary>
        /// Returns true when it handled the response itself (null, or non-200 on a login URL) and
        /// false otherwise. Worked trace after doRequest, with nothing resetting the count: _tryNum
        /// 3 becomes 2 and resends attempt 1, 2 becomes 1 and resends attempt 2, 1 becomes 0 and
        /// gives up. Without doRequest, _tryNum starts at 0 and gives up at once.
        /// </summary>
        public bool checkError(HTTPRequest hr, HTTPResponse res, string url, string cmd, Action<string, HTTPFormBase, string, bool> cb)
        {
            this._requestUrl = url;
            this._requestCmd = cmd;
            this._tryRequest = cb;
            if (res == null)
            {
                if (res == null)
                {
                    Debug.LogError("url=>" + url + ", 服务器无响应，response 为空");
                }
                else
                {
                    Debug.LogError("url=>" + this._requestUrl + "请求URL失败，http返回错误码 " + res.StatusCode);
                }
                this._tryNum--;
                if (this._tryNum <= 0)
                {
                    if (HttpClient.isLoginCmd(this._requestUrl))
                    {
                        this.showMask(contactQQ);
                    }
                    else
                    {
                        hideMask();
                        Model<UserModel>.Self.reLogin(E_ReLoin.timeout);
                    }
                }
                else
                {
                    Debug.LogError("正在进行第" + (3 - this._tryNum) + "次重连");
                    // The resend uses the form saved by doRequest, not a form passed into this
                    // method.
                    cb(url, this._data, cmd, true);
                }
                return true;
            }
            // A non-200 reply to a non-login URL falls through, so the mask is hidden and the
            // caller gets the response with false.
            if (res.StatusCode != 200)
            {
                Debug.LogError(this._requestUrl + " 返回错误码：" + res.StatusCode);
                if (HttpClient.isLoginCmd(this._requestUrl))
                {
                    this.showMask("正在玩命登录中.....");
                    return true;
                }
            }
            hideMask();
            return false;
        }
        public void doRequest(string url, string cmd, HTTPFormBase data)
        {
            this._tryNum = 3;
            this._requestUrl = url;
            this._requestCmd = cmd;
            // The timer only decides when the mask appears; it neither resends nor cancels the
            // request.
            this._requestTime = 3f;
            this._data = data;
        }
        
        public void hideMask()
        {
            if (this._netMask != null)
            {
                this._netMask.SetActive(false);
            }
            // A negative timer stops update's countdown until doRequest re-arms it.
            this._requestTime = -1f;
        }

        public void init(GameObject canvas)
        {
            this._netMask = canvas.F("netMask");
            this._maskTip = this._netMask.F<Text>("tips");
            this._countDown = this._netMask.F<Text>("countDown");
            if (_countDown != null)
            {
                this._countDown.gameObject.SetActive(false);
            }
            // Before init runs, _netMask is null and showMask does nothing.
            this.hideMask();
        }
        public void showMask(string tip = null)
        {
            if (this._netMask != null)
            {
                this._netMask.SetActive(true);
                // A null or empty tip keeps the label's previous text.
                if (!string.IsNullOrEmpty(tip))
                {
                    this._maskTip.text = tip;
                }
            }
        }
        /// <summary>
        /// This must be called every frame. Unscaled delta keeps the countdown running while game
        /// time is paused or slowed.
        /// </summary>
        public void update()
        {
           
            if (this._requestTime > 0f)
            {
                this._requestTime -= Time.unscaledDeltaTime;
                if (this._requestTime <= 0f)
                {
                    if (this._tryNum > 0)
                    {
                        this.showMask(HttpClient.isLoginCmd(this._requestUrl) ? "正在玩命登录中....." : "网络不顺畅，正在拼命加载中.....");
                    }		    
                    else if (HttpClient.isLoginCmd(this._requestUrl))
                    {
					    this.showMask(contactQQ);
                    }
                    else
                    {
						hideMask();
                        Model<UserModel>.Self.reLogin(E_ReLoin.timeout);
                    }
                }
            }
        }
    }
}
