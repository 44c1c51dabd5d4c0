/*
 * Static pass-through to Unity's PlayerPrefs. Int, float and string values go straight through,
 * while long and decimal, which PlayerPrefs cannot hold, are written as text and parsed back on
 * read. Nothing reaches disk until Save is called.
 */
using System;
using UnityEngine;

namespace DORVARA
{
    public class SimpleDataManager
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

		public static int GetInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}

		public static float GetFloat(string key)
		{
			return PlayerPrefs.GetFloat(key);
		}

		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		public static void SetLong (string key, long value)
		{
			PlayerPrefs.SetString (key, value + "");
		}
		                
		/// <summary>
		/// A missing key reads as "0" and so returns 0, while stored text that is not a whole
		/// number makes Convert.ToInt64 throw.
		/// </summary>
		public static long GetLong (string key)
		{
			return Convert.ToInt64 (PlayerPrefs.GetString (key, "0"));
		}
		                    
		public static void SetDecimal (string key, decimal value)
		{
			// Both the string concatenation here and Convert.ToDecimal on read follow the current
			// culture, so a value such as 1.5 round-trips only while that culture stays the same.
			PlayerPrefs.SetString (key, value + "");
		}

		public static decimal GetDecimal (string key)
		{
			return Convert.ToDecimal (PlayerPrefs.GetString (key, "0"));
		}
        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
