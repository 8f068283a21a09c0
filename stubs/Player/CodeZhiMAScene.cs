// The program's start: the CodeZhiMA scene of the host's table (the map editor: terrain, camera rig, library, placing and editing, bottom bar, triggers, saving and loading; the coding world: the block editor page, play and stop, the speech bubble, first person and VR) and the prefabs it loads from Resources, fields wired as the code reads them.
using System.Collections.Generic;
using LapinerTools.uMyGUI;
using LE_LevelEditor.Core;
using LE_LevelEditor.Example;
using LE_LevelEditor.UI;
using DORRITOR;
using DORRITOR.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using static Player.LoginScene;

namespace Player
{
    /// <summary>
    /// 地图编辑器 (编程世界的场景编辑部分). 地形在世界 (-150..150, -150..150), 平地高 18 (高度图 0.18 x 100);
    /// 地形在第 8 层 (Terrain), 放的物体在第 9 层 (Goods). 相机架: CameraRoot (平移, y 18) > CameraPitch (EditObjects) >
    /// CameraZoom (往下看 50 度) > Main Camera (本地为零, 预览相机物体后回到这里). 罗盘相机在地形下面看着地球 (Rotate) 和转盘 (Wan),
    /// 它们在画面右下角. 界面都在 Canvas 下; 按钮的 onClick 连着 Inspector 里连的方法.
    /// 编程世界: 积木编辑器网页 (Canvas/web, 区域 page), ShowCode, 说话气泡 (Canvas/BubblePanel), VR 相机 (VRCamera) 和 VRSetting.
    /// </summary>
    public static class CodeZhiMAScene
    {
        /// <summary>图书馆里的模型 (Resources 里 "类别/模型"): 碰撞盒大小, 标签.</summary>
        static readonly Dictionary<string, Vector3> models = new Dictionary<string, Vector3>
        {
            { "Charactor/XiaoMing", new Vector3(1, 2, 1) },
            { "Building/House", new Vector3(4, 4, 4) },
            { "Plant/Tree", new Vector3(2, 4, 2) },
            { "Vehicle/Car", new Vector3(2, 1.5f, 3) },
            { "Trigger/TriggerWare", new Vector3(1, 1, 1) },
            { "Trigger/3D Camera", new Vector3(1, 1, 1) },
        };

        /// <summary>场景从 Resources 加载的预制体.</summary>
        public static void RegisterAssets()
        {
            Host.AddAsset("ItemsPanel", ItemsPanel);
            Host.AddAsset("AudioPanel", AudioPanel);
            Host.AddAsset("BottomAudio", BottomAudio);
            Host.AddAsset("ButtomBG", () => ObjectRow("ButtomBG", false));
            Host.AddAsset("ButtomCameraBG", () => ObjectRow("ButtomCameraBG", true));
            Host.AddAsset("Trigger/AttributeBG", AttributeRow);
            foreach (var mode in new[] { LE_EObjectEditMode.MOVE, LE_EObjectEditMode.ROTATE, LE_EObjectEditMode.SCALE })
                Host.AddAsset("ObjectEditHandle" + mode, () => EditHandle(mode));
            foreach (var m in models)
            {
                var path = m.Key;
                Host.AddAsset(path, () => Model(path, m.Value));
            }
        }

        public static void Build()
        {
            // ---- 世界: 地形, 地图, 相机架, 罗盘 ----
            var terrain = Terrain();
            var map = new GameObject("MapController").AddComponent<MapController>();

            var root = new GameObject("CameraRoot");
            root.transform.position = new Vector3(0, 18, 0);
            var moveTheCamera = root.AddComponent<MoveTheCamera>();
            var pitch = Node(root.transform, "CameraPitch", new Vector3(0, 30, 0));
            var editObjects = pitch.AddComponent<EditObjects>();
            var zoom = Node(pitch.transform, "CameraZoom", new Vector3(0, 0, -25));
            zoom.transform.localEulerAngles = new Vector3(50, 0, 0);
            var mainCamera = Node(zoom.transform, "Main Camera", Vector3.zero);
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            var controllerCamera = mainCamera.AddComponent<ControllerCamera>();
            var controllerCamera1 = mainCamera.AddComponent<CrontrollerCamera1>();
            mainCamera.AddComponent<CameraView>();

            var compassCamera = new GameObject("CompassCamera");
            compassCamera.transform.position = new Vector3(0, -500, -20);
            compassCamera.AddComponent<Camera>();
            var compassHolder = Node(compassCamera.transform, "CompassHolder", Vector3.zero);
            var zhinanzhen = Node(compassHolder.transform, "zhinanzhen", Vector3.zero);
            var globe = new GameObject("Rotate");
            globe.transform.position = new Vector3(17, -509, 0);
            globe.AddComponent<SphereCollider>().radius = 2;
            var dial = new GameObject("Wan");
            dial.transform.position = new Vector3(12, -509, 0);
            dial.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);

            Set(controllerCamera, "zhinanzhen", zhinanzhen);
            Set(controllerCamera, "cam", compassCamera.GetComponent<Camera>());
            Set(controllerCamera, "DiQiu", globe);
            Set(controllerCamera, "Bowl", dial);
            Set(controllerCamera, "all", root);
            SceneTable.LeaveEmpty(controllerCamera, "itemobj", "nowObj");
            Set(controllerCamera1, "cameraZoom", zoom.transform);
            Set(controllerCamera1, "cameraMove", root.transform);
            Set(controllerCamera1, "cameraPicthing", pitch.transform);
            Set(controllerCamera1, "earth", globe.transform);
            Set(controllerCamera1, "bowl", dial.transform);
            Set(controllerCamera1, "zhinanzhen", zhinanzhen.transform);

