/*
 * Holds one row of the hero table, 45 columns read by position into int, float and string
 * properties. Reload does all the reading. It is used both by the constructor and by the
 * collection when a later load meets a known key, so the same object is refilled rather than
 * replaced. ParsePrimaryKey repeats only the column 0 read so the collection can find the key
 * before any object exists.
 */
using System;

using TableML;
using KEngine.Modules;

namespace AppSettings
{
    public class GameConfigHeroSetting : TableRowFieldParser
    {
        /// <summary>
        /// Every property is set through Reload; the private setters mean only this class changes
        /// them after construction.
        /// </summary>
        internal GameConfigHeroSetting(TableFileRow row)
        {
            this.Reload(row);
        }

        public int ID
        {
            get;
            private set;
        }
        public string name
        {
            get;
            private set;
        }
        public string icon
        {
            get;
            private set;
        }
        /// <summary>
        /// An int taken straight from column 3; the code gives it no bool meaning.
        /// </summary>
        public int is_showing
        {
            get;
            private set;
        }
        public string mode
        {
            get;
            private set;
        }
        /// <summary>
        /// speed and speed2 are ints, while atk_distance, move and high nearby are floats. Changing
        /// a column's type means changing both the property and its Get_ call in Reload.
        /// </summary>
        public int speed
        {
            get;
            private set;
        }
        public int speed2
        {
            get;
            private set;
        }
        public int atk_type
        {
            get;
            private set;
        }
        /// <summary>
        /// atk_distance is read with Get_float from column 8, unlike the int columns on either
        /// side.
        /// </summary>
        public float atk_distance
        {
            get;
            private set;
        }
        public int targe
        {
            get;
            private set;
        }
        public float move
        {
            get;
            private set;
        }
        public float high
        {
            get;
            private set;
        }
        public float effect_hight
        {
            get;
            private set;
        }
        public int locking
        {
            get;
            private set;
        }
        public int skill1
        {
            get;
            private set;
        }
        public int max_lvl
        {
            get;
            private set;
        }
        public int hero_hp
        {
            get;
            private set;
        }
        /// <summary>
        /// Kept as a string from column 17, while hero_atk_rate and hero_atk_value are numeric
        /// columns; nothing in this class parses it.
        /// </summary>
        public string hero_atk
        {
            get;
            private set;
        }
        public string self_effect
        {
            get;
            private set;
        }
        public float self_effect_delay
        {
            get;
            private set;
        }
        public string bullet_effect
        {
            get;
            private set;
        }
        public float bullet_high
        {
            get;
            private set;
        }
        public string bullet_hurt_effect
        {
            get;
            private set;
        }
        public float skill_scale_second
        {
            get;
            private set;
        }
        public float skill_trig_time
        {
            get;
            private set;
        }
        /// <summary>
        /// Held as a string even though skill_trig_time beside it is a float; nothing here parses
        /// it.
        /// </summary>
        public string skill_trig_hurt_time
        {
            get;
            private set;
        }
        public string skill_effect_self
        {
            get;
            private set;
        }
        public string skill_effect_bullet
        {
            get;
            private set;
        }
        public string skill_effect_hit
        {
            get;
            private set;
        }
        public int skill_type
        {
            get;
            private set;
        }
        public string skill_effect_juqi
        {
            get;
            private set;
        }
        public float hero_atk_rate
        {
            get;
            private set;
        }
        public int hero_atk_value
        {
            get;
            private set;
        }
        /// <summary>
        /// lvl_price stays a string; this class does not split or convert it.
        /// </summary>
        public string lvl_price
        {
            get;
            private set;
        }
        public float rate
        {
            get;
            private set;
        }
        /// <summary>
        /// crit, crit_fate, crit_hit and hit_fate come from columns 35 to 38, all read as floats.
        /// </summary>
        public float crit
        {
            get;
            private set;
        }
        public float crit_fate
        {
            get;
            private set;
        }
        public float crit_hit
        {
            get;
            private set;
        }
        public float hit_fate
        {
            get;
            private set;
        }
        /// <summary>
        /// gun, head, cloth and finger are ints from columns 39 to 42; nothing here resolves them
        /// to other records.
        /// </summary>
        public int gun
        {
            get;
            private set;
        }
        public int head
        {
            get;
            private set;
        }
        public int cloth
        {
            get;
            private set;
        }
        public int finger
        {
            get;
            private set;
        }
        public int skill_audio_id
        {
            get;
            private set;
        }
        public float audio_delay
        {
            get;
            private set;
        }

