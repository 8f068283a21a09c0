using System;

namespace Ublockly
{
    /// <summary>
    /// Named log channels that can be switched on and off.
    /// </summary>
    public interface IBLockLogger
    {
        bool IsLogEnabled(string name);
        void Log(string name, string log);
    }

    /// <summary>
    /// Lets an object release state held for a given behaviour.
    /// </summary>
    public interface ICleanable
    {
        void Clean(UBlockBehaviour ubb);
    }

    /// <summary>
    /// Typed key-value settings; each getter returns its default when the key is absent.
    /// </summary>
    public interface IConfigManager
    {
        void SetString(string name, string value);
        string GetString(string name, string defaultValue = "");
        void SetInt(string name, int value);
        int GetInt(string name, int defaultValue = 0);
        void SetBool(string name, bool value);
        bool GetBool(string name, bool defaultValue = false);
        void SetFloat(string name, float value);
        float GetFloat(string name, float defaultValue = 0f);
        void DeleteAll();
        void DeleteKey(string name);
        bool HasKey(string name);
    }

    public interface ICustomDataContainer
    {
        int Length();
    }

    /// <summary>
    /// Blocks whose arguments are set up at runtime from mutator text.
    /// </summary>
    public interface IDynamicArguments
    {
        void ConfigMutator(string reader);
        void SetArgumentValue(string name, object value);
        Type GetArgumentType(string name);
    }

    internal interface IUnityValue
    {
        object GetValue();
        void SetValue(object v);
    }

    /// <summary>
    /// Receives its setup from a JSON object.
    /// </summary>
    public interface IWithData
    {
        void SetData(SimpleJSON.JSONObject json);
    }

    public interface IWithSN
    {
        string GetSN();
    }

    [Serializable]
    public struct UBlockBehaviourConfig
    {
        public bool LogMessageReceiving;
    }
}