            // 小网格 (放置和拖动时地面上的格子), 智能网格, 放置时的尺寸框 (四个面, 各带一个着色的网格)
            var propGrid = new GameObject("PropGrid");
            propGrid.tag = "PropGrid";
            var smallGrid = propGrid.AddComponent<TerrainGrid>();
            smallGrid.terrain = terrain;
            var bigGrid = new GameObject("TerrainGrid_Big");
            bigGrid.SetActive(false);
            var wangGeGrid = new GameObject("WangGeGrid");
            wangGeGrid.SetActive(false);
            var goodSize = new GameObject("GoodSize");
            for (int i = 1; i <= 4; i++)
            {
                var side = Node(goodSize.transform, "Side" + i, Vector3.zero);
                Node(side.transform, "Mesh" + i, Vector3.zero).AddComponent<MeshRenderer>();
            }
            goodSize.SetActive(false);

            // 积木目标 (没有选中物体时积木编辑它), 积木界面管理, 编辑器, 示例, 投影, 各个管理器
            var stage = new GameObject("Stage");
            stage.tag = "BlocklyTarget";
            stage.AddComponent<CodeWorld.Blockly>();
            var blocklyUI = new GameObject("BlocklyUIManager").AddComponent<BlocklyUIManager>();
            var le = new GameObject("LE_GUIInterface").AddComponent<LE_GUIInterface>();
            le.OnTerrainPaintTextureChanged(2);   // 贴图列表初始选中的是最后一张 (岩石), 同 SetFloorMaterial
            new GameObject("ExampleGame_Editor").AddComponent<ExampleGame_Editor>();
            var projection = new GameObject("CameraProjectionFollow").AddComponent<CameraProjectionFollow>();
            Set(projection, "projection", Panel(projection.transform, "projection"));
            SceneTable.LeaveEmpty(projection, "camera3D");
            var audioController = new GameObject("AudioController").AddComponent<AudioController>();
            SceneTable.LeaveEmpty(audioController, "audioSource");
            new GameObject("GoodStat").AddComponent<GoodStat>();
            new GameObject("EventSystem").AddComponent<EventSystem>();

            var canvas = new GameObject("Canvas", typeof(RectTransform));
            var t = canvas.transform;

            // ---- 图书馆: 标签页和各类的格子 (ReadText 按 Message3 生成) ----
            var ui = Child(t, "UI");
            var library = Child(ui.transform, "Library");
            var operating = canvas.AddComponent<OperatingButton>();
            var readText = canvas.AddComponent<ReadText>();
            var tabNames = new[] { "Charactor", "Plant", "Vehicle", "Building", "Effects", "Shape", "Audio", "Trigger" };
            var fathers = new Transform[tabNames.Length];
            var tabs = Child(library.transform, "Tabs");
            for (int i = 0; i < tabNames.Length; i++)
            {
                var page = Panel(library.transform, tabNames[i] + "Panel");
                fathers[i] = page.transform;
                if (tabNames[i] == "Effects" || tabNames[i] == "Shape") continue;   // 没有这两类的标签页
                var tab = Child(tabs.transform, tabNames[i] + "_But");
                tab.AddComponent<Image>();
                tab.AddComponent<Button>();
                Panel(tab.transform, "mask");
                tab.AddComponent<ItemTypePanel>().item = page;
                if (tabNames[i] == "Charactor") operating.lastItemTyle_1 = tab;
            }
            readText.fathers = fathers;

            // 笔刷大小 (地形模式时显示), 分页 (0 物体, 1 地形)
            var brush = Panel(ui.transform, "BrushSize");
            var slider = Child(brush.transform, "brushSlider").AddComponent<Slider>();
            slider.minValue = 1;
            slider.maxValue = 20;
            slider.value = 5;
            slider.onValueChanged.AddPersistentListener(operating, "OnSliderBrushSize");
            var tabBox = Child(ui.transform, "TabBox").AddComponent<uMyGUI_TabBox>();
            tabBox.m_tabContents = new[] { Child(tabBox.transform, "ObjectPage"), Panel(tabBox.transform, "TerrainPage") };
            operating.le_GUIInterface = le;
            operating.tabbox = tabBox;
            operating.value = slider;
            SceneTable.LeaveEmpty(operating, "lastItemType", "nowItemType", "lastTerrainObj", "lastItemObj", "audioSource", "terrainCollider");
            SceneTable.LeaveEmpty(readText, "ItemInformation", "ItemInFormationAudio");

            // ---- 地形工具: 升高 (M), 降低 (W), 推平 (L), 贴图 (S) 和贴图选择 ----
            var terrainTools = Child(ui.transform, "TerrainTools");
            var materialPicker = Panel(terrainTools.transform, "Material");
            var floor = materialPicker.AddComponent<SetFloorMaterial>();
            var floorNames = new[] { "Grass", "Sand", "Rock" };
            floor.materials = new GameObject[3];
            floor.buttons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                int index = i;
                var b = Child(materialPicker.transform, floorNames[i]);
                b.AddComponent<Image>().sprite = new Sprite { name = floorNames[i] };
                floor.buttons[i] = b.AddComponent<Button>();
                floor.buttons[i].onClick.AddListener(() => { floor.OnClickSelect(index); le.OnTerrainPaintTextureChanged(index); });   // Inspector 连线 (参数 0..2)
                floor.materials[i] = Panel(b.transform, "selected");
            }
            floor.nowSprite = Child(materialPicker.transform, "nowSprite").AddComponent<Image>();
            SceneTable.LeaveEmpty(floor, "selectObj");
            foreach (var name in new[] { "Mount_But", "Water_But", "Level_But", "Surface_But" })
            {
                var b = Child(terrainTools.transform, name);
                b.AddComponent<Image>();
                b.AddComponent<Button>();
                Panel(b.transform, "mask");
                b.AddComponent<TerrainPanel>().material = materialPicker;
            }