        /// <summary>
        /// Indices run 0 to 44 with no gaps, one per property in declaration order, so the table
        /// must keep exactly this column order. Adding a column in the middle of the file shifts
        /// every later read. Example: inserting a column after name would make icon read the new
        /// column and is_showing read the old icon cell.
        /// </summary>
        internal void Reload(TableFileRow row)
        {
            // Column 0 is also what ParsePrimaryKey reads, so the key and ID come from the same
            // cell.
            this.ID = row.Get_int(row.Values[0], String.Empty);
            this.name = row.Get_string(row.Values[1], String.Empty);
            this.icon = row.Get_string(row.Values[2], String.Empty);
            this.is_showing = row.Get_int(row.Values[3], String.Empty);
            this.mode = row.Get_string(row.Values[4], String.Empty);
            this.speed = row.Get_int(row.Values[5], String.Empty);
            this.speed2 = row.Get_int(row.Values[6], String.Empty);
            this.atk_type = row.Get_int(row.Values[7], String.Empty);
            this.atk_distance = row.Get_float(row.Values[8], String.Empty);
            this.targe = row.Get_int(row.Values[9], String.Empty);
            this.move = row.Get_float(row.Values[10], String.Empty);
            this.high = row.Get_float(row.Values[11], String.Empty);
            this.effect_hight = row.Get_float(row.Values[12], String.Empty);
            this.locking = row.Get_int(row.Values[13], String.Empty);
            this.skill1 = row.Get_int(row.Values[14], String.Empty);
            this.max_lvl = row.Get_int(row.Values[15], String.Empty);
            this.hero_hp = row.Get_int(row.Values[16], String.Empty);
            this.hero_atk = row.Get_string(row.Values[17], String.Empty);
            this.self_effect = row.Get_string(row.Values[18], String.Empty);
            this.self_effect_delay = row.Get_float(row.Values[19], String.Empty);
            this.bullet_effect = row.Get_string(row.Values[20], String.Empty);
            this.bullet_high = row.Get_float(row.Values[21], String.Empty);
            this.bullet_hurt_effect = row.Get_string(row.Values[22], String.Empty);
            this.skill_scale_second = row.Get_float(row.Values[23], String.Empty);
            this.skill_trig_time = row.Get_float(row.Values[24], String.Empty);
            this.skill_trig_hurt_time = row.Get_string(row.Values[25], String.Empty);
            this.skill_effect_self = row.Get_string(row.Values[26], String.Empty);
            this.skill_effect_bullet = row.Get_string(row.Values[27], String.Empty);
            this.skill_effect_hit = row.Get_string(row.Values[28], String.Empty);
            this.skill_type = row.Get_int(row.Values[29], String.Empty);
            this.skill_effect_juqi = row.Get_string(row.Values[30], String.Empty);
            this.hero_atk_rate = row.Get_float(row.Values[31], String.Empty);
            this.hero_atk_value = row.Get_int(row.Values[32], String.Empty);
            this.lvl_price = row.Get_string(row.Values[33], String.Empty);
            this.rate = row.Get_float(row.Values[34], String.Empty);
            this.crit = row.Get_float(row.Values[35], String.Empty);
            this.crit_fate = row.Get_float(row.Values[36], String.Empty);
            this.crit_hit = row.Get_float(row.Values[37], String.Empty);
            this.hit_fate = row.Get_float(row.Values[38], String.Empty);
            this.gun = row.Get_int(row.Values[39], String.Empty);
            this.head = row.Get_int(row.Values[40], String.Empty);
            this.cloth = row.Get_int(row.Values[41], String.Empty);
            this.finger = row.Get_int(row.Values[42], String.Empty);
            this.skill_audio_id = row.Get_int(row.Values[43], String.Empty);
            // audio_delay is the final column. A new column appended to the table needs a new
            // property and a read at index 45 here.
            this.audio_delay = row.Get_float(row.Values[44], String.Empty);
            
        }
        /// <summary>
        /// Reads only column 0, the same cell Reload turns into ID, so the collection can test for
        /// a known key before building the object.
        /// </summary>
        public static int ParsePrimaryKey(TableFileRow row)
        {
            var ID = row.Get_int(row.Values[0], String.Empty);

            return ID;
        }
    }
}
