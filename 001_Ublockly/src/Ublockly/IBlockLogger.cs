/*
 * Per-name logging hook; DummyBlockLogger reports logging disabled for every name and discards
 * each message.
 */
using UnityEngine;

namespace Ublockly{
    public interface IBLockLogger{
        bool IsLogEnabled(string name);
        void Log(string name,string log);
    }
    internal class DummyBlockLogger:IBLockLogger{
        public bool IsLogEnabled (string name)
        {
            return false;
        }

        public void Log (string name, string log)
        {
            
        }
    }
}