            // ---- 智能网格, 显示右栏, 全屏 ----
            var wangGe = canvas.AddComponent<WangGe>();
            var wangGeButton = Child(ui.transform, "WangGe").AddComponent<Button>();
            var wangGeOn = Panel(wangGeButton.transform, "on");
            wangGeButton.onClick.AddListener(() => { wangGeOn.SetActive(!wangGeOn.activeSelf); wangGe.OnClickWanGe(wangGeOn); });   // Inspector: 切换 on, 然后 OnClickWanGe(on)
            wangGe.terrainGrid = wangGeGrid;

            // ---- 编辑一个物体: 长按进入, 旋转 缩放 显示 删除 改名 确定 取消 ----
            var edit = Child(t, "Edit");
            var editMode = Panel(edit.transform, "editMode");
            var xuanzhuan = Child(editMode.transform, "xuanzhuan");
            Button(xuanzhuan.transform, "S", () => editObjects.OnClickXuanZhuan("S"));
            Button(xuanzhuan.transform, "N", () => editObjects.OnClickXuanZhuan("N"));
            var suofang = Child(editMode.transform, "suofang");
            Button(suofang.transform, "D", () => editObjects.OnClickSuoFang("D"));
            Button(suofang.transform, "X", () => editObjects.OnClickSuoFang("X"));
            var yincang = Button(editMode.transform, "yincang", editObjects.OnClickXianShi).gameObject;
            var quxiao = Button(editMode.transform, "quxiao", editObjects.OnClickShanChu).gameObject;
            Button(editMode.transform, "gaiming", editObjects.OnClickChangeName);
            var quedingquxiao = Child(editMode.transform, "quedingquxiao");
            Button(quedingquxiao.transform, "queding", editObjects.OnQueDing);
            Button(quedingquxiao.transform, "quxiao", editObjects.OnQuXiao);
            var changeNameBG = Panel(edit.transform, "changeNameBG");
            var changeName = changeNameBG.AddComponent<ChangeName>();
            changeName.inputField = Child(changeNameBG.transform, "inputField").AddComponent<InputField>();
            changeName.inputName = Panel(changeNameBG.transform, "inputName");
            Button(changeNameBG.transform, "True", () => changeName.OnClickButton1("True"));
            Button(changeNameBG.transform, "False", () => changeName.OnClickButton1("False"));
            var gauge = Child(edit.transform, "gauge").AddComponent<Image>();
            gauge.fillAmount = 0;
            var positionText = Child(edit.transform, "position").AddComponent<Text>();

            // 触发器的工具: 改大小 (在地上拖边, 可关上), 转 90 度, 复制, 删除, 确定, 取消
            var editModeTrigger = Panel(edit.transform, "editModeTrigger");
            var trigger = editModeTrigger.AddComponent<TriggerController>();
            var sizeEditorGo = Panel(editModeTrigger.transform, "sizeEditor");
            trigger.sizeEditor = sizeEditorGo.AddComponent<TriggerSizeEditor>();
            Button(sizeEditorGo.transform, "SizeClose", () => trigger.OnClick("SizeClose"));
            trigger.editObjects = editObjects;
            trigger.sizeOpen = Button(editModeTrigger.transform, "SizeOpen", () => trigger.OnClick("SizeOpen")).gameObject;
            trigger.rotate = Button(editModeTrigger.transform, "Rotate", () => trigger.OnClick("Rotate")).gameObject;
            trigger.delete = Button(editModeTrigger.transform, "Delete", editObjects.OnClickShanChu).gameObject;   // 同编辑面板的删除 (从地图, 物体池, 底部栏去掉, 退出编辑)
            Button(editModeTrigger.transform, "Copy", () => trigger.OnClick("Copy"));
            Button(editModeTrigger.transform, "True", () => trigger.OnClick("True"));
            Button(editModeTrigger.transform, "False", () => trigger.OnClick("False"));
            SceneTable.LeaveEmpty(trigger, "nowObject");
            SceneTable.LeaveEmpty(trigger.sizeEditor, "hitObj");

            // 触发标签: 输入名字添加, 每个标签一行 (开关, 删除); 选中触发器时显示 frame
            var attributePanel = Child(t, "AttributePanel");
            var attribute = attributePanel.AddComponent<AttributeController>();
            attribute.inputField = Child(attributePanel.transform, "inputField").AddComponent<InputField>();
            attribute.addAttribute = Button(attributePanel.transform, "addAttribute", attribute.OnClickAdd);
            attribute.listBG = Child(attributePanel.transform, "listBG").transform;
            var tishiGo = Panel(attributePanel.transform, "tishi");
            attribute.tishi = tishiGo.AddComponent<TiShi>();
            attribute.tishi.shuru = Panel(tishiGo.transform, "shuru");
            attribute.tishi.chongfu = Panel(tishiGo.transform, "chongfu");
            attribute.frame = Panel(attributePanel.transform, "frame");
            SceneTable.LeaveEmpty(attribute, "nowObj");

