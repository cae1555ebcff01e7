/*
 * Maps one activity record from server data into typed fields, calling the base read first.
 * Several keys differ from the field names: id fills actId, is_showing fills isShow, des fills
 * desc. Each getter is passed the field's current value as its second argument.
 */
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
    public class ActVo : BaseVo
    {
        public int actId;  // 活动id
        public int isOpen; // 后台是否开启 1 开启 0 关闭
        public int isShow;  // 默认开启状态，是否隐藏
        public string startWeek;
        public string endWeek;
        public string time1;
        public string time2;
        public string desc;  // 活动描述
        public int loginShow;  // 登陆公告是否显示
        public string startDate;
        public string endDate;
        public long startTime;
        public long endTime;
        public long timeKey;  // 转折时间点

        public ActVo() : base()
        {
        }

        public override void read(Dictionary<string, string> data)
        {
            base.read(data);

            actId = getInt("id", actId);
            isOpen = getInt("is_open", isOpen);
            isShow = getInt("is_showing", isShow);
            startWeek = getStr("startweek", startWeek);
            endWeek = getStr("endweek", endWeek);
            time1 = getStr("time1", time1);
            time2 = getStr("time2", time2);
            desc = getStr("des", desc);
            loginShow = getInt("login_showing", loginShow);
            startDate = getStr("start_date", startDate);
            endDate = getStr("end_date", endDate);
            // startTime, endTime and timeKey are read as long, while startDate and endDate stay
            // raw strings; nothing here converts between the two forms.
            startTime = getLong("start_time", startTime);
            endTime = getLong("end_time", endTime);
            timeKey = getLong("time_key", timeKey);
        }
    }
}
