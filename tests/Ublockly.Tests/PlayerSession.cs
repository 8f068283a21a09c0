/*
 * Runs the Player the way a user would, through its text commands and scene table, optionally
 * backed by an in-process ApiServer reached over real HTTP. The constructor optionally starts the
 * server on a free loopback port and points UBLOCKLY_API at it. It then registers the scenes and
 * hooks Unity's log. Subclasses issue commands through Do and the LogIn and EnterFreeMode helpers,
 * and query the screen with Scene, Text, Shown, At and Placed. Log messages whose type is in
 * failOn are collected, and Dispose unhooks the log, stops the server and fails the test if
 * anything was collected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>
    /// 像用户那样用 Player: 它的场景表, 它的命令; 需要时一个进程内的 ApiServer (真的 HTTP, UBLOCKLY_API 指向它).
    /// 运行中记下的异常 (failOn 里的日志类型) 让测试失败.
    /// </summary>
    public abstract class PlayerSession : IDisposable
    {
        /// <summary>
        /// Stays null when constructed with withServer false; Dispose stops it through a
        /// null-conditional call for that reason.
        /// </summary>
        protected readonly ApiServer.Server server;
        /// <summary>
        /// Filled through a TextWriter.Synchronized wrapper, so server writes from any thread are
        /// serialized.
        /// </summary>
        protected readonly StringWriter serverLog = new StringWriter();
        protected readonly Commands commands = new Commands(TextWriter.Null);
        protected readonly List<string> exceptions = new List<string>();
        /// <summary>
        /// Empty by default, so nothing fails a test until a subclass sets it, as ThemeEditorTests
        /// does with Exception.
        /// </summary>
        protected LogType[] failOn = new LogType[0];

        protected PlayerSession(bool withServer = true)
        {
            if (withServer)
            {
                // Binding port 0 lets the OS pick a free port; the probe is stopped so the server
                // can bind that same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                server = new ApiServer.Server(ApiServer.Server.DataFile) { Log = TextWriter.Synchronized(serverLog) };
                server.Start(port);
                Environment.SetEnvironmentVariable("UBLOCKLY_API", "http://127.0.0.1:" + port);
            }
            SceneTable.Register();
            // Saved preferences are wiped only in server sessions, so an earlier test's saved
            // state does not leak into the next login.
            if (withServer) PlayerPrefs.DeleteAll();
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            // Condition and stack trace are kept together so the failure message shows where the
            // log came from.
            if (failOn.Contains(type)) exceptions.Add(condition + "\n" + stackTrace);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            server?.Stop();
            // Only the first three entries go into the message, which keeps it short when one
            // fault repeats every frame.
            Assert.True(exceptions.Count == 0, string.Join("\n", exceptions.Take(3)));
        }

        protected void Do(params string[] lines)
        {
            foreach (var l in lines) commands.Run(l);
        }

        /// <summary>从 Logo 开始, 用密码登录, 等 Loading 进入主城.</summary>
        protected void LogIn(string phone = "13800000001", string pwd = "abc123")
        {
            Host.LoadScene(0);
            Do("wait 2.1", "click LoginPanel/Login", "click RegisterPanel/pwdMode", "type pwdPanel/pwdMobNum " + phone, "type pwdPanel/pwdValue " + pwd, "click pwdPanel/login", "wait 1");
            Assert.Equal("Loading", Scene());
            Do("wait 4");
            Assert.Equal("MajorCity", Scene());
        }

        /// <summary>登录, 在主城点自由模式的物体, 进编辑器, 选一个空的存档位 (新地图).</summary>
        protected void EnterFreeMode()
        {
            LogIn();
            Do("press 960 540", "release", "wait 3");
            Assert.Equal("CodeZhiMA", Scene());
            Do("click CreatModelPanel/slot0", "wait 0.2");
        }

        protected static string Scene() { return SceneManager.GetActiveScene().name; }
        protected static string Text(string path) { return Commands.Find(path).GetComponent<Text>().text; }
        /// <summary>路径 (可以从中间的名字开始) 上有激活的物体.</summary>
        protected static bool Shown(string path)
        {
            // Find throws ArgumentException when no active object matches, which is mapped to
            // false; other exceptions still propagate.
            try { Commands.Find(path); return true; }
            catch (ArgumentException) { return false; }
        }
        /// <summary>物体在画面上的位置, 作 press/drag 的参数.</summary>
        protected static string At(Vector3 world)
        {
            var p = Camera.main.WorldToScreenPoint(world);
            // Depth is dropped and x and y are rounded to whole pixels, giving the "x y" form that
            // press and drag take.
            return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
        }
        protected static string At(GameObject go) { return At(go.transform.position); }
        /// <summary>地图上放好的物体.</summary>
        protected static GameObject Placed(string name) { return global::ObjectPool.ownObject.FirstOrDefault(o => o && o.name == name); }
    }
}