            // ---- 右上: 显示右栏, 全屏, 积木 (编程界面), 保存, 退出 ----
            var rightUI = Child(t, "rightUI");
            var showBut = Button(rightUI.transform, "ShowBut", () => { });
            var showArrow = Child(showBut.transform, "arrow");
            var sidePanel = Child(t, "SidePanel").GetComponent<RectTransform>();
            var show = showBut.gameObject.AddComponent<ShowBut>();
            showBut.onClick.AddListener(() => show.OnClick(sidePanel));   // Inspector 连线 (参数: 侧栏)
            var jimu = Child(rightUI.transform, "JiMuBut").AddComponent<JiMuBut>();
            jimu.gameObject.AddComponent<Button>().onClick.AddListener(jimu.OnClick);
            var full = Button(rightUI.transform, "fullScreen", () => { });
            var @return = Child(t, "Return").AddComponent<Return>();
            full.onClick.AddListener(@return.EditorScreen);

            var diqiuUI = Child(t, "diqiu");
            var diqiucontroller = Child(t, "diqiucontroller");
            var cameraCollider = Child(t, "cameraCollider");
            var jimuPlane = Panel(t, "jimuPlane");
            var buttom = Panel(t, "buttom");
            Button(buttom.transform, "back", @return.Button);
            var returnBG = Panel(t, "returnBG");
            var webView = Child(t, "web");
            var webImage = webView.AddComponent<Image>();
            webImage.enabled = false;
            var webCtrl = webView.AddComponent<WebCtrl>();
            // 网页占的区域: 另一个物体 (WebCtrl 把 OnPageLoaded 转给它)
            webCtrl.referenceRectTransform = Child(webView.transform, "page").GetComponent<RectTransform>();

            // 全屏时的右栏: 运行, 停止, 退出全屏
            var right = Panel(t, "right");
            var rightCs = right.AddComponent<Right>();
            rightCs.play = Button(right.transform, "play", rightCs.PlayAni).gameObject;
            rightCs.stop = Button(right.transform, "stop", rightCs.StopAni).gameObject;
            rightCs.stop.SetActive(false);
            Button(right.transform, "exitFull", rightCs.ShowEditBuilding);
            rightCs.blockUIManager = blocklyUI;
            rightCs.editObject = editObjects;
            rightCs.webctrl = webCtrl;
            rightCs.web = webImage;
            rightCs.cameracontroller = cameraCollider;
            rightCs.background = ui;
            rightCs.buttom = buttom;
            rightCs.diqiu = diqiuUI;
            rightCs.zhinanzhen = zhinanzhen;
            rightCs.right = right;
            rightCs.returnBG = returnBG;
            blocklyUI.stop = rightCs.stop;
            blocklyUI.webCtrl = webCtrl;

            // 网页里的积木编辑器: 网页的区域 (page) 上的 WebEventListener 在页面加载完时交给它积木定义和场景信息;
            // ShowCode 在网页和物体之间传代码
            webCtrl.referenceRectTransform.gameObject.AddComponent<WebEventListener>();
            var showCode = new GameObject("ShowCode").AddComponent<ShowCode>();
            showCode.webCtrl1 = webCtrl;
            SceneTable.LeaveEmpty(showCode, "targetObj");

            // 说话的气泡 (积木 "说")
            var bubblePanel = Child(t, "BubblePanel").AddComponent<BubblePanel>();
            bubblePanel.bubble = Panel(bubblePanel.transform, "bubble");
            bubblePanel.icon = Child(bubblePanel.bubble.transform, "icon").AddComponent<Image>();
            bubblePanel.text = Child(bubblePanel.bubble.transform, "text").AddComponent<Text>();

            // ---- 底部物体栏 (编程界面里显示: 每个放上的物体一行) 和声音栏; 管它们的 BottomCommand 在外面一层 ----
            var bottom = Child(t, "Bottom");
            var bottomCommand = bottom.AddComponent<BottomCommand>();
            var buttomUIGood = bottom.AddComponent<ButtomUIGood>();
            bottomCommand.buttomUIGood = buttomUIGood;
            SceneTable.LeaveEmpty(bottomCommand, "lastObj", "newObj");
            var bottomBG = Panel(bottom.transform, "bottomBG");
            var viewport = Child(bottomBG.transform, "Viewport");
            var rowNames = new[] { "BuildingList", "CharactorList", "PlantList", "VehicleList", "EffectsList", "ShapeList", "AudioList", "TriggerList" };
            buttomUIGood.goodPanelBG = new Transform[rowNames.Length];
            for (int i = 0; i < rowNames.Length; i++) buttomUIGood.goodPanelBG[i] = Child(viewport.transform, rowNames[i]).transform;
            readText.audioPanleFather = buttomUIGood.goodPanelBG[6].gameObject;

            foreach (var c in new Component[] { @return, jimu })
            {
                Set(c, "cameraCollider", cameraCollider);
                Set(c, "UI", ui);
                Set(c, "diqiu", diqiuUI);
                Set(c, "jimuPlane", jimuPlane);
                Set(c, "buttom", buttom);
                Set(c, "returnBG", returnBG);
            }
            @return.web = webImage;
            @return.webctrl = webCtrl;
            @return.buttomBG = bottomBG;
            @return.right = right;
            @return.blocklyUIManager = blocklyUI;
            @return.right_cs = rightCs;
            jimu.web = webView;
            jimu.webCtrl = webCtrl;
            jimu.bottomBG = bottomBG;
            jimu.le_event = le;
            SceneTable.LeaveEmpty(jimu, "nowSource");
            rightCs.bottomBG = bottomBG;

