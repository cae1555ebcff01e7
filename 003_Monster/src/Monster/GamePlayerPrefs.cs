/*
 * Wraps PlayerPrefs so every key is scoped by a shared prefix: under prefix "7", key "gold" is
 * stored as "key_id7_gold". setKeyPre should run before any reads or writes, because changing
 * KeyPre switches to a different set of stored values. DeleteAll and Save go straight to
 * PlayerPrefs, so DeleteAll wipes every prefix.
 */
using UnityEngine;

namespace Monster {
	public class GamePlayerPrefs {
		public GamePlayerPrefs () {
		}
		//设置字段前置 KeyPre
		public static void setKeyPre(string keyPre) {
			KeyPre = keyPre;
		}

		private static string makeKey(string key) {
			return "key_id"+KeyPre+"_"+key;
		}

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

		public static string GetString (string key, string def = "") {
			return PlayerPrefs.GetString (makeKey (key), def);
		}

		public static int GetInt (string key, int def = 0)	{
			return PlayerPrefs.GetInt (makeKey (key), def);
		}

		public static float GetFloat (string key, float def = 0f) {
			return PlayerPrefs.GetFloat (makeKey (key), def);
		}

		public static void Save() {
			PlayerPrefs.Save();
		}

		public static bool HasKey (string key) {
			return PlayerPrefs.HasKey (makeKey (key));
		}

		public static void SetInt (string key, int val)	{
			PlayerPrefs.SetInt (makeKey (key), val);
		}
		public static void SetFloat (string key, float val)	{
			PlayerPrefs.SetFloat (makeKey (key), val);
		}
		public static void SetString (string key, string val) {
			PlayerPrefs.SetString (makeKey (key), val);
		}

		public static void DeleteKey (string key) {
			PlayerPrefs.DeleteKey (makeKey (key));
		}

		//修有本缓存储存大数， 生成特殊的long字符串
		public static long GetLong (string key, long def) {
			// PlayerPrefs has no long type, so longs are stored as decimal strings; a non-numeric
			// string stored under the same key makes long.Parse throw FormatException.
			string str = PlayerPrefs.GetString (makeKey (key), def.ToString ());
			return long.Parse(str);
		}

		//修有本缓存储存大数， 生成特殊的long字符串
		public static void SetLong (string key, long val) {
            PlayerPrefs.SetString(makeKey(key), val.ToString());
        }

		private static string KeyPre = string.Empty;
    }
}
