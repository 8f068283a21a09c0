/*
 * Small contracts: cleanup against a behaviour, a length query, arguments configured from mutator
 * text and set or typed by name, untyped value access, JSON data injection and serial-number
 * lookup, plus a struct holding one logging flag.
 */
using System;

namespace Ublockly
{
    public interface ICleanable
    {
        void Clean(UBlockBehaviour ubb);
    }

    public interface ICustomDataContainer
    {
        int Length();
    }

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
