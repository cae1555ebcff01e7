/*
 * Loads the happy-trial leaderboard and splits it by day. getServerData requests the ranks and, on
 * success, makes the open view show them and set up its tabs. getInfo filters the stored entries
 * by type. Page 1 keeps entries dated on the server's current day, and every other page keeps
 * entries from all other dates.
 */
using FrameWork;
using System;
using System.Collections.Generic;

namespace Monster
{
    /// <summary>
    /// 快乐试炼排行榜
    /// </summary>
    public class HappyJoyModel : Model<HappyJoyModel>
    {
        public HappyJoyModel()
        {
        }

        public void getServerData()
        {
            sendMsg("Index/Happy/rank", (bool isErr) => {  //获取排行榜信息
                if (!isErr)
                {
                    Controller<HappyJoyCtrl>.Self.MyView.showInfo();
                    Controller<HappyJoyCtrl>.Self.MyView.initNumFromeTab();
                }
            });
        }

        public List<HappyJoyVo> getInfo(string type, int page)
        {
            List<HappyJoyVo> infoList = new List<HappyJoyVo>();
            // The server time string is split at its first space, and the part before it is the
            // date compared with each vo.date. A string of the form "D T" gives "D".
            string[] severDate = GameContext.severTimeStr.Split(' ');
            foreach (var item in BaseVos)
            {
                HappyJoyVo vo = item.Value as HappyJoyVo;
                // Any page other than 1, including 0 or 3, selects the non-today entries, so there
                // are only two distinct results.
                if (page == 1)
                {
                    if (vo.type == type && vo.date == severDate[0])
                    {
                        infoList.Add(vo);
                    }
                }
                else
                {
                    if (vo.type == type && vo.date != severDate[0])
                    {
                        infoList.Add(vo);
                    }
                }
            }
            return infoList;
        }
    }
}