            // ---- 第一人称和 VR: UI/first 进第一人称 (主相机落到地上), 它的按键 anjian 里 VR 打开 VR 相机 (双眼, 陀螺仪转头,
            // 盯着 Play, Stop, Return 两秒按下它, 摇杆 JOY 走动, RETURN 退出), exitFirst 退出第一人称 ----
            // VR 相机 (VRInit 先于 VRSetting 开始, 两个都在场景的根上: VRSetting 开始时把 VR 相机关掉)
            var vrCamera = new GameObject("VRCamera");
            vrCamera.AddComponent<VRInit>();
            var head = Node(vrCamera.transform, "Head", Vector3.zero);
            head.AddComponent<VRCameraRotate>();
            Node(head.transform, "LeftEye", new Vector3(-0.03f, 0, 0)).AddComponent<Camera>();
            var rightEye = Node(head.transform, "RightEye", new Vector3(0.03f, 0, 0));
            rightEye.AddComponent<Camera>();
            var gaze = Node(rightEye.transform, "Gaze", Vector3.zero);
            // 盯着按下的按钮: 在前方左边, 右边, 上边
            var vrPlay = Node(vrCamera.transform, "Play", new Vector3(-4, 0, 6));
            vrPlay.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
            var vrStop = Node(vrCamera.transform, "Stop", new Vector3(4, 0, 6));
            vrStop.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
            var vrReturn = Node(vrCamera.transform, "Return", new Vector3(0, 4, 6));
            vrReturn.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
            // 两只眼睛前的画面: 盯着的进度, 背景, 退出, 摇杆
            var vrCanvas = Child(vrCamera.transform, "VRCanvas");
            var controllervr = vrCanvas.AddComponent<Controllervr>();
            var vrCast = vrCanvas.AddComponent<VRCast>();
            vrCast.image = gaze.transform;
            vrCast.BlocklyUIManager = blocklyUI;
            vrCast.play = vrPlay;
            vrCast.stop = vrStop;
            vrCast.fanhui = vrReturn;
            vrCast.controllervr = controllervr;
            vrCast.imageleft = Child(vrCanvas.transform, "imageleft").AddComponent<Image>();
            vrCast.imageright = Child(vrCanvas.transform, "imageright").AddComponent<Image>();
            vrCast.terrain = terrain;
            var vrBG = Child(vrCanvas.transform, "BG");
            var vrRETURN = Button(vrCanvas.transform, "RETURN", controllervr.OnExit).gameObject;
            var joy = Child(vrCanvas.transform, "JOY");
            joy.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 200);
            var border = Child(joy.transform, "border").GetComponent<RectTransform>();
            border.anchoredPosition = new Vector2(100, 0);
            var uiJoy = Child(joy.transform, "knob").AddComponent<UIJoy>();
            uiJoy.all = vrCamera.transform;
            uiJoy.border = border;

            var vrSettingGo = new GameObject("VRSetting");
            var vrSetting = vrSettingGo.AddComponent<VRSetting>();
            controllervr.veSetting = vrSetting;
            Button(ui.transform, "first", vrSetting.OnOpenFirst);
            var anjian = Panel(t, "anjian");
            var vrButton = Button(anjian.transform, "VR", vrSetting.OnOpenVR).gameObject;
            Button(anjian.transform, "exitFirst", vrSetting.OnCloseFirst);
            vrSetting.text = positionText.gameObject;
            vrSetting.background = ui;
            vrSetting.web = webImage;
            vrSetting.webCtrl = webCtrl;
            vrSetting.diqiu = diqiuUI;
            vrSetting.zhinanzhen = zhinanzhen;
            vrSetting.returnBG = returnBG;
            vrSetting.bottom = buttom;
            vrSetting.bottombg = bottomBG;
            vrSetting.maincamera = zoom.transform;
            vrSetting.earthCollider = globe;
            vrSetting.anjian = anjian;
            vrSetting.VR = vrButton;
            vrSetting.vrCamera = vrCamera;
            vrSetting.terrain = terrain;
            vrSetting.BG = vrBG;
            vrSetting.RETURN = vrRETURN;
            vrSetting.JOY = joy;
            vrSetting.rightEye = rightEye.transform;
            vrSetting.stop = rightCs.stop;
            // 全屏的运行和停止也收起 (放出) VR 的画面 (有相机物体时)
            rightCs.play.GetComponent<Button>().onClick.AddListener(vrSetting.OnPlayBut);
            rightCs.stop.GetComponent<Button>().onClick.AddListener(vrSetting.OnStopBut);

            // ---- 相机物体: 编辑按钮和预览 (方向键, 升降, 转投影, 运行停止, 确定退出) ----
            var preview = Child(t, "CameraPreview");
            var forCamera = preview.AddComponent<BackGroundForCamera>();
            var editModeCamera = Panel(preview.transform, "editModeCamera");
            Button(editModeCamera.transform, "delete", forCamera.OnClickDeleteBut);
            Button(editModeCamera.transform, "confirm", forCamera.OnClickConfirmBut);
            var previewBackground = Panel(preview.transform, "previewBackground");
            var keys = Child(previewBackground.transform, "directionKeyBackground");
            foreach (var dir in new[] { "Up", "Down", "Left", "Right" })
            {
                var d = dir;
                Button(keys.transform, d, () => forCamera.ControllerDirection(d));   // Inspector 连线 (参数: 方向)
            }
            var changeHight = Child(previewBackground.transform, "changeHight");
            var height = Child(changeHight.transform, "slider").AddComponent<Slider>();
            height.onValueChanged.AddPersistentListener(forCamera, "ControllerSlider", height);
            Button(changeHight.transform, "Add", forCamera.ControllerSliderAdd);
            Button(changeHight.transform, "Sub", forCamera.ControllerSliderSub);
            Button(previewBackground.transform, "RotateLeft", () => forCamera.OnClickRotate("Left"));
            Button(previewBackground.transform, "RotateRight", () => forCamera.OnClickRotate("Right"));
            var functionBG = Child(previewBackground.transform, "functionBG");
            forCamera.playBut = Button(functionBG.transform, "Play", () => forCamera.ControllerFunction("Play")).gameObject;
            forCamera.stopBut = Button(functionBG.transform, "Stop", () => forCamera.ControllerFunction("Stop")).gameObject;
            forCamera.stopBut.SetActive(false);
            forCamera.trueBut = Button(functionBG.transform, "True", () => forCamera.ControllerFunction("True")).gameObject;
            forCamera.exitBut = Button(functionBG.transform, "Exit", () => forCamera.ControllerFunction("Exit")).gameObject;
            forCamera.slider = height;
            forCamera.editCamera = editModeCamera;   // 预览时收起相机物体的编辑按钮, 关掉预览时再显示 (确定后退出编辑)
            forCamera.previewBackground = previewBackground;
            forCamera.directionKeyBackground = keys;
            forCamera.changeHight = changeHight;
            forCamera.functionBG = functionBG;
            forCamera.editObjects = editObjects;
            forCamera.mainCamera = mainCamera.transform;
            forCamera.mainCameraFther = zoom.transform;
            forCamera.blocklyUIManager = blocklyUI;
            SceneTable.LeaveEmpty(forCamera, "nowObj");

            // ---- 编辑物体的相机架上的 EditObjects ----
            editObjects.right = Child(edit.transform, "right");
            editObjects.text = positionText;
            editObjects.yidong = Child(editMode.transform, "yidong");
            editObjects.xuanzhuan = xuanzhuan;
            editObjects.suofang = suofang;
            editObjects.quedingquxiao = quedingquxiao;
            editObjects.yincang = yincang;
            editObjects.quxiao = quxiao;
            editObjects.editMode = editMode;
            editObjects.changeNameBG = changeNameBG;
            editObjects.editModeTrigger = editModeTrigger;
            editObjects.editModeCamera = editModeCamera;
            editObjects.TerrainGrid_Big = bigGrid;
            editObjects.TerrainGrid_Small = smallGrid;
            editObjects.terrain = terrain;
            editObjects.diqiu = diqiuUI;
            editObjects.zhinanzhen = zhinanzhen;
            editObjects.diqiucontroller = diqiucontroller;
            editObjects.rightUI = rightUI;
            editObjects.buttomUI = bottomBG;
            editObjects.jimu = jimu;
            editObjects.@return = @return;
            editObjects.image = gauge;
            editObjects.moveTheCamera = moveTheCamera;
            editObjects.mapController = map;
            editObjects.stop = Panel(edit.transform, "stop");
            SceneTable.LeaveEmpty(editObjects, "nowObj", "lastObj");

            // ---- 放置: 选中图书馆的格子后在地上按住拖动, 松开放下 ----
            var creatModle = canvas.AddComponent<CreatModle>();
            creatModle.bottomCommand = bottomCommand;
            creatModle.terrain = smallGrid;
            creatModle.goodSizeFather = goodSize;
            creatModle.stop = editObjects.stop;   // 显示时不能放置也不能长按
            SceneTable.LeaveEmpty(creatModle, "obj");
            wangGe.CreatModle = creatModle;

            // ---- 存档: 开始时选存档位 (自由模式), 保存 (选位置, 起名字), 退出 ----
            var choose = Child(t, "CreatModelPanel");
            var creatPanel = choose.AddComponent<CreatModelPanel>();
            var saveButGo = Child(t, "SaveBut");
            var saveBut = saveButGo.AddComponent<SaveBut>();
            saveButGo.AddComponent<Button>().onClick.AddListener(saveBut.KnobDown);
            creatPanel.saveBut = saveBut;
            creatPanel.texts = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                int slot = i;
                var b = Button(choose.transform, "slot" + i, () => creatPanel.ChosePanel(slot));   // Inspector 连线 (参数 0..3)
                creatPanel.texts[i] = Label(b.transform, "");
                Button(b.transform, "delete", () => creatPanel.DeleteMap(slot));
            }
            Button(choose.transform, "return", creatPanel.Return);
            creatPanel.DeleteConfirmUI = Panel(choose.transform, "DeleteConfirmUI");
            Button(creatPanel.DeleteConfirmUI.transform, "confirm", creatPanel.DeleteConfirm);
            Button(creatPanel.DeleteConfirmUI.transform, "cancel", creatPanel.DeleteCancle);
            creatPanel.DeleteResult = Panel(choose.transform, "DeleteResult");
            creatPanel.DeleteResultMsg = Panel(creatPanel.DeleteResult.transform, "DeleteResultMsg");
            creatPanel.DeleteResultText = Label(creatPanel.DeleteResultMsg.transform, "");
            Button(creatPanel.DeleteResult.transform, "confirm", creatPanel.Confirm);
            choose.SetActive(false);

            var saveSelectBG = Panel(t, "SaveSelect");
            var saveSelect = saveSelectBG.AddComponent<SaveSelect>();
            saveSelect.freeFaceSave = Panel(saveSelectBG.transform, "freeFaceSave");
            saveSelect.classFaceSave = Panel(saveSelectBG.transform, "classFaceSave");
            saveSelect.saveSelectText = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                string slot = i.ToString();
                var b = Button(saveSelect.freeFaceSave.transform, "slot" + i, () => saveSelect.OnClick(slot));   // Inspector 连线 (参数 "0".."3")
                saveSelect.saveSelectText[i] = Label(b.transform, "");
                Child(saveSelect.saveSelectText[i].transform, "empty");
            }
            Button(saveSelect.freeFaceSave.transform, "close", saveSelect.OnClose);
            Button(saveSelect.classFaceSave.transform, "save", saveSelect.OnTrue);
            Button(saveSelect.classFaceSave.transform, "cancel", saveSelect.OnCover);
            saveSelect.whetherSaveBG = Panel(saveSelectBG.transform, "whetherSaveBG");
            var nameField = Child(saveSelect.whetherSaveBG.transform, "name").AddComponent<InputField>();
            nameField.placeholder = Label(nameField.transform, "");
            nameField.textComponent = Label(nameField.transform, "");
            nameField.textComponent.name = "text";
            saveSelect.inputField = nameField;
            Button(saveSelect.whetherSaveBG.transform, "true", saveSelect.OnTrue);
            Button(saveSelect.whetherSaveBG.transform, "cover", saveSelect.OnCover);
            saveSelect.creatPanel = creatPanel;
            saveSelect.savebut = saveBut;
            saveSelect.gUIInterface = le;
            saveBut.le_guiInterface = le;
            saveBut.ChoseModelUI = choose;
            saveBut.creatModelPanel = creatPanel;
            saveBut.saveSelectBG = saveSelectBG;
            saveBut.Bottom = bottomBG;
            saveBut.Return = @return;
            creatPanel.savebg = saveSelectBG;

            var judgement = new GameObject("JudgementLoadingMode").AddComponent<JudgementLoadingMode>();
            judgement.choosePanel = choose;
            judgement.gUIInterface = le;

            var loadingSave = Child(t, "LoadingSavePanel").AddComponent<LoadingSavePanel>();
            Set(loadingSave, "loading", Child(loadingSave.transform, "loading"));

            var succeeded = Child(t, "SaveSucceededPanel").AddComponent<SaveSucceededPanel>();
            var saveResult = Panel(succeeded.transform, "SaveResult");
            Set(succeeded, "SaveResult", saveResult);
            Set(succeeded, "SaveTextSucceeded", Panel(saveResult.transform, "SaveTextSucceeded"));
            Set(succeeded, "SaveTextDefeated", Panel(saveResult.transform, "SaveTextDefeated"));
            Button(saveResult.transform, "return", succeeded.Return);

            // 退出: 退出框 (保存后退出, 直接退出, 关掉)
            var over = Child(t, "Over").AddComponent<Over>();
            var quitSelectBG = Panel(t, "quitSelectBG");
            Button(over.transform, "quit", () => over.End(quitSelectBG));   // Inspector 连线 (参数: 退出框)
            var saveExit = quitSelectBG.AddComponent<SaveExit>();
            saveExit.saveSelectBG = saveSelectBG;
            saveExit.quitSelectBG = quitSelectBG;
            saveExit.SaveSelect = saveSelect;
            Button(quitSelectBG.transform, "saveAndQuit", saveExit.SaveSelectBG);
            Button(quitSelectBG.transform, "quit", over.OnTrue);
            Button(quitSelectBG.transform, "close", () => over.OnClose(quitSelectBG));

            // 读地图的 LoadScene
            var loadScene = new GameObject("LoadScene").AddComponent<LoadScene>();
            loadScene.attributeController = attribute;
            loadScene.mapController = map;
            loadScene.bottomCommand = bottomCommand;
            loadScene.goodSizeFather = goodSize;
            loadScene.audiolist = fathers[6].gameObject;

            // LE 的撤销按钮
            Button(ui.transform, "Undo", () => UndoRedo.UR_CommandMgr.Instance.Undo());
        }

        // ---- 场景的组成 ----

        static Terrain Terrain()
        {
            var go = new GameObject("Terrain");
            go.layer = LayerMask.NameToLayer("Terrain");
            go.transform.position = new Vector3(-150, 0, -150);
            var data = new TerrainData { heightmapResolution = 301, size = new Vector3(300, 100, 300), alphamapResolution = 150, alphamapLayers = 3 };
            var heights = new float[301, 301];
            for (int y = 0; y < 301; y++)
                for (int x = 0; x < 301; x++) heights[y, x] = 0.18f;
            data.SetHeights(0, 0, heights);
            var alphas = new float[150, 150, 3];
            for (int y = 0; y < 150; y++)
                for (int x = 0; x < 150; x++) alphas[y, x, 0] = 1;   // 草地
            data.SetAlphamaps(0, 0, alphas);
            var terrain = go.AddComponent<Terrain>();
            terrain.terrainData = data;
            go.AddComponent<TerrainCollider>().terrainData = data;
            return terrain;
        }

        /// <summary>3D 的子物体.</summary>
        static GameObject Node(Transform parent, string name, Vector3 localPosition)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        // ---- 预制体 ----

        /// <summary>图书馆的物体格子: 图标, 名字, 选中时的高亮.</summary>
        static Object ItemsPanel()
        {
            var go = new GameObject("ItemsPanel", typeof(RectTransform));
            var panel = go.AddComponent<ItemPanel>();
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            Set(panel, "_ice", Child(go.transform, "icon").AddComponent<Image>());
            Set(panel, "_name", Child(go.transform, "name").AddComponent<Text>());
            panel.image = Panel(go.transform, "image").AddComponent<Image>();
            return go;
        }

        /// <summary>图书馆的声音: 名字, 说明, 长度, 试听 (播放/停止), 加入/移出积木的声音列表.</summary>
        static Object AudioPanel()
        {
            var go = new GameObject("AudioPanel", typeof(RectTransform));
            var panel = go.AddComponent<ItemPanel>();
            panel.clipName = Child(go.transform, "clipName").AddComponent<Text>();
            panel.clipDis = Child(go.transform, "clipDis").AddComponent<Text>();
            panel.clipLengh = Child(go.transform, "clipLengh").AddComponent<Text>();
            panel.play = TemplateButton(go.transform, "play", panel, "OnClickPlay");
            panel.stop = TemplateButton(go.transform, "stop", panel, "OnClickStop");
            panel.stop.SetActive(false);
            panel.add = TemplateButton(go.transform, "add", panel, "OnClickAdd");
            panel.sub = TemplateButton(go.transform, "sub", panel, "OnClickSub");
            panel.sub.SetActive(false);
            return go;
        }

        /// <summary>底部声音栏的一行: 名字, 长度, 播放, 停止, 删除.</summary>
        static Object BottomAudio()
        {
            var go = new GameObject("BottomAudio", typeof(RectTransform));
            var row = go.AddComponent<ButtomBG>();
            row.clipName = Child(go.transform, "clipName").AddComponent<Text>();
            row.clipLengh = Child(go.transform, "clipLengh").AddComponent<Text>();
            row.playBut = TemplateButton(go.transform, "play", row, "OnClickPlay").GetComponent<Button>();
            row.stopBut = TemplateButton(go.transform, "stop", row, "OnClickStop").GetComponent<Button>();
            row.stopBut.gameObject.SetActive(false);
            row.clipDelete = TemplateButton(go.transform, "delete", row, "OnClickDelete").GetComponent<Button>();
            return go;
        }

        /// <summary>底部物体栏的一行: 点它选中物体; 图标, 名字, 位置和大小, 隐藏/显示, 删除 (相机物体还有预览).</summary>
        static Object ObjectRow(string name, bool camera)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var row = go.AddComponent<ButtomBG>();
            go.AddComponent<Button>().onClick.AddPersistentListener(row, "SekectedBut");
            row.active = Panel(go.transform, "active").AddComponent<Image>();
            row._image = Child(go.transform, "image").AddComponent<Image>();
            row._name = Child(go.transform, "name").AddComponent<Text>();
            row._point = Child(go.transform, "point").AddComponent<Text>();
            row._coordinate = Child(go.transform, "coordinate").AddComponent<Text>();
            row._showBut = TemplateButton(go.transform, "hide", row, "ShowObj").GetComponent<Button>();
            row._notShowBut = TemplateButton(go.transform, "show", row, "CloseObj").GetComponent<Button>();
            row._notShowBut.gameObject.SetActive(false);
            row._delete = TemplateButton(go.transform, "delete", row, "DeleteObj").GetComponent<Button>();
            if (camera) TemplateButton(go.transform, "preview", row, "OnClickYuLan");
            return go;
        }

        /// <summary>触发标签的一行: 名字, 删除, 开关 (按钮的连线由 Attribute.Init 在代码里加).</summary>
        static Object AttributeRow()
        {
            var go = new GameObject("AttributeBG", typeof(RectTransform));
            var row = go.AddComponent<Attribute>();
            row.attribute = Child(go.transform, "attribute").AddComponent<Text>();
            row.delete = Child(go.transform, "delete").AddComponent<Button>();
            row.noActive = Child(go.transform, "noActive").AddComponent<Button>();
            row.active = Panel(go.transform, "active").AddComponent<Button>();
            return go;
        }

        /// <summary>编辑手柄: 三根轴 (X, Y, Z), 各是一个长条碰撞盒.</summary>
        static Object EditHandle(LE_EObjectEditMode mode)
        {
            var go = new GameObject("ObjectEditHandle" + mode);
            go.AddComponent<LE_ObjectEditHandle>().m_editMode = mode;
            var names = new[] { "X", "Y", "Z" };
            for (int i = 0; i < 3; i++)
            {
                var axis = Vector3.zero;
                axis[i] = 1;
                var a = Node(go.transform, names[i], axis * 2f);
                a.AddComponent<BoxCollider>().size = Vector3.one * 0.4f + axis * 3.6f;
                a.AddComponent<LE_ObjectEditHandleCollider>().m_axisID = i;
            }
            return go;
        }

        /// <summary>模型: 第 9 层, 碰撞盒, 编辑器物体, 一个有网格的子物体 (相机物体: 镜头在第一个孙物体).</summary>
        static Object Model(string path, Vector3 size)
        {
            var go = new GameObject(path.Substring(path.IndexOf('/') + 1));
            go.layer = LayerMask.NameToLayer("Goods");
            if (path == "Trigger/TriggerWare") go.tag = "Trigger";
            go.AddComponent<BoxCollider>().size = size;
            go.AddComponent<LE_Object>();
            var body = Node(go.transform, "Body", Vector3.zero);
            body.layer = go.layer;
            body.AddComponent<MeshFilter>();
            body.AddComponent<MeshRenderer>();
            if (path == "Trigger/3D Camera") Node(body.transform, "Lens", Vector3.zero);
            if (path == "Charactor/XiaoMing")
            {
                // 人物的动画: 站着, 走
                var animation = body.AddComponent<Animation>();
                animation.AddClip(new AnimationClip { name = "idle" }, "idle");
                animation.AddClip(new AnimationClip { name = "walk" }, "walk");
            }
            return go;
        }
    }
}
