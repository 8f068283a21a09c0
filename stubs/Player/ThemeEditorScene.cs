// The program's start: the ThemeEditor scene of the host's table (the older theme editor driven by UiManager: terrain, camera, the VR camera rig GvrMain, the themes "小言的家" and "大城市" with their goods, the level editor's GUI interface) and the goods it places, fields wired as the code reads them.
using LE_LevelEditor.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.LoginScene;

namespace Player
{
    /// <summary>
    /// 旧的主题编辑器. 地形在世界 (-150..150, -150..150), 平地高 0, (40, 40) 处有座 5 高的小山; 物体放在点到的地面下 1.5 (它们的轴心),
    /// 碰撞盒以轴心为中心. 主相机从 (0, 30, -55) 往下看 30 度. 界面 (Canvas) 在 "UI Camera" 下, 进 VR 时跟它一起收起;
    /// VR 相机架 GvrMain: 头 (Head, 跟着手机的陀螺仪转) 和 VR 里的退出按钮. 按钮的 onClick 连着 Inspector 里连的方法.
    /// </summary>
    public static class ThemeEditorScene
    {
        /// <summary>小言的家的物品 (UiManager.GoodsObj, 默认选第 7 个) 和大城市的 (CityObj): 名字, 标签, 碰撞盒, 按钮上的字.</summary>
        static readonly (string name, string tag, Vector3 size, string label)[] homeGoods =
        {
            ("Tree", "Untagged", new Vector3(2, 8, 2), "树"),
            ("Flower", "Untagged", new Vector3(1, 4, 1), "花"),
            ("Point", "Point", new Vector3(1.5f, 5, 1.5f), "传送点"),
            ("VoiceNote", "Audio", new Vector3(1.5f, 6, 1.5f), "语音"),
            ("InitialPoint", "Point", new Vector3(1.5f, 5, 1.5f), "起点"),
            ("Cat", "Animal", new Vector3(1, 4, 1.5f), "猫"),
            ("Dog", "Animal", new Vector3(1.5f, 5, 2), "狗"),
        };
        static readonly (string name, string tag, Vector3 size, string label)[] cityGoods =
        {
            ("Building", "City", new Vector3(8, 20, 8), "楼房"),
            ("Road", "City_Floor", new Vector3(4, 0.2f, 4), "路面"),
        };

        public static void RegisterAssets()
        {
            foreach (var g in homeGoods)
            {
                var item = g;
                Host.AddAsset("ThemeEditor/" + g.name, () => item.tag == "Audio" ? VoiceNote(item.size) : Goods(item.name, item.tag, item.size));
            }
            foreach (var g in cityGoods)
            {
                var item = g;
                Host.AddAsset("ThemeEditor/" + g.name, () => Goods(item.name, item.tag, item.size));
            }
        }

