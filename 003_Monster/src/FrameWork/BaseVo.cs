/*
 * Holds one server record as a string-to-string map and gives typed getters and setters over it.
 * init copies the user_id, id and conf_id fields into UserId, ServerId and ConfId, keeps the
 * passed dictionary itself as data, then calls the virtual read. Later updates go straight to
 * read, which merges them into data key by key. BaseConf and LangConf are plain configuration
 * records with an id.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Core;
using LitJson;

namespace FrameWork
{
    public class BaseConf
    {
        public int id;
    }

    public class BaseVo : Entity
    {
        protected int _serverId;
        protected int _userId;
        protected int _confId;
        public Dictionary<string, string> data;

        public int ServerId
        {
            get { return _serverId; }
        }

        public int UserId
        {
            get { return _userId; }
        }

        public int ConfId
        {
            get { return _confId; }
        }

        /// <summary>
        /// Any of the three id fields that is present must parse as an int, or int.Parse throws
        /// before data is stored. Because data is assigned before read runs, the base read sees the
        /// same instance and returns at once, while overrides still get the full dictionary.
        /// </summary>
        public void init(Dictionary<string, string> data)
        {
            if (data.ContainsKey("user_id"))
            {
                _userId = int.Parse(data["user_id"].ToString());
            }

            if (data.ContainsKey("id"))
            {
                _serverId = int.Parse(data["id"].ToString());
            }

            if (data.ContainsKey("conf_id"))
            {
                _confId = int.Parse(data["conf_id"].ToString());
            }

            this.data = data;
            read(data);
        }

        public virtual void read(Dictionary<string, string> data)
        {
            // Skips the merge when given the dictionary already held, as on the call from init,
            // which would otherwise write into the dictionary it is enumerating.
            if (data == this.data) return;
            foreach (var e in data)
            {
                this.data[e.Key] = e.Value;
            }
        }

        /// <summary>
        /// Each typed getter returns def only when the key is missing; a value that is present but
        /// malformed throws FormatException from Parse.
        /// </summary>
        public decimal getDecimal(string key, decimal def = 0)
        {
            return data.ContainsKey(key) ? decimal.Parse(data[key]) : def;
        }

        public long getLong(string key, long def = 0)
        {
            return data.ContainsKey(key) ? long.Parse(data[key]) : def;
        }

        public float getFloat(string key, float def = 0)
        {
            return data.ContainsKey(key) ? float.Parse(data[key]) : def;
        }

        public string getStr(string key, string def = "")
        {
            return data.ContainsKey(key) ? data[key] : def;
        }

        public int getInt(string key,int def = 0)
        {
            return data.ContainsKey(key) ? int.Parse(data[key]) : def;
        }

        public double getDouble(string key, double def = 0)
        {
            return data.ContainsKey(key) ? double.Parse(data[key]) : def;
        }

        public Int64 getInt64(string key, Int64 def = 0)
        {
            return data.ContainsKey(key) ? Int64.Parse(data[key]) : def;
        }

        public JsonData getJson(string key, JsonData def = null)
        {
            try
            {
                return data.ContainsKey(key) ? JsonMapper.ToObject(data[key]) : def;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Setters store values with ToString so the matching getter can parse them back; they
        /// write into data and so need init to have run first.
        /// </summary>
        public void setInt64(string key, Int64 val)
        {
            data[key] = val.ToString();
        }

        public void setInt(string key, int val)
        {
            data[key] = val.ToString();
        }

        public void setLong(string key, long val)
        {
            data[key] = val.ToString();
        }

        public void setFloat(string key, float val)
        {
            data[key] = val.ToString();
        }

        public void setStr(string key, string val)
        {
            data[key] = val;
        }
    }

    public class LangConf : BaseConf
    {
        public string lang;
    }
}
