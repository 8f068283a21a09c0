/*
 * Writes named log entries to a file chosen by configuration, in the Unity editor only. The static
 * InitLogStream runs lazily the first time IsLogEnabled or Log is called. It loads the set of
 * enabled log names and opens the output file, and every instance shares that static state. Log
 * writes a line only when a stream is open and the name is in the enabled set.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using Ublockly;
using UnityEngine;

namespace UblocklyEditor
{
    /// <summary>
    /// Block日志输出
    /// </summary>
    public class BlockLogger : IBLockLogger
    {
        private static bool LogStreamInited = false;

        public static StreamWriter LogStream = null;

        private static HashSet<string> EnabledLog = new HashSet<string>();

        /// <summary>
        /// 根据配置初始化日志文件
        /// </summary>
        internal static void InitLogStream()
        {
            if (LogStreamInited || !Application.isEditor)
            {
                return;
            }
            // Set before the configuration is read, so the setup runs at most once even when it
            // returns early below.
            LogStreamInited = true;

            IConfigManager configManager = UBlocklyManager.GetConfigManager();
            string enabledStr = configManager.GetString("UBlocklyLog_Enabled", "[]");
            JSONArray enabledArray = JSONNode.Parse(enabledStr).AsArray;
            foreach (JSONNode item in enabledArray)
            {
                EnabledLog.Add(item.Value);
            }
            // With no names enabled no file is created, so Log returns at once and IsLogEnabled is
            // false for every name.
            if (EnabledLog.Count == 0)
            {
                return;
            }

            string filePath = configManager.GetString("UBlocklyLogOutputFilePath", "");
            filePath = filePath.Trim();
            if (!string.IsNullOrEmpty(filePath))
            {
                // CreateText truncates an existing file, so each run starts a fresh log headed by
                // the current date and time.
                LogStream = File.CreateText(filePath);
                DateTime now = DateTime.Now;
                LogStream.WriteLine(now.ToLongDateString() + " " + now.ToLongTimeString());
                LogStream.Flush();
            }
        }

        public bool IsLogEnabled(string name)
        {
            InitLogStream();
            return EnabledLog.Contains(name);
        }

        public void Log(string name, string log)
        {
            InitLogStream();
            if (LogStream == null)
            {
                return;
            }
            if (IsLogEnabled(name))
            {
                LogStream.WriteLine(log);
                LogStream.Flush();
            }
        }
    }
}
