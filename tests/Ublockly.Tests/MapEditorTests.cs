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
    /// 地图编辑器 (CodeZhiMA): 从主城进自由模式 (或课堂), 用户的命令 (按, 拖, 松开, 点按钮), 真的 HTTP 到进程内的 ApiServer.
    /// </summary>
    public class MapEditorTests : IDisposable
    {
        readonly ApiServer.Server server;
        readonly StringWriter serverLog = new StringWriter();
        readonly Commands commands = new Commands(TextWriter.Null);
        /// <summary>运行中抛出的异常 (引擎记下的): 每个测试最后应为空.</summary>
        readonly List<string> exceptions = new List<string>();

        public MapEditorTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new ApiServer.Server(ApiServer.Server.DataFile) { Log = TextWriter.Synchronized(serverLog) };
            server.Start(port);
            Environment.SetEnvironmentVariable("UBLOCKLY_API", "http://127.0.0.1:" + port);
            SceneTable.Register();
            PlayerPrefs.DeleteAll();
            // 进程里只进一次编辑器 (退出编辑器时应用自己清空)
            global::ObjectPool.ownObject = new List<GameObject>();
            global::ObjectPool.objCamera = null;
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception) exceptions.Add(condition + "\n" + stackTrace);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            server.Stop();
            Assert.Empty(exceptions);
        }

        void Do(params string[] lines)
        {
            foreach (var l in lines) commands.Run(l);
        }

        static string Scene() { return SceneManager.GetActiveScene().name; }
        static bool Shown(string path) { return GameObject.Find(path) != null; }
        static GameObject Placed(string name) { return global::ObjectPool.ownObject.FirstOrDefault(o => o && o.name == name); }

        /// <summary>物体在画面上的位置, 作 press/drag 的参数.</summary>
        static string At(Vector3 world)
        {
            var p = Camera.main.WorldToScreenPoint(world);
            return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
        }
        static string At(GameObject go) { return At(go.transform.position); }

        /// <summary>登录, 在主城点自由模式的物体, 进编辑器, 选一个空的存档位 (新地图).</summary>
        void EnterFreeMode()
        {
            Host.LoadScene(0);
            Do("wait 2.1", "click LoginPanel/Login", "click RegisterPanel/pwdMode", "type pwdPanel/pwdMobNum 13800000001", "type pwdPanel/pwdValue abc123", "click pwdPanel/login", "wait 5");
            Assert.Equal("MajorCity", Scene());
            Do("press 960 540", "release", "wait 3");
            Assert.Equal("CodeZhiMA", Scene());
            Do("click CreatModelPanel/slot0", "wait 0.2");
        }

        /// <summary>选中图书馆的一格, 在地上那一点按下松开, 再取消选中这一格.</summary>
        void Place(string tile, string at)
        {
            Do("click " + tile, "wait 0.1", "press " + at, "release", "wait 0.1", "click " + tile, "wait 0.1");
        }

        [Fact]
        public void CatalogueTabsShowTheirTiles()
        {
            EnterFreeMode();
            // 每类一格 (Message3), 开始时角色页打开
            Assert.True(Shown("Canvas/UI/Library/CharactorPanel/XiaoMing"));
            Assert.Equal("小明", Commands.Find("CharactorPanel/XiaoMing/name").GetComponent<Text>().text);
            Assert.False(Shown("Canvas/UI/Library/BuildingPanel"));
            Do("click Building_But", "wait 0.1");
            Assert.True(Shown("Canvas/UI/Library/BuildingPanel/House"));
            Assert.False(Shown("Canvas/UI/Library/CharactorPanel"));
            Do("click Trigger_But", "wait 0.1");
            Assert.True(Shown("Canvas/UI/Library/TriggerPanel/TriggerWare"));
            Assert.True(Shown("Canvas/UI/Library/TriggerPanel/3D Camera"));
            Do("click Audio_But", "wait 0.1");
            Assert.True(Shown("Canvas/UI/Library/AudioPanel/鸟叫"));

            // 点一格: 高亮, 要放的是它
            Do("click Building_But", "wait 0.1", "click BuildingPanel/House", "wait 0.1");
            Assert.True(Shown("Canvas/UI/Library/BuildingPanel/House/image"));
            Assert.Equal("Building/House", ItemPanel.objPath);
            Assert.True(OperatingButton.Instance.isItemEnter);
        }

        [Fact]
        public void PlacingTakesAFreeSpotAndRefusesATakenOne()
        {
            EnterFreeMode();
            Place("CharactorPanel/XiaoMing", At(new Vector3(0, 18, 0)));
            var first = Placed("Charactor/小明/XiaoMing");
            Assert.NotNull(first);
            Assert.Equal(new Vector3(0, 18, 0), first.transform.position);
            Assert.NotNull(first.GetComponent<ObjectMapController>());
            Assert.Equal("小明", first.GetComponent<NameInit>().BG._name.text);

            // 同一处再放一个: 红框, 松开时丢掉
            Do("click Building_But", "wait 0.1");
            Place("BuildingPanel/House", At(new Vector3(0.6f, 18, 0.3f)));
            Assert.Null(Placed("Building/房子/House"));
            Assert.Single(global::ObjectPool.ownObject);

            // 空地上可以
            Place("BuildingPanel/House", At(new Vector3(10, 18, 5)));
            var house = Placed("Building/房子/House");
            Assert.NotNull(house);
            Assert.Equal(new Vector3(10, 18, 5), house.transform.position);
        }

        /// <summary>按住一个物体一秒多: 进入编辑.</summary>
        void LongPress(GameObject go) { Do("press " + At(go), "wait 1.2", "release", "wait 0.1"); }

        [Fact]
        public void AnObjectIsSelectedMovedTurnedScaledRenamedAndDeleted()
        {
            EnterFreeMode();
            Place("CharactorPanel/XiaoMing", At(new Vector3(0, 18, 0)));
            var man = Placed("Charactor/小明/XiaoMing");
            var map = global::MapController.Instance;

            // 点一下: 选中 (底部那行的选中框, 积木编辑它, 相机移过去)
            Do("press " + At(man), "release", "wait 0.6");
            Assert.Same(man, Camera.main.transform.parent.parent.GetComponent<EditObjects>().nowObj);
            Assert.True(man.GetComponent<NameInit>().BG.active.gameObject.activeSelf);
            Assert.Same(man.GetComponent<CodeWorld.Blockly>(), CodeWorld.Blockly.current);
            Assert.Equal("640 713", At(man));

            // 长按进入编辑, 拖到别处, 右转, 放大, 确定
            LongPress(man);
            Assert.True(Shown("Canvas/Edit/editMode"));
            Do("press " + At(man), "drag " + At(man) + " " + At(new Vector3(8, 18, -3)) + " 0.5", "release");
            Assert.Equal(new Vector3(8, 18, -3), man.transform.position);
            Do("click editMode/xuanzhuan/S", "click editMode/suofang/D", "click quedingquxiao/queding", "wait 0.1");
            Assert.False(Shown("Canvas/Edit/editMode"));
            Assert.Equal(90f, man.transform.eulerAngles.y, 3);
            Assert.Equal(new Vector3(2, 2, 2), man.transform.localScale);
            Assert.Equal(9, man.layer);
            // 地图上它在新的地方 (放大后 4 x 4 格), 旧地方空了
            Assert.False(map.AddCheck(null, new Vector3(158, 18, 147), 2, 2, ObjType.Person, ObjGeneralCategory.Charactor, out _, out _, out _));
            Assert.True(map.AddCheck(null, new Vector3(150, 18, 150), 2, 2, ObjType.Person, ObjGeneralCategory.Charactor, out _, out _, out _));

            // 拖走后取消: 回到原处
            LongPress(man);
            Do("press " + At(man), "drag " + At(man) + " " + At(new Vector3(-10, 18, 0)) + " 0.5", "release");
            Assert.Equal(new Vector3(-10, 18, 0), man.transform.position);
            Do("click quedingquxiao/quxiao", "wait 0.2");
            Assert.Equal(new Vector3(8, 18, -3), man.transform.position);
            Assert.False(Shown("Canvas/Edit/editMode"));

            // 改名 (空名字不行)
            LongPress(man);
            Do("click editMode/gaiming");
            Assert.Equal("小明", Commands.Find("changeNameBG/inputField").GetComponent<InputField>().text);
            Do("type changeNameBG/inputField 小小明", "click changeNameBG/True", "click quedingquxiao/queding", "wait 0.1");
            Assert.Equal("小小明", man.GetComponent<NameInit>().BG._name.text);
            Assert.Equal("小小明", man.GetComponent<NameInit>().buttomBGName);

            // 隐藏
            LongPress(man);
            Do("click editMode/yincang", "wait 0.1");
            Assert.False(man.transform.Find("Body").GetComponent<MeshRenderer>().enabled);

            // 删除: 物体, 它在地图上的格子, 底部那一行都没了
            LongPress(man);
            Do("click editMode/quxiao", "wait 0.1");
            Assert.True(man == null);
            Assert.Empty(global::ObjectPool.ownObject);
            Assert.True(map.AddCheck(null, new Vector3(158, 18, 147), 2, 2, ObjType.Person, ObjGeneralCategory.Charactor, out _, out _, out _));
        }
    }
}