        public static void Build()
        {
            // ---- 世界: 地形, 起点, 背景音乐, 主相机 ----
            var terrain = Terrain();
            var other = new GameObject("Other");
            var initial = Goods("InitialPoint", "Point", homeGoods[4].size);
            initial.transform.SetParent(other.transform, false);
            initial.transform.position = new Vector3(0, -1.5f, -30);
            new GameObject("BGM").AddComponent<AudioSource>();
            var camMain = new GameObject("Main Camera");
            camMain.tag = "MainCamera";
            camMain.transform.position = new Vector3(0, 30, -55);
            camMain.transform.eulerAngles = new Vector3(30, 0, 0);
            camMain.AddComponent<Camera>();
            var platform = camMain.AddComponent<PlatformChoice>();
            SceneTable.LeaveEmpty(platform, "TargetGood");
            var shelter = new GameObject("Shelter");
            var aim = new GameObject("Aim", typeof(RectTransform));
            var gauge = aim.AddComponent<Image>();
            gauge.fillAmount = 0;
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var le = new GameObject("LE_GUIInterface").AddComponent<LE_GUIInterface>();

            // ---- 界面 ----
            var uiCamera = new GameObject("UI Camera");
            uiCamera.AddComponent<Camera>();
            var canvas = Child(uiCamera.transform, "Canvas");
            var ui = canvas.AddComponent<UiManager>();
            ui.le_GUIinterface = le;
            ui.aim = aim;
            ui.camMain = camMain;
            ui.Shelter = shelter;

            // 右边: 创建物体 (两个主题), 重置, 削弱
            var right = Child(canvas.transform, "Right");
            var create = Child(right.transform, "CreatePanel");
            var reset = Panel(right.transform, "ResetPanel");
            Button(reset.transform, "reset", ui.Reset);
            ui.rightPanel = new[] { create, reset, Panel(right.transform, "WeakenPanel") };
            Labelled(create.transform, "小言的家", "小言的家", () => ui.ThemeSelect(0));   // Inspector 连线 (参数 0, 1)
            Labelled(create.transform, "大城市", "大城市", () => ui.ThemeSelect(1));
            var home = Panel(create.transform, "HomeGoods");
            var city = Panel(create.transform, "CityGoods");
            home.AddComponent<ScrollRect>();
            city.AddComponent<ScrollRect>();
            ui.Theme = new[] { home, city };
            ui.GoodsObj = new GameObject[homeGoods.Length];
            ui.Goods = new GameObject[homeGoods.Length];
            for (int i = 0; i < homeGoods.Length; i++)
            {
                int index = i;
                ui.GoodsObj[i] = Resources.Load<GameObject>("ThemeEditor/" + homeGoods[i].name);
                ui.Goods[i] = Panel(Labelled(home.transform, homeGoods[i].name, homeGoods[i].label, () => ui.GoodsPanel(index)).transform, "on");
            }
            ui.CityObj = new GameObject[cityGoods.Length];
            ui.CityGoods = new GameObject[cityGoods.Length];
            for (int i = 0; i < cityGoods.Length; i++)
            {
                int index = i;
                ui.CityObj[i] = Resources.Load<GameObject>("ThemeEditor/" + cityGoods[i].name);
                ui.CityGoods[i] = Panel(Labelled(city.transform, cityGoods[i].name, cityGoods[i].label, () => ui.CityPanel(index)).transform, "on");
            }

            // 左边: 物品 (重开物品面板), 变换 (移动, 旋转, 缩放: 编辑器的物体编辑手柄), 重置
            var left = Child(canvas.transform, "Left");
            var goodsTab = Button(left.transform, "goods", () => { ui.RightPanel(0); ui.OperationPanel(0); ui.GoodInit(); });
            var transformTab = Button(left.transform, "transform", () => ui.OperationPanel(1));
            var resetTab = Button(left.transform, "reset", () => { ui.OperationPanel(2); ui.RightPanel(1); });
            ui.Operation = new[] { Child(goodsTab.transform, "on"), Panel(transformTab.transform, "on"), Panel(resetTab.transform, "on") };
            var tools = Child(left.transform, "Tools");
            var toolNames = new[] { "move", "rotate", "scale" };
            ui.Transform = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                int index = i;
                ui.Transform[i] = Panel(Button(tools.transform, toolNames[i], () => { ui.GoodTransform(index); le.OnObjectEditModeBtn(index); }).transform, "on");
            }

            Button(canvas.transform, "delete", ui.ObjectDelete);
            Button(canvas.transform, "VR", ui.IntoVR);
            Button(canvas.transform, "exit", ui.ExitVR);
            Button(canvas.transform, "back", ui.Back);

            // ---- VR 相机架: 站在起点上, 头跟着陀螺仪转, 盯着传送点或语音两秒 ----
            var gvrMain = new GameObject("GvrMain");
            gvrMain.transform.position = new Vector3(0, 3, -30);
            var head = new GameObject("Head");
            head.transform.SetParent(gvrMain.transform, false);
            head.tag = "MainCamera";
            var headCamera = head.AddComponent<Camera>();
            head.AddComponent<VRCameraRotate>();
            var vrUI = Child(gvrMain.transform, "VRUI");
            Button(vrUI.transform, "exit", ui.ExitVR);
            var vr = gvrMain.AddComponent<VRPattern>();
            vr.tra = head.transform;
            vr.cam = headCamera;
            vr.image = gauge;

