/*
 * Implements IConfigManager by passing each call straight to Unity's PlayerPrefs, so Ublockly
 * editor settings persist between sessions under the given key names. PlayerPrefs has no bool
 * type, so booleans are stored as the ints 1 and 0.
 */
using Ublockly;
using UnityEngine;

namespace UblocklyDatabase.Editor
{
    /// <summary>
    /// 编辑器下的Ublockly配置 (UBlocklyManager按类型名创建), 存在PlayerPrefs里
    /// </summary>
    public class UblocklyConfigManager : IConfigManager
    {
        public bool HasKey(string name)
        {
            return PlayerPrefs.HasKey(name);
        }

        public void SetInt(string name, int value)
        {
            PlayerPrefs.SetInt(name, value);
        }

        public void SetFloat(string name, float value)
        {
            PlayerPrefs.SetFloat(name, value);
        }

        public void SetString(string name, string value)
        {
            PlayerPrefs.SetString(name, value);
        }

        public void SetBool(string name, bool value)
        {
            // SetBool and the int methods share one key space, so GetInt on a key written by
            // SetBool(true) returns 1.
            PlayerPrefs.SetInt(name, value ? 1 : 0);
        }

        public int GetInt(string name, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(name, defaultValue);
        }

        public float GetFloat(string name, float defaultValue = 0)
        {
            return PlayerPrefs.GetFloat(name, defaultValue);
        }

        public string GetString(string name, string defaultValue = "")
        {
            return PlayerPrefs.GetString(name, defaultValue);
        }

        public bool GetBool(string name, bool defaultValue = false)
        {
            // Any nonzero int reads as true, and the default is turned into 1 or 0 so that a
            // missing key returns the caller's default.
            return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) != 0;
        }

        public void DeleteAll()
        {
            // Clears every PlayerPrefs key of the project, not only the keys written through this
            // class.
            PlayerPrefs.DeleteAll();
        }

        public void DeleteKey(string name)
        {
            PlayerPrefs.DeleteKey(name);
        }
    }
}
