/*
 * Sends statistics events as HTTP POSTs to ANALYSIS_URL plus a command name. Every request carries
 * the user_id and channel_id form fields. The public record methods only choose the command, and
 * request builds the form, adds any extra key-value pairs and sends it. Nothing reads the
 * response, so the calls are fire-and-forget.
 */
using System;
using FrameWork;
using BestHTTP;
using BestHTTP.Forms;
using Monster;

public class AnalysisMgr : Singleton<AnalysisMgr>
{
    /// <summary>
    ///  测试服及正式服都一样 (a setting: the host may point it elsewhere)
    /// </summary>
    public static string ANALYSIS_URL = "http://localhost:8080/xiyou/RecordGameData/";
    /// <summary>
    /// 登陆统计
    /// </summary>
    private const string LOGIN_CMD = "login";
    /// <summary>
    /// 退出统计
    /// </summary>
    private const string LOGOUT_CMD = "logout";
    /// <summary>
    /// 赢得游戏金币数统计
    /// </summary>
    private const string GET_GOLD = "login";
    //需要传客户端现在的金币数，如card_num=500,且返回量必须是Json字符串
    public void recodeLogin()
    {
        request(LOGIN_CMD);
    }
    public void recodeLogout()
    {
        request(LOGOUT_CMD);
    }
    /// <summary>
    /// 统计的用户赢的游戏金币数
    /// </summary>
    public void recodeWinGold()
    {
        //需要传:win_gold，且返回量必须是Json字符串
    }
    /// <summary>
    /// 统计的用户输的游戏金币数
    /// </summary>
    public void recodeLoseGold()
    {
        //需要传:lose_gold，且返回量必须是Json字符串
    }

    /// <summary>
    /// paramList is read as alternating keys and values. For example, request("x", "win_gold", 500)
    /// adds the field win_gold=500. A single extra argument is ignored, because the block needs at
    /// least two.
    /// </summary>
    private void request(string msgKey, params object[] paramList)
    {
        HTTPFormBase data = new HTTPFormBase();
        data.AddField("user_id", HttpClient.userId);
        data.AddField("channel_id", PlayerModel.Self.Channel);
        string url = ANALYSIS_URL + msgKey;
        if (paramList != null && paramList.Length > 1)
        {
            // Any odd count of three or more logs an error and returns before anything is sent.
            if (paramList.Length % 2 == 1)
            {
                UnityEngine.Debug.LogError("发送统计服务消息的不定参数必须是kv结构的偶数");
                return;
            }
            for (int i = 0; i < paramList.Length; i += 2)
            {
                data.AddField(paramList[i].ToString(), paramList[i + 1].ToString());
            }
        }
        // The connect and total timeouts are both 5 seconds.
        var request = new HTTPRequest(new Uri(url), HTTPMethods.Post)
        {
            Timeout = TimeSpan.FromSeconds(5),
            ConnectTimeout = TimeSpan.FromSeconds(5)
        };
        request.setFiledData(data);
        // No callback is attached, so the outcome of the request is not seen by this class.
        request.Send();
    }
}