            // ---- 屏幕上的摇杆 JoyStick (在 Aim 下, 跟它一起只在 VR 里显示, 屏幕坐标): 底座宽 100 是摇杆能拖开的距离;
            // 摇杆离开中间 40 x 40 的 I2 (2D 触发器) 时 GvrMain 往那边走, 回到里面时停 ----
            var stick = Child(aim.transform, "JoyStick");
            stick.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 200);
            var i2 = Child(stick.transform, "I2").AddComponent<BoxCollider2D>();
            i2.isTrigger = true;
            i2.size = new Vector2(40, 40);
            var knob = Child(stick.transform, "knob");
            knob.AddComponent<BoxCollider2D>();
            knob.AddComponent<Rigidbody2D>().gravityScale = 0;
            knob.AddComponent<JoyStick>();
        }

        // ---- 场景的组成 ----

        /// <summary>300 x 300 的平地 (高 0), (40, 40) 处一座半径 20、高 5 的小山; 量地形高度的 MeasuredTopographicAltitude 挂在它上面.</summary>
        static Terrain Terrain()
        {
            var go = new GameObject("Terrain");
            go.tag = "Terrain";
            go.transform.position = new Vector3(-150, 0, -150);
            var data = new TerrainData { heightmapResolution = 301, size = new Vector3(300, 20, 300) };
            var heights = new float[301, 301];
            for (int y = 0; y < 301; y++)
                for (int x = 0; x < 301; x++)
                {
                    float d = Mathf.Sqrt((x - 190) * (x - 190) + (y - 190) * (y - 190));
                    if (d < 20) heights[y, x] = 0.25f * (0.5f + 0.5f * Mathf.Cos(Mathf.PI * d / 20));
                }
            data.SetHeights(0, 0, heights);
            var terrain = go.AddComponent<Terrain>();
            terrain.terrainData = data;
            go.AddComponent<TerrainCollider>().terrainData = data;
            go.AddComponent<MeasuredTopographicAltitude>().terrain = terrain;
            return terrain;
        }

        static GameObject Labelled(Transform parent, string name, string label, UnityEngine.Events.UnityAction onClick)
        {
            var b = Button(parent, name, onClick ?? (() => { }));
            Label(b.transform, label);
            return b.gameObject;
        }

        // ---- 物品 (预制体) ----

        /// <summary>物品: 标签, 碰撞盒, 编辑器物体, 模型; 落到地上的 PositionRefresh 子物体 (松手时把它放回地面).</summary>
        static GameObject Goods(string name, string tag, Vector3 size)
        {
            var go = new GameObject(name);
            go.tag = tag;
            go.AddComponent<BoxCollider>().size = size;
            go.AddComponent<LE_LevelEditor.Core.LE_Object>();
            var body = new GameObject("Body");
            body.transform.SetParent(go.transform, false);
            body.AddComponent<MeshFilter>();
            body.AddComponent<MeshRenderer>();
            if (tag != "City" && tag != "City_Floor")
            {
                var refresh = new GameObject("PositionRefresh");
                refresh.transform.SetParent(go.transform, false);
                refresh.AddComponent<PositionRefresh>();
            }
            return go;
        }

        /// <summary>
        /// 语音物体: 声源, 录音的 MicPhoneScripts, 朝着相机的图标 (ice), 一个世界空间的界面 UI: Panel0 (录吗? confirm, cancel),
        /// Panel1 (按住录音: press, cancel, 倒计时 countDown), Panel2 (录好了: finish, reRecord, play).
        /// </summary>
        static GameObject VoiceNote(Vector3 size)
        {
            var go = new GameObject("VoiceNote");
            go.tag = "Audio";
            go.AddComponent<BoxCollider>().size = size;
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            var mic = go.AddComponent<MicPhoneScripts>();
            var ice = new GameObject("ice");
            ice.transform.SetParent(go.transform, false);
            ice.transform.localPosition = new Vector3(0, 5, 0);
            ice.AddComponent<SpriteRenderer>();
            mic.ice = ice.transform;
            mic.UI = Child(go.transform, "UI");
            mic.Panel = new[] { Child(mic.UI.transform, "Panel0"), Panel(mic.UI.transform, "Panel1"), Panel(mic.UI.transform, "Panel2") };
            Label(mic.Panel[0].transform, "录一段语音?");
            Label(mic.Panel[1].transform, "按住录音");
            Label(mic.Panel[2].transform, "录好了");
            mic.button = new[]
            {
                Labelled(mic.Panel[0].transform, "confirm", "确定", null).GetComponent<Button>(),
                Labelled(mic.Panel[0].transform, "cancel", "取消", null).GetComponent<Button>(),
                Labelled(mic.Panel[1].transform, "press", "按住说话", null).GetComponent<Button>(),
                Labelled(mic.Panel[2].transform, "finish", "完成", null).GetComponent<Button>(),
                Labelled(mic.Panel[1].transform, "cancel", "取消", null).GetComponent<Button>(),
                Labelled(mic.Panel[2].transform, "reRecord", "重录", null).GetComponent<Button>(),
                Labelled(mic.Panel[2].transform, "play", "播放", null).GetComponent<Button>(),
            };
            mic.countDown = Child(mic.Panel[1].transform, "countDown").AddComponent<Slider>();
            return go;
        }
    }
}
