/*
 * Defines a name-keyed settings store with typed getters and setters plus key deletion, and a
 * DummyConfigManager that keeps nothing. Each getter takes a default value and the dummy always
 * returns it, so code written against the interface runs unchanged with no storage behind it.
 */
using UnityEngine;

namespace Ublockly
{
    public interface IConfigManager{
        bool HasKey(string name);
        void SetInt(string name,int value);
        void SetFloat(string name,float value);
        void SetString(string name,string value);
        void SetBool(string name,bool value);
        int GetInt(string name,int defaultValue=0);
        float GetFloat(string name,float defaultValue=0);
        string GetString(string name,string defaultValue="");
        bool GetBool(string name,bool defaultValue=false);
        void DeleteAll();
        void DeleteKey(string name);
    }
    class DummyConfigManager:IConfigManager{
        public void DeleteAll ()
        {
           
        }

        public void DeleteKey (string name)
        {
        }

        public bool GetBool (string name, bool defaultValue = false)
        {
            return defaultValue;
        }

        public float GetFloat (string name, float defaultValue = 0)
        {
            return defaultValue;
        }

        public int GetInt (string name, int defaultValue = 0)
        {
            return defaultValue;
        }

        public string GetString (string name, string defaultValue = "")
        {
            return defaultValue;
        }

        public bool HasKey (string name)
        {
            // Reports no key even right after a Set call, so callers that test HasKey first always
            // take their missing-key path.
            return false;
        }

        public void SetBool (string name, bool value)
        {
            
        }

        public void SetFloat (string name, float value)
        {
            
        }

        public void SetInt (string name, int value)
        {
            
        }

        public void SetString (string name, string value)
        {
            
        }
    }
}
