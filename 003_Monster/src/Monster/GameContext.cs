/*
 * Keeps process-wide client state in static fields: the game mode, the server clock offset, device
 * ids, the boot configuration and a registry of value-object tables. setDiffTime must run before
 * getServerTime returns server-aligned values. setConf builds BootConf once from the login view.
 */
using System;
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
    public static class GameContext
    {
        public static E_GameMode mode = E_GameMode.Loading;
        public static long serverTime = 0;
        public static string severTimeStr;
        public static BootConf bootConfig;
        public static string udid;
        public static string oaid = string.Empty;
        private static List<Dictionary<int, BaseVo>> _allVos = new List<Dictionary<int, BaseVo>>();
        private static long _diffTime;

        public static bool isSelf(int userId)
        {
            return userId.ToString()==FrameWork.HttpClient.userId;
        }

        /// <summary>
        /// 返回服务器时间的时间戳
        /// </summary>
        public static long getServerTime()
        {
            long now = Utils.getTimeStamp();
            return now - _diffTime;
        }

        public static void setDiffTime(Dictionary<String, String> dict)
        {
            String time = dict["time"];
            serverTime = Utils.getNowSeconds(time);
            severTimeStr = time;
            long localTime = Utils.getNowSeconds(null);
            // For example, local 1000 and server 990 give 10, which getServerTime then subtracts.
            // A local clock behind the server gives a negative value that is clamped to 0, so
            // local time is returned unchanged. A dict with no "time" key throws
            // KeyNotFoundException.
            _diffTime = localTime - serverTime;
            if (_diffTime < 0) _diffTime = 0;
        }

        public static bool inBattle()
        {
            return mode == E_GameMode.Battle || mode == E_GameMode.BattleHight || mode == E_GameMode.BattleRed;
        }

        public static bool setConf(GameLoginView view)
        {
            // Only the first call builds the config and returns true. Later calls return false and
            // keep the first config.
            if (bootConfig != null) return false;
            bootConfig = new BootConf(view);
            return true;
        }
        public static void addVos(Dictionary<int, BaseVo> dict)
        {
            if (_allVos == null) _allVos = new List<Dictionary<int, BaseVo>>();
            _allVos.Add(dict);
        }

        public static void clearVos()
        {
            if (_allVos == null) return;
            // Empties each table in place but leaves it in the list, so the tables stay registered
            // and every later clearVos call empties them again.
            for (int i = _allVos.Count - 1; i >= 0; i--)
            {
                var dict = _allVos[i];
                dict.Clear();
            }
        }
    }

    [System.Serializable]
    public class BootConf
    {
        public bool isGreen;
        public bool isDevelop;
        public int currentApp;
        public string httpUrl = "http://game.example:444/MonsterServer/public/";
        public string loginAccount = string.Empty;
        public bool noUseWx = true;
        public bool ignoreGuide = true;
        public BootConf(GameLoginView view)
        {
            isGreen = view.isGreen;
            currentApp = view.currentApp;
            isDevelop = view.isDevelop;
            // The constructor overwrites every field initializer, so httpUrl always comes from the
            // view: DevelopUrl when isDevelop is set, otherwise ServerUrl.
            httpUrl = view.isDevelop ? view.DevelopUrl : view.ServerUrl;
            loginAccount = view.loginAccount;
            noUseWx = view.noUseWx;
            ignoreGuide = view.ignoreGuide;
        }
    }
}
