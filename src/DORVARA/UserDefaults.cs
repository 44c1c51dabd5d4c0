/*
 * Instance-style wrapper over SimpleDataManager, with one shared object created lazily by
 * DefaultInstance. It adds bool storage on top of the stored int and exposes PlayerPrefs key
 * lookup and saving.
 */
using UnityEngine;

namespace DORVARA
{
    public class UserDefaults
    {
        private static UserDefaults instance;

        public static UserDefaults DefaultInstance()
        {
            if (instance == null)
            {
                instance = new UserDefaults();
            }
            return instance;
        }

        public void SetInt(string key, int v)
        {
            SimpleDataManager.SetInt(key, v);
        }

        public int GetInt(string key)
        {
            return SimpleDataManager.GetInt(key);
        }

        /// <summary>
        /// Stored as 1 or 0 under an int key, so GetInt on the same key sees the same value.
        /// </summary>
        public void SetBool(string key, bool v)
        {
            SimpleDataManager.SetInt(key, v ? 1 : 0);
        }

        public bool GetBool(string key)
        {
            // Any nonzero int counts as true, and a missing key reads as 0, so an unset key gives
            // false; use ContainsKey to tell unset from false.
            int result = SimpleDataManager.GetInt(key);

            if (result != 0)
            {
                return true;
            }

            return false;
        }

        public void SetString(string key, string v)
        {
            SimpleDataManager.SetString(key, v);
        }

        public string GetString(string key)
        {
            return SimpleDataManager.GetString(key);
        }

        public void SetDecimal(string key, decimal v)
        {
            SimpleDataManager.SetDecimal(key, v);
        }

        public decimal GetDecimal(string key)
        {
            return SimpleDataManager.GetDecimal(key);
        }

        public void SetLong(string key, long v)
        {
            SimpleDataManager.SetLong(key, v);
        }

        public long GetLong(string key)
        {
            return SimpleDataManager.GetLong(key);
        }
		          
        public void SetFloat(string key, float v)
        {
            SimpleDataManager.SetFloat(key, v);
        }
                   
        public float GetFloat(string key)
        {
            return SimpleDataManager.GetFloat(key);
        }

        /// <summary>
        /// Flushes every PlayerPrefs change, including ones made outside this class, because
        /// PlayerPrefs.Save has no per-key scope.
        /// </summary>
        public void Synchronize()
        {
            SimpleDataManager.Save();
        }

        public bool ContainsKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }
    }
}
