/*
 * Exercises the CodeZhiMA map editor through pointer, drag and button commands. Each test enters
 * free mode, or logs in and opens a course from the main city. It then places library tiles, edits
 * objects, paints terrain, moves the camera or saves a map. The checks cover placed objects, the
 * map's occupancy grid, terrain heights and weights, the bottom bar and the server log. Placed
 * objects are looked up by category, display name and prefab name.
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
using static Ublockly.Tests.X;

namespace Ublockly.Tests
{
    /// <summary>
    /// 地图编辑器 (CodeZhiMA): 从主城进自由模式 (或课堂), 用户的命令 (按, 拖, 松开, 点按钮), 真的 HTTP 到进程内的 ApiServer.
    /// </summary>
    public class MapEditorTests : PlayerSession
    {

        /// <summary>
        /// xUnit builds a new instance for each test, but ObjectPool's static fields persist across
        /// tests in the process, so they are reset here before any test enters the editor.
        /// </summary>
        public MapEditorTests()
        {
            failOn = new[] { LogType.Exception };
            // 进程里只进一次编辑器 (退出编辑器时应用自己清空)
            global::ObjectPool.ownObject = new List<GameObject>();
            global::ObjectPool.objCamera = null;
        }

        /// <summary>从主城进第二个班的课 "搭建小城市" (课堂模式): 学生的地图在编辑器开始半秒后读进来.</summary>
        void EnterCourse()
        {
            // Four seconds cover loading the CodeZhiMA scene; the extra 0.6 seconds passes the
            // half-second delay before the student's map is read, so callers see the loaded
            // objects.
            Do("click MajorCityPanel/CourseButton", "wait 0.3", "click ClassButtonParent/ClassButton(Clone)[2]", "wait 0.1", "click CourseButtonParent/CourseButton(Clone)", "wait 4");
            Assert.Equal("CodeZhiMA", Scene());
            Do("wait 0.6");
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
            // Library tabs are exclusive: opening Building hides the character page.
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
            // objPath holds the category and prefab name of the chosen tile, and isItemEnter is
            // set once a tile is chosen.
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
            // The object lands exactly at the pressed ground point and gets an
            // ObjectMapController, and its name label shows the tile's name.
            Assert.Equal(new Vector3(0, 18, 0), first.transform.position);
            Assert.NotNull(first.GetComponent<ObjectMapController>());
            Assert.Equal("小明", first.GetComponent<NameInit>().BG._name.text);

            // 同一处再放一个: 红框, 松开时丢掉
            Do("click Building_But", "wait 0.1");
            // A point 0.6 and 0.3 units from the first object falls inside its footprint, so no
            // house appears and ObjectPool.ownObject keeps a single entry.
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
            // The selection is held in EditObjects.nowObj on the camera rig, two parents above the
            // main camera, and the object's Blockly component becomes CodeWorld.Blockly.current.
            Assert.Same(man, Camera.main.transform.parent.parent.GetComponent<EditObjects>().nowObj);
            Assert.True(man.GetComponent<NameInit>().BG.active.gameObject.activeSelf);
            Assert.Same(man.GetComponent<CodeWorld.Blockly>(), CodeWorld.Blockly.current);
            Assert.Equal("640 713", At(man));

            // 长按进入编辑, 拖到别处, 右转, 放大, 确定
            LongPress(man);
            Assert.True(Shown("Canvas/Edit/editMode"));
            Do("press " + At(man), "drag " + At(man) + " " + At(new Vector3(8, 18, -3)) + " 0.5", "release");
            Assert.Equal(new Vector3(8, 18, -3), man.transform.position);
            // One click of each edit control gives a 90-degree turn about y and double scale, and
            // confirming puts the object on layer 9.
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
            // Cancel restores the position from the start of this edit session, (8, 18, -3), not
            // the first placement.
            Do("click quedingquxiao/quxiao", "wait 0.2");
            Assert.Equal(new Vector3(8, 18, -3), man.transform.position);
            Assert.False(Shown("Canvas/Edit/editMode"));

            // 改名 (空名字不行)
            LongPress(man);
            Do("click editMode/gaiming");
            // The rename box opens filled with the current name. Confirming the box and then the
            // edit updates both the label and the bottom bar name.
            Assert.Equal("小明", Commands.Find("changeNameBG/inputField").GetComponent<InputField>().text);
            Do("type changeNameBG/inputField 小小明", "click changeNameBG/True", "click quedingquxiao/queding", "wait 0.1");
            Assert.Equal("小小明", man.GetComponent<NameInit>().BG._name.text);
            Assert.Equal("小小明", man.GetComponent<NameInit>().buttomBGName);

            // 隐藏
            LongPress(man);
            Do("click editMode/yincang", "wait 0.1");
            // Hiding disables the Body renderer, yet the object can still be long-pressed and
            // deleted below.
            Assert.False(man.transform.Find("Body").GetComponent<MeshRenderer>().enabled);

            // 删除: 物体, 它在地图上的格子, 底部那一行都没了
            LongPress(man);
            // Within editMode, quxiao deletes the object, whereas quedingquxiao/quxiao cancels an
            // edit.
            Do("click editMode/quxiao", "wait 0.1");
            // Unity's overloaded equality reports a destroyed object as null even though the C#
            // reference still exists.
            Assert.True(man == null);
            Assert.Empty(global::ObjectPool.ownObject);
            // The cell (158, 147) that the object held is free again.
            Assert.True(map.AddCheck(null, new Vector3(158, 18, 147), 2, 2, ObjType.Person, ObjGeneralCategory.Charactor, out _, out _, out _));
        }

        [Fact]
        public void TheBottomBarListsObjectsToSelectHideShowAndDelete()
        {
            EnterFreeMode();
            Place("CharactorPanel/XiaoMing", At(new Vector3(0, 18, 0)));
            Do("click Building_But", "wait 0.1");
            Place("BuildingPanel/House", At(new Vector3(10, 18, 5)));
            var man = Placed("Charactor/小明/XiaoMing");
            var house = Placed("Building/房子/House");

            // 积木 (编程界面): 底部栏每个物体一行, 按类分开
            Assert.False(Shown("Canvas/Bottom/bottomBG"));
            Do("click rightUI/JiMuBut", "wait 0.1");
            Assert.Equal("小明", Commands.Find("CharactorList/ButtomBG(Clone)/name").GetComponent<Text>().text);
            Assert.Equal("房子", Commands.Find("BuildingList/ButtomBG(Clone)/name").GetComponent<Text>().text);
            Assert.Equal(StateManager.EditState.BuildingBlock, StateManager.editState);
            Assert.True(UniWebView.HostVisible);

            // 点一行选中它的物体, 再点取消
            var editObjects = Camera.main.transform.parent.parent.GetComponent<EditObjects>();
            // Clicking the same row again clears the selection and its active mark.
            Do("click CharactorList/ButtomBG(Clone)", "wait 0.1");
            Assert.Same(man, editObjects.nowObj);
            Assert.True(Shown("CharactorList/ButtomBG(Clone)/active"));
            Do("click CharactorList/ButtomBG(Clone)", "wait 0.1");
            Assert.Null(editObjects.nowObj);
            Assert.False(Shown("CharactorList/ButtomBG(Clone)/active"));

            // 隐藏, 显示
            var body = house.transform.Find("Body").GetComponent<MeshRenderer>();
            Do("click BuildingList/ButtomBG(Clone)/hide");
            Assert.False(body.enabled);
            Do("click BuildingList/ButtomBG(Clone)/show");
            Assert.True(body.enabled);

            // 删除: 物体和这一行
            Do("click BuildingList/ButtomBG(Clone)/delete", "wait 0.1");
            Assert.True(house == null);
            // Deleting removes the row from BuildingList, and ObjectPool keeps only the character.
            Assert.Equal(0, Commands.Find("Canvas/Bottom/bottomBG/Viewport/BuildingList").transform.childCount);
            Assert.Equal(new[] { man }, global::ObjectPool.ownObject);

            // 返回场景编辑
            Do("click Canvas/buttom/back", "wait 0.1");
            Assert.False(Shown("Canvas/Bottom/bottomBG"));
            Assert.True(Shown("Canvas/UI"));
        }

        [Fact]
        public void AudioClipsArePlayedAndAddedToTheBlocksAndTheBottomBar()
        {
            EnterFreeMode();
            Do("click Audio_But", "wait 0.1");
            var tile = Commands.Find("AudioPanel/鸟叫").GetComponent<ItemPanel>();
            Assert.Equal("小鸟的叫声", tile.clipDis.text);

            // 试听
            Do("click AudioPanel/鸟叫/play");
            // Preview play puts the tile's clip on its AudioSource and shows the stop button; stop
            // clears the clip.
            Assert.Same(tile.audioClip, tile.audioSource.clip);
            Assert.True(Shown("AudioPanel/鸟叫/stop"));
            Do("click AudioPanel/鸟叫/stop");
            Assert.Null(tile.audioSource.clip);

            // 加入: 积木的声音列表里有它, 底部声音栏多一行
            Do("click AudioPanel/鸟叫/add", "wait 0.1");
            // Adding makes this clip the only entry in AudioList and the active audio name.
            Assert.Equal(new[] { tile.audioClip }, BlocklyUIManager.Instance.AudioList);
            Assert.Equal("鸟叫", AudioController.Instance.ActiveAudioName());
            Do("click rightUI/JiMuBut", "wait 0.1");
            var row = Commands.Find("AudioList/BottomAudio").GetComponent<ButtomBG>();
            Assert.Equal("鸟叫", row.clipName.text);
            Do("click AudioList/BottomAudio/play");
            Assert.Same(tile.audioClip, row.audioSource.clip);
            Do("click AudioList/BottomAudio/stop");
            Assert.Null(row.audioSource.clip);

            // 底部那一行删掉: 移出列表, 图书馆里又能加
            Do("click AudioList/BottomAudio/delete", "wait 0.1");
            Assert.Empty(BlocklyUIManager.Instance.AudioList);
            Assert.False(Shown("AudioList/BottomAudio"));
            Do("click Canvas/buttom/back", "wait 0.1", "click Audio_But", "wait 0.1");
            // After the row is deleted from the bottom bar, the library tile offers add again.
            Assert.True(Shown("AudioPanel/鸟叫/add"));

            // 图书馆里加入再移出
            Do("click AudioPanel/鸟叫/add", "wait 0.1", "click AudioPanel/鸟叫/sub", "wait 0.1");
            // Removing the clip from the library empties the active clips, and the bottom bar
            // container at goodPanelBG[6] holds no rows.
            Assert.Empty(AudioController.Instance.ActiveAudioClip);
            Assert.Equal(0, UnityEngine.Object.FindObjectOfType<ButtomUIGood>().goodPanelBG[6].childCount);
        }

        [Fact]
        public void TriggersAreResizedTurnedCopiedDeletedAndTagged()
        {
            EnterFreeMode();
            Do("click Trigger_But", "wait 0.1");
            Place("TriggerPanel/TriggerWare", At(new Vector3(0, 18, 0)));
            var trigger = Placed("Trigger/触发器/TriggerWare");
            Assert.Equal("Trigger", trigger.tag);

            // 标签: 加一个, 重名和空名不加
            var attributes = UnityEngine.Object.FindObjectOfType<AttributeController>();
            Do("type AttributePanel/inputField door", "click AttributePanel/addAttribute");
            // The text with a space is refused as a duplicate of door, so only one tag is stored.
            Do("type AttributePanel/inputField do or", "click AttributePanel/addAttribute");
            Assert.True(Shown("tishi/chongfu"));
            // After 1.1 seconds the earlier notice is gone, and adding again shows the other
            // notice with nothing stored.
            Do("wait 1.1", "click AttributePanel/addAttribute");
            Assert.True(Shown("tishi/shuru"));
            Assert.Equal(new[] { "door" }, attributes.attributeStore);
            // The block editor's TriggerList mirrors the stored tags.
            Assert.Equal(new[] { "door" }, BlocklyUIManager.Instance.TriggerList);

            // 选中触发器: 标签框出现, 给它打开 door
            Do("press " + At(trigger), "release", "wait 0.6");
            Assert.True(Shown("AttributePanel/frame"));
            // Clicking the tag's inactive mark assigns door to the selected trigger and shows the
            // active mark.
            Do("click listBG/AttributeBG(Clone)/noActive");
            Assert.Equal("door", trigger.GetComponent<NameInit>().selfAttribute);
            Assert.True(Shown("listBG/AttributeBG(Clone)/active"));

            // 长按: 触发器的工具. 改大小: 按住它往右拖, 左边不动, 右边跟着走
            LongPress(trigger);
            Assert.True(Shown("Canvas/Edit/editModeTrigger"));
            // Closing the size editor brings back its open button; reopening it enables the drag
            // resize below.
            Do("click editModeTrigger/SizeOpen", "wait 0.1", "click sizeEditor/SizeClose");
            Assert.True(Shown("editModeTrigger/SizeOpen"));
            Do("click editModeTrigger/SizeOpen", "wait 0.1");
            Do("press " + At(trigger), "drag " + At(trigger) + " " + At(new Vector3(3, 18, 0)) + " 0.5", "release");
            Do("click editModeTrigger/True");
            Assert.True(trigger.transform.localScale.x > 1);
            // The left edge stays where it was. The trigger starts at x 0 with scale 1, so its
            // left edge is at -0.5, and a new scale s puts the centre at (s - 1) / 2. For s = 3
            // the centre is at 1, and the edge is still at 1 - 1.5 = -0.5.
            Assert.Equal(trigger.transform.localScale.x - 1, trigger.transform.position.x * 2, 3);

            // 转 90 度, 复制 (往 z 方向挪一个缩放的距离): 复制品也在地图上, 底部栏有它的一行
            Do("click editModeTrigger/Rotate");
            Assert.Equal(90f, trigger.transform.eulerAngles.y, 3);
            Do("click editModeTrigger/Copy", "wait 0.1");
            var copy = global::ObjectPool.ownObject.Last();
            Assert.Equal(trigger.name, copy.name);
            // The copy keeps the name, sits one scale length further along z and joins ObjectPool
            // as its last entry.
            Assert.Equal(trigger.transform.position + new Vector3(0, 0, trigger.transform.localScale.z), copy.transform.position);
            Do("click editModeTrigger/True", "click rightUI/JiMuBut", "wait 0.1");
            Assert.True(Shown("TriggerList/ButtomBG(Clone)[2]"));
            Do("click Canvas/buttom/back", "wait 0.1");
            LongPress(trigger);

            // 删掉触发器; 复制品 (也有 door) 不用存了再读就在地图上: 小明走进它就说话
            Do("click editModeTrigger/Delete", "wait 0.1");
            Assert.True(trigger == null);
            Assert.False(Shown("Canvas/Edit/editModeTrigger"));
            Assert.Equal(new[] { copy }, global::ObjectPool.ownObject);
            Do("click Charactor_But", "wait 0.1");
            // The character starts 6 units from the copy on z, and the program moves it after
            // level start. Entering a door-tagged trigger makes it speak, so the bubble shows that
            // the copy kept the tag.
            Place("CharactorPanel/XiaoMing", At(copy.transform.position + new Vector3(0, 0, -6)));
            Do("click rightUI/JiMuBut", "wait 0.1", "click CharactorList/ButtomBG(Clone)", "wait 0.1");
            Do("blocks <xml>" + Chain(B("DORRITOR.OnLevelStart"), B("DORRITOR.MoveStep", V("value", Num(12))))
                + Chain(B("DORRITOR.TriggerEnter", V("value", B("DORRITOR.TriggerList", F("value", "door")))), B("DORRITOR.SpeakBubble", F("VALUE", "进门"))) + "</xml>");
            Do("click rightUI/fullScreen", "click right/play", "wait 2");
            Assert.Equal("进门", Text("BubblePanel/bubble/text"));
            Do("click right/stop", "click right/exitFull", "click Canvas/buttom/back", "click Trigger_But", "wait 0.1");

            // 删掉标签
            Do("click listBG/AttributeBG(Clone)/delete", "wait 0.1");
            // Deleting the tag empties both the stored tags and the block editor's list.
            Assert.Empty(attributes.attributeStore);
            Assert.Empty(BlocklyUIManager.Instance.TriggerList);

            // 复制品跟地图一起保存, 读回来
            var at = copy.transform.position;
            Do("click Canvas/SaveBut", "wait 0.1", "click freeFaceSave/slot1", "type whetherSaveBG/name 门", "click whetherSaveBG/true", "wait 1");
            Do("click SaveResult/return", "click Over/quit", "click quitSelectBG/quit", "wait 3", "click CreatModelPanel/slot1", "wait 1");
            Assert.Equal(at, Placed("Trigger/触发器/TriggerWare").transform.position);
        }

        [Fact]
        public void TheTerrainBrushRaisesLowersFlattensAndPaints()
        {
            EnterFreeMode();
            Do("click Building_But", "wait 0.1");
            Place("BuildingPanel/House", At(new Vector3(30, 18, 0)));
            var house = Placed("Building/房子/House");
            var terrain = Terrain.activeTerrain;
            // height samples the terrain at a world x and z; the y passed in is 0.
            Func<float, float, float> height = (x, z) => terrain.SampleHeight(new Vector3(x, 0, z));
            // 一块地上的最高和最低 (每单位一个点)
            Func<float, float, float, float, float> max = (x0, z0, x1, z1) => Enumerable.Range((int)x0, (int)(x1 - x0) + 1).SelectMany(x => Enumerable.Range((int)z0, (int)(z1 - z0) + 1).Select(z => height(x, z))).Max();
            Func<float, float, float, float, float> min = (x0, z0, x1, z1) => Enumerable.Range((int)x0, (int)(x1 - x0) + 1).SelectMany(x => Enumerable.Range((int)z0, (int)(z1 - z0) + 1).Select(z => height(x, z))).Min();

            // 升高 (目标 0.5, 即 50), 笔刷半径 3: 按住房子所在的地方; 地面升起来 (相机斜着看, 笔刷随地面向相机这边移),
            // 不超过目标, 笔刷外 (远离相机那边) 不动; 地面变了的房子被删掉
            Do("click TerrainTools/Mount_But", "wait 0.1");
            Assert.True(Shown("BrushSize/brushSlider"));
            // The slider is set to brush radius 3 by typing into it, then the ground under the
            // house is held for 2 seconds.
            Do("type BrushSize/brushSlider 3", "press " + At(new Vector3(30, 18, 0)), "wait 2", "release", "wait 0.1");
            // hill is the highest point around the house; it rose above 20 but not past the target
            // 50.
            float hill = max(20, -10, 36, 6);
            Assert.InRange(hill, 20f, 50f);
            // Points 4 units away on the far side of the brush, (34, 0) and (30, 4), keep the
            // starting height 18.
            Assert.Equal(18f, height(34, 0), 3);
            Assert.Equal(18f, height(30, 4), 3);
            Assert.True(house == null);
            Assert.Empty(global::ObjectPool.ownObject);

            // 推平 (目标 0.18, 即 18): 在小山上按住, 按过的地方回到 18
            Do("click TerrainTools/Level_But", "wait 0.1", "press " + At(new Vector3(28, 20, -2)), "wait 3", "release");
            // Levelling pulls the top down at least 1 below the hill but not below 18, and the
            // pressed point ends near 18.
            Assert.InRange(max(20, -10, 36, 6), 18f, hill - 1);
            Assert.Equal(18f, height(28, -2), 1);

            // 降低 (目标 0): 地面往下, 不低于 0; 笔刷外 (靠相机那边) 不动
            Do("click TerrainTools/Water_But", "wait 0.1", "press " + At(new Vector3(-20, 18, 10)), "wait 2", "release");
            // Lowering leaves the region's lowest point between 0 and 16, at least 2 below the
            // start, while (-16, 10) keeps 18.
            Assert.InRange(min(-30, 5, -15, 20), 0f, 16f);
            Assert.Equal(18f, height(-16, 10), 3);

            // 贴图: 选沙子, 笔刷半径 10, 刷六秒 (贴图的权重一格两个单位); 笔刷外不变
            Do("click TerrainTools/Surface_But", "wait 0.1", "click Material/Sand", "type BrushSize/brushSlider 10", "press " + At(new Vector3(0, 18, -20)), "wait 6", "release");
            // Alphamap cell (75, 65) is world (0, -20) under a 150 offset with two units per cell:
            // (0 + 150) / 2 = 75 and (-20 + 150) / 2 = 65. There sand, layer 1, has full weight
            // and layer 0 has none. Cell (75, 55), world z -40, lies outside the radius-10 brush
            // and keeps full layer 0.
            var weights = terrain.terrainData.GetAlphamaps(75, 65, 1, 1);
            Assert.Equal(1f, weights[0, 0, 1], 2);
            Assert.Equal(0f, weights[0, 0, 0], 2);
            Assert.Equal(1f, terrain.terrainData.GetAlphamaps(75, 55, 1, 1)[0, 0, 0]);
        }

        [Fact]
        public void GridModeShowsTheGridTheSizeBoxesAndTheCameraView()
        {
            EnterFreeMode();
            Place("CharactorPanel/XiaoMing", At(new Vector3(0, 18, 0)));
            Do("click Trigger_But", "wait 0.1");
            Place("TriggerPanel/3D Camera", At(new Vector3(10, 18, 0)));
            var man = Placed("Charactor/小明/XiaoMing").GetComponent<NameInit>();
            var camera = Placed("Trigger/摄像机/3D Camera");
            // A placed 3D Camera becomes ObjectPool.objCamera, the field the constructor resets.
            Assert.Same(camera, global::ObjectPool.objCamera);
            var view = Camera.main.GetComponent<CameraView>();
            // DrawFrame is a private field of CameraView, read through reflection to see whether
            // the camera's view is being drawn.
            Func<bool> drawing = () => (bool)typeof(CameraView).GetField("DrawFrame", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);

            Do("click UI/WangGe", "wait 0.1");
            Assert.True(Shown("WangGeGrid"));
            Assert.True(man.goodSizeFather.activeSelf);
            // Grid mode shows each object's size box, and the character's colour is set to blue.
            Assert.Equal(Color.blue, man.nowColor);
            Assert.True(drawing());

            // A second click on the same button turns off the grid, the size boxes and the frame.
            Do("click UI/WangGe", "wait 0.1");
            Assert.False(Shown("WangGeGrid"));
            Assert.False(man.goodSizeFather.activeSelf);
            Assert.False(drawing());
        }

        [Fact]
        public void TheCameraIsMovedByTheGlobeTheDialAndTheFingers()
        {
            EnterFreeMode();
            var root = GameObject.Find("CameraRoot").transform;
            var zoom = GameObject.Find("CameraRoot/CameraPitch/CameraZoom").transform;
            var compass = GameObject.Find("CompassCamera").GetComponent<Camera>();
            // Projects a named object through the compass camera and rounds to whole pixels, which
            // gives the point that press and drag commands use for the globe and the dial.
            Func<string, string> onCompass = name =>
            {
                var p = compass.WorldToScreenPoint(GameObject.Find(name).transform.position);
                return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
            };

            // 地球: 按住往上拖, 相机架往后退 (高度不变), 地球跟着转
            var globe = GameObject.Find("Rotate").transform;
            var globeTurn = globe.rotation;
            string g = onCompass("Rotate");
            // Drags 100 pixels along y from the globe's centre; the rig moves back past z -1 while
            // keeping height 18.
            Do("press " + g, "drag " + g + " " + g.Split(' ')[0] + " " + (int.Parse(g.Split(' ')[1]) + 100) + " 0.5", "release");
            Assert.True(root.position.z < -1);
            Assert.Equal(18f, root.position.y);
            Assert.NotEqual(globeTurn, globe.rotation);
            Assert.True(Camera.main.GetComponent<CrontrollerCamera1>().enabled);

            // 转盘: 横着拖, 相机架转过来
            string w = onCompass("Wan");
            Do("press " + w, "drag " + w + " " + (int.Parse(w.Split(' ')[0]) + 60) + " " + w.Split(' ')[1] + " 0.3", "release");
            Assert.NotEqual(0f, root.eulerAngles.y);
            // The turn is undone so that the later two-finger twist is checked against a zero y
            // angle.
            root.rotation = Quaternion.identity;

            // 一根手指在地上拖: 相机架朝反方向平移
            var before = root.position;
            // A drag 200 pixels left from the centre moves the rig more than 1 unit along positive
            // x.
            Do("press 960 540", "drag 960 540 760 540 0.3", "release");
            Assert.True(root.position.x - before.x > 1);

            // 两根手指: 张开拉近, 扭转转向, 一起往上抬头
            float z = zoom.localPosition.z;
            // The fingers start 200 pixels apart and end 400 apart, so the zoom moves forward
            // along its local z.
            Do("drag2 860 540 1060 540 760 540 1160 540 0.3");
            Assert.True(zoom.localPosition.z > z);
            // The two fingers move 100 pixels in opposite vertical directions, which twists the
            // pair.
            Do("drag2 860 540 1060 540 860 440 1060 640 0.3");
            Assert.NotEqual(0f, root.eulerAngles.y);
            var pitch = GameObject.Find("CameraRoot/CameraPitch").transform;
            // Both fingers move 100 pixels the same way, which changes the pitch rather than the
            // heading.
            Do("drag2 860 540 1060 540 860 640 1060 640 0.3");
            Assert.NotEqual(0f, pitch.localEulerAngles.x);

            // 右栏的显示按钮: 侧栏滑出, 小地球的画面移到右边
            Do("click rightUI/ShowBut", "wait 0.5");
            // With the side panel out, the compass viewport starts at 0.7 of the width and the
            // panel sits at x 340; a second click restores the full viewport.
            Assert.Equal(new Rect(0.7f, 0, 1, 1), compass.rect);
            Assert.Equal(new Vector2(340, 0), GameObject.Find("Canvas/SidePanel").GetComponent<RectTransform>().anchoredPosition);
            Do("click rightUI/ShowBut", "wait 0.5");
            Assert.Equal(new Rect(0, 0, 1, 1), compass.rect);

            // 全屏: 编辑的界面收起, 右边只剩运行和退出全屏
            Do("click rightUI/fullScreen");
            Assert.False(Shown("Canvas/UI"));
            Assert.True(Shown("Canvas/right/exitFull"));
            Assert.True(UnityEngine.Object.FindObjectOfType<MoveTheCamera>().isFullScrene);
            Do("click right/exitFull");
            Assert.True(Shown("Canvas/UI"));
            // After leaving full screen, the run controls on the right are hidden again.
            Assert.False(Shown("Canvas/right"));
        }

        [Fact]
        public void ACameraObjectIsPreviewedAndMovedThroughItsCruiseControl()
        {
            EnterFreeMode();
            Do("click Trigger_But", "wait 0.1");
            Place("TriggerPanel/3D Camera", At(new Vector3(10, 18, 0)));
            var camera = Placed("Trigger/摄像机/3D Camera");
            // The camera object sits 1 unit above the pressed point, at y 19.
            Assert.Equal(new Vector3(10, 19, 0), camera.transform.position);
            Assert.NotNull(camera.GetComponent<CruiseCameraCtl>());
            Assert.True(Shown("CameraProjectionFollow/projection"));

            // 底部栏里它那一行的预览: 主相机到了它的镜头里
            Do("click rightUI/JiMuBut", "wait 0.1", "click TriggerList/ButtomCameraBG(Clone)/preview", "wait 0.1");
            // Preview reparents the main camera under the object's Body/Lens and sets
            // ObjectPool.isYuLan.
            Assert.Same(camera.transform.Find("Body/Lens"), Camera.main.transform.parent);
            Assert.True(global::ObjectPool.isYuLan);
            Assert.Equal(0f, Commands.Find("changeHight/slider").GetComponent<Slider>().value);

            // 方向键: 沿投影的朝向移一格; 升高一档 (高度范围 30 的十分之一); 滑条直接定高度
            Do("click directionKeyBackground/Up", "wait 0.1");
            // At this heading Up moves one unit along +z, and Right then moves one unit along +x.
            Assert.Equal(new Vector3(10, 19, 1), camera.transform.position);
            Do("click directionKeyBackground/Right", "wait 0.1");
            Assert.Equal(new Vector3(11, 19, 1), camera.transform.position);
            // The slider spans 30 units above the start of 19. Add moves one tenth, giving 19 + 3
            // = 22 at slider 0.1, and typing 0.5 gives 19 + 15 = 34.
            Do("click changeHight/Add", "wait 0.1");
            Assert.Equal(22f, camera.transform.position.y, 3);
            Assert.Equal(0.1f, Commands.Find("changeHight/slider").GetComponent<Slider>().value, 3);
            Do("type changeHight/slider 0.5");
            Assert.Equal(34f, camera.transform.position.y, 3);
            Do("click previewBackground/RotateRight");
            // Rotating the camera right by 90 also turns the projection to 90.
            Assert.Equal(90f, camera.transform.eulerAngles.y, 3);
            Assert.Equal(90f, CameraProjectionFollow.Instance.Y, 3);

            // 运行积木时隐藏其余的按钮, 停止后回来
            Do("click functionBG/Play");
            Assert.True(BlocklyUIManager.Instance.isPlayBlockly);
            // While blocks run, the direction keys are hidden.
            Assert.False(Shown("previewBackground/directionKeyBackground"));
            Do("click functionBG/Stop");
            Assert.False(BlocklyUIManager.Instance.isPlayBlockly);

            // 退出预览: 相机物体回到预览前, 主相机回到相机架上
            Do("click functionBG/Exit", "wait 0.1");
            // Exit returns the object to (10, 19, 0) despite the moves and puts the main camera
            // back at the origin of CameraZoom.
            Assert.Equal(new Vector3(10, 19, 0), camera.transform.position);
            Assert.Equal("CameraZoom", Camera.main.transform.parent.name);
            Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);
            Assert.False(global::ObjectPool.isYuLan);
            Do("click editModeCamera/confirm", "wait 0.1");
            // Confirming the camera edit ends long-press editing.
            Assert.False(Camera.main.transform.parent.parent.GetComponent<EditObjects>().isDownLongPrass);
        }

        [Fact]
        public void FreeMapsAreSavedToASlotLoadedBackAndDeleted()
        {
            EnterFreeMode();
            Place("CharactorPanel/XiaoMing", At(new Vector3(0, 18, 0)));
            Do("click Building_But", "wait 0.1");
            Place("BuildingPanel/House", At(new Vector3(10, 18, 6)));
            var man = Placed("Charactor/小明/XiaoMing");
            Do("press " + At(man), "release", "wait 0.6");
            Do("blocks <xml><block type=\"DORRITOR.MoveStep\" id=\"m\"/></xml>");   // 选中的物体: 编程界面 (网页) 上的积木
            LongPress(man);
            Do("click editMode/xuanzhuan/S", "click quedingquxiao/queding", "wait 0.1");
            Do("type AttributePanel/inputField door", "click AttributePanel/addAttribute");
            Do("click TerrainTools/Mount_But", "wait 0.1", "press " + At(new Vector3(-40, 18, 30)), "wait 1", "release", "click TerrainTools/Mount_But", "wait 0.1");
            // The sample point is one unit from the pressed spot, so it rose with the brush.
            float hill = Terrain.activeTerrain.SampleHeight(new Vector3(-41, 0, 29));
            Assert.True(hill > 19);

            // 保存: 选中的物体先取消选中; 选存档位 1, 起名字 (只留前 8 个字)
            var editObjects = Camera.main.transform.parent.parent.GetComponent<EditObjects>();
            Assert.Same(man, editObjects.nowObj);
            Do("click Canvas/SaveBut", "wait 0.1");
            // Opening save clears the selection before any slot is chosen.
            Assert.Null(editObjects.nowObj);
            // The nine-character name is cut to its first eight characters, as the saved map info
            // shows.
            Do("click freeFaceSave/slot1", "type whetherSaveBG/name 小明的新家和大房子", "click whetherSaveBG/true", "wait 1");
            Assert.True(Shown("SaveResult/SaveTextSucceeded"));
            // The server log records the save request with result code 0.
            Assert.Contains("POST /zhima/user/saveFreeBuilding -> 0", serverLog.ToString());
            Assert.Equal("小明的新家和大房", ProcessController.Instance.freeModelNames.mapInfos.Single().name);

            // 退出再进来: 存档位 1 有名字; 读它: 物体, 位置, 朝向, 代码, 标签, 地形都回来了
            Do("click SaveResult/return", "click Over/quit", "click quitSelectBG/quit", "wait 3");
            Assert.Equal("CodeZhiMA", Scene());
            // Back in the editor the pool is empty and the raised point reads 18 again, so the
            // objects and terrain seen next come only from loading the slot.
            Assert.Empty(global::ObjectPool.ownObject);
            Assert.Equal("小明的新家和大房", Commands.Find("CreatModelPanel/slot1/Text").GetComponent<Text>().text);
            Assert.Equal(18f, Terrain.activeTerrain.SampleHeight(new Vector3(-41, 0, 29)), 3);
            Do("click CreatModelPanel/slot1", "wait 1");
            Assert.False(Shown("Canvas/LoadingSavePanel"));
            man = Placed("Charactor/小明/XiaoMing");
            var house = Placed("Building/房子/House");
            Assert.Equal(new Vector3(0, 18, 0), man.transform.position);
            Assert.Equal(90f, man.transform.eulerAngles.y, 3);
            // The house is back at (10, 18, 6), which is map cell (160, 156) under the 150 offset,
            // so AddCheck below refuses that cell.
            Assert.Equal(new Vector3(10, 18, 6), house.transform.position);
            // The block code is stored as a JSON string, quoted and with its inner quotes escaped.
            Assert.Equal("\"<xml><block type=\\\"DORRITOR.MoveStep\\\" id=\\\"m\\\"/></xml>\"", man.GetComponent<CodeWorld.Blockly>().blocklyCode);
            Assert.Equal("小明", man.GetComponent<NameInit>().BG._name.text);
            Assert.Equal(new[] { "door" }, UnityEngine.Object.FindObjectOfType<AttributeController>().attributeStore);
            Assert.Equal(hill, Terrain.activeTerrain.SampleHeight(new Vector3(-41, 0, 29)), 3);
            // 读回来的物体占着地图
            Assert.False(global::MapController.Instance.AddCheck(null, new Vector3(160, 18, 156), 2, 2, ObjType.Person, ObjGeneralCategory.Charactor, out _, out _, out _));

            // 删除存档位 1
            Do("click Over/quit", "click quitSelectBG/quit", "wait 3", "click CreatModelPanel/slot1/delete", "click DeleteConfirmUI/confirm", "wait 1");
            Assert.Equal("删除成功", Commands.Find("DeleteResultMsg/Text").GetComponent<Text>().text);
            // Deletion returns slot 1 to its empty label and logs the delete request with result
            // 0.
            Assert.Equal("空位", Commands.Find("CreatModelPanel/slot1/Text").GetComponent<Text>().text);
            Assert.Contains("POST /zhima/user/deleteFreeModelMap -> 0", serverLog.ToString());
            Do("click DeleteResult/confirm");
            Assert.False(Shown("CreatModelPanel/DeleteResult"));
        }

        [Fact]
        public void AClassMapIsLoadedFromTheCourseAndSavedForTheStudent()
        {
            LogIn();
            EnterCourse();
            // 不选存档位; 课程的地图 (两个物体和代码, 投影朝向 90) 读进来了
            Assert.False(Shown("Canvas/CreatModelPanel"));
            Assert.False(Shown("Canvas/LoadingSavePanel"));
            var man = Placed("Charactor/小明/XiaoMing");
            Assert.Equal(new Vector3(5, 18, 5), man.transform.position);
            Assert.StartsWith("\"<xml><block type=\\\"DORRITOR.OnLevelStart\\\"", man.GetComponent<CodeWorld.Blockly>().blocklyCode);
            Assert.Equal(new Vector3(-10, 18, 12), Placed("Building/房子/House").transform.position);
            Assert.Equal(90f, CameraProjectionFollow.Instance.Y);
            // StudentCode is still null, so this map came from the course itself.
            Assert.Null(ProcessController.Instance.StudentCode);

            // 加一棵树, 保存: 存到这门课学生的代码
            Do("click Plant_But", "wait 0.1");
            Place("PlantPanel/Tree", At(new Vector3(-4, 18, -4)));
            Do("click Canvas/SaveBut", "wait 0.1");
            // Class mode offers its own save panel instead of the free-mode slots.
            Assert.True(Shown("SaveSelect/classFaceSave"));
            Do("click classFaceSave/save", "wait 1");
            Assert.True(Shown("SaveResult/SaveTextSucceeded"));
            Assert.Contains("POST /zhima/course/saveCodeForUser -> 0", serverLog.ToString());

            // 退出回到主城, 再进这门课: 三个物体
            Do("click SaveResult/return", "click Over/quit", "click quitSelectBG/quit", "wait 1");
            Assert.Equal("MajorCity", Scene());
            EnterCourse();
            // The course reopens with three objects, the two from the course plus the saved tree,
            // so the student's saved code is what gets loaded.
            Assert.Equal(3, global::ObjectPool.ownObject.Count);
            Assert.Equal(new Vector3(-4, 18, -4), Placed("Plant/大树/Tree").transform.position);
        }

        [Fact]
        public void AMoveByTheEditHandleIsUndone()
        {
            EnterFreeMode();
            Place("CharactorPanel/XiaoMing", At(new Vector3(0, 18, 0)));
            var man = Placed("Charactor/小明/XiaoMing");
            Do("press " + At(man), "release", "wait 0.6");

            // 编辑手柄 (代码里没有打开它的地方): 拖它的 x 轴, 物体沿 x 移动; 撤销回到原处
            Do("call GoodStat GoodStat.CreatMode Charactor/小明/XiaoMing|MOVE", "wait 0.1");
            var arrow = Commands.Find("Charactor/小明/XiaoMingMOVE/X");
            // The X arrow is dragged 5 world units along x.
            Do("press " + At(arrow), "drag " + At(arrow) + " " + At(arrow.transform.position + new Vector3(5, 0, 0)) + " 0.5", "release");
            Assert.True(man.transform.position.x > 1);
            // Undo puts the object back at the point where it was placed.
            Do("click UI/Undo");
            Assert.Equal(new Vector3(0, 18, 0), man.transform.position);
        }
    }
}
