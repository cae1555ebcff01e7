/*
 * Sends the login request. It reads platform_uid from GamePlayerPrefs, falling back to a fixed
 * default and storing it when the key is missing or its stored value is empty, then passes it with
 * the C2S_Login path.
 */
using System.Collections.Generic;
using BestHTTP.Forms;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class HttpSender : Singleton<HttpSender>
    {
        public void login()
        {
            // The default is written back in both fallback branches, so the stored key then holds
            // a non-empty value.
            string platformId = "abcd";
            if (GamePlayerPrefs.HasKey("platform_uid"))
            {
                platformId = GamePlayerPrefs.GetString("platform_uid", string.Empty);
                if (string.IsNullOrEmpty(platformId))
                {
                    platformId = "abcd";
                    GamePlayerPrefs.SetString("platform_uid", platformId);
                }
            }
            else
            {
                GamePlayerPrefs.SetString("platform_uid", platformId);
            }

            HttpClient.request(HttpProto.C2S_Login, delegate()
            {
                Debug.LogError(platformId + " login success");
            }
                , "platform_uid", platformId
            );
        }

        private void dealCharge(Dictionary<string, string> dict)
        {
            
            Singleton<UIManager>.Self.popWin("充值成功", "成功充值金额xx元", 0);
        }
    }
}
