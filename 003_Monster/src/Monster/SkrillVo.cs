/*
 * A plain data holder with public timing, rate, count, id and icon fields. It has no base class or
 * read method, so callers fill the fields directly.
 */
namespace Monster
{
    public class SkrillVo
    {
        public float cooling;
        public int effect_1;
        public float hurt_rate;
        public int hurt_timers;
        public int skill_id;
        public int goal;
        public string skill_icon;
        public float start_time;
        public float delay_times;
        public float shake_time1;
        public float shake_time2;

        public SkrillVo()
        {
        }
    }
}
