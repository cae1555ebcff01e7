/*
 * Wraps Unity PlayerPrefs behind a lazily created singleton, storing bools as the ints 1 and 0 and
 * objects as JSON strings through JsonUtility. Every getter and setter goes straight to
 * PlayerPrefs, so the service holds no state of its own. save calls PlayerPrefs.Save to flush the
 * stored values.
 */
using System;
using UnityEngine;

namespace FrameWork
{
    public class PrefService
    {

        #region singleton
        private static PrefService _instance = null;
        public static PrefService Self
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrefService();
                }
                return _instance;
            }
        }
        #endregion

        #region api
        public void save()
        {
            PlayerPrefs.Save();
        }

        public bool hasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void removeKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public void removeAllKeys()
        {
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// A missing key reads as 0 and so as false; any nonzero stored int counts as true.
        /// </summary>
        public bool getBool(string key)
        {
            return PlayerPrefs.GetInt(key) != 0;
        }

        public bool getBool(string key, bool defaultValue)
        {
            // The default is mapped to 1 or 0 first, so a missing key returns it unchanged.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public void setBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public int getInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public int getInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void setInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public float getFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        public float getFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public void setFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public string getString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public string getString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public void setString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public T getObject<T>(string key)
        {
            string jsonStr = PlayerPrefs.GetString(key);
            return JsonUtility.FromJson<T>(jsonStr);
        }

        /// <summary>
        /// Returns defaultObj both when the key is missing and when it holds an empty string, so an
        /// empty stored value never reaches the JSON parser.
        /// </summary>
        public T GetObject<T>(string key, T defaultObj)
        {
            string jsonStr = PlayerPrefs.GetString(key, null);
            if(String.IsNullOrEmpty(jsonStr))
            {
                return defaultObj;
            }

            return JsonUtility.FromJson<T>(jsonStr);
        }

        /// <summary>
        /// obj is serialized with JsonUtility, so only what JsonUtility can serialize is stored;
        /// getObject and GetObject read it back from the same key.
        /// </summary>
        public void setObject<T>(string key, T obj)
        {
            string jsonStr = JsonUtility.ToJson(obj);
            PlayerPrefs.SetString(key, jsonStr);
        }
        #endregion
    }
}
