/*
 * Copies each Unity log message into log.txt under the persistent data path, overwriting any
 * earlier file and writing type, text and stack trace as three lines.
 */
using System.IO;
using UnityEngine;

namespace Ublockly.Tool.DebugWindow
{
    class LogToFile : MonoBehaviour
    {
        StreamWriter output;
        public void Start()
        {
            string logFilePath = Application.persistentDataPath + "/log.txt";
            output = File.CreateText(logFilePath);
            Debug.Log("Log file:" + logFilePath);
            Application.logMessageReceived += HandleLog;
        }

        void HandleLog(string condition, string stackTrace, LogType type)
        {
            output.WriteLine(type);
            output.WriteLine(condition);
            output.WriteLine(stackTrace);
        }

        public void OnDestroy()
        {
            // Unsubscribing first means no message reaches the writer after it is closed.
            Application.logMessageReceived -= HandleLog;
            output.Close();
        }
    }
}
