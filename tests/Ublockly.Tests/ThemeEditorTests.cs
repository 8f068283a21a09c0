/*
 * Scenario tests for the theme editor, built on PlayerSession without a server and failing on any
 * logged exception. Each test loads the ThemeEditor scene and drives it with user commands: click,
 * press, drag, release, wait, gyro and call. It then counts placed clones by name and checks
 * positions and what is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>
    /// 旧的主题编辑器 (ThemeEditor, UiManager): 从 Player 的场景表加载, 用户的命令 (点按钮, 按, 拖, 松开, 转手机).
    /// </summary>
    public class ThemeEditorTests : PlayerSession
    {

        /// <summary>
        /// base(false) starts no server and leaves PlayerPrefs as they are.
        /// </summary>
        public ThemeEditorTests() : base(false)
        {
            failOn = new[] { LogType.Exception };
            SceneManager.LoadScene("ThemeEditor");
            // One Step lets the loaded scene's objects exist before the first command looks them
            // up.
            Host.Step();
        }

        /// <summary>
        /// Matches exact names on every Transform, unlike Commands.Find, which takes a path.
        /// </summary>
        static GameObject[] All(string name) { return GameObject.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }

        [Fact]
        public void ThemesShowTheirGoodsAndBuildingsArePlacedOncePerPress()
        {
            Do("click 小言的家");
            Assert.True(Shown("CreatePanel/HomeGoods/Dog/on"));   // 默认选中的是第 7 个
            Assert.False(Shown("CreatePanel/CityGoods"));
            Do("click 大城市");
            Assert.False(Shown("CreatePanel/HomeGoods"));
            Assert.True(Shown("CreatePanel/CityGoods/Building/on"));
            // One drag across the ground yields exactly one building standing at y 0, because
            // buildings are placed once per press rather than along the drag.
            Do("drag 700 400 1200 400 0.5", "release");
            var building = Assert.Single(All("Building(Clone)"));
            Assert.Equal(0f, building.transform.position.y);
        }

        [Fact]
        public void DragPlacingStopsAtTwentyAnimals()
        {
            Do("click 小言的家", "drag 300 300 1600 300 1", "release");
            // The drag would lay many dogs, but the count stops at 20.
            Assert.Equal(20, All("Dog(Clone)").Length);
            Do("click HomeGoods/Cat", "drag 300 600 1600 600 1", "release");
            // Cats still get none after 20 dogs, so the cap of 20 covers animals together; trees
            // are not capped and pass 20.
            Assert.Empty(All("Cat(Clone)"));
            Do("click HomeGoods/Tree", "drag 300 600 1600 600 1", "release");
            Assert.True(All("Tree(Clone)").Length > 20);
        }

        [Fact]
        public void AnimalsAreDeletedLiftedTurnedAndRegrounded()
        {
            Do("click 小言的家", "press 700 300", "release", "press 960 300", "release");
            var dogs = All("Dog(Clone)");
            Assert.Equal(2, dogs.Length);
            // The presses at 700 and 960 land on either side of world x -5, which tells the two
            // dogs apart.
            GameObject gone = dogs.First(d => d.transform.position.x < -5), dog = dogs.First(d => d.transform.position.x > -5);
            var start = dog.transform.position;

            // 点中一只, 删掉 (最后按的是它): 少一只, 又能放一只
            Do("click Tools/move", "press " + At(gone.transform.position), "release", "click delete", "wait 0.1");
            // A deleted Unity object compares as false.
            Assert.False(gone);

            // 移动手柄: 点中另一只, 把 Y 轴 (露在狗上面的一段) 往上拖
            Do("press " + At(dog.transform.position), "release");
            var y = Assert.Single(All("Y"));
            var grip = At(y.transform.position + Vector3.up * 1.5f);
            // Builds the drag target from the grip string: for grip "500 400" it drags to "500
            // 460", 60 pixels up, since screen y grows upward.
            Do("press " + grip, "drag " + grip + " " + grip.Split(' ')[0] + " " + (int.Parse(grip.Split(' ')[1]) + 60), "release");
            Assert.True(dog.transform.position.y > start.y + 1);
            // 旋转手柄: 同样拖 Y 轴, 狗转了
            float yaw = dog.transform.eulerAngles.y;
            Do("click Tools/rotate");
            y = Assert.Single(All("Y"));
            grip = At(y.transform.position + Vector3.up * 1.5f);
            Do("press " + grip, "drag " + grip + " " + grip.Split(' ')[0] + " " + (int.Parse(grip.Split(' ')[1]) + 30), "release");
            // Compared to one decimal place, so only a real turn counts.
            Assert.NotEqual(yaw, dog.transform.eulerAngles.y, 1);

            // 空闲时松手: 物体落回地面 (点到的地面下 1.5; 删掉的那只不再刷新)
            Do("click Left/transform", "press 100 100", "release");
            // x and z return to where the dog was placed, and y drops to 1.5 below the ground
            // point.
            Assert.Equal(new Vector3(start.x, -1.5f, start.z), dog.transform.position);

            Do("click HomeGoods/Dog", "drag 300 300 1600 300 1", "release");
            // Deleting one dog freed a place, so the drag fills back up to 20 in total.
            Assert.Equal(20, All("Dog(Clone)").Length);
        }

        [Fact]
        public void VRPutsThePlayerOnTheStartPointAndGazeMovesHim()
        {
            Do("click 小言的家", "click HomeGoods/InitialPoint", "press 960 170", "release", "click HomeGoods/Point", "press 960 480", "release");
            var start = Commands.Find("Other/InitialPoint");
            var point = Assert.Single(All("Point(Clone)"));

            Do("click VR");
            var gvr = GameObject.Find("GvrMain");
            Assert.NotNull(gvr);
            Assert.False(Shown("UI Camera") || Shown("Main Camera"));
            Assert.True(Shown("Aim"));
            // The player stands 4.5 units above the start point, and the marker itself is hidden.
            Assert.Equal(start.transform.position + Vector3.up * 4.5f, gvr.transform.position);
            Assert.False(start.activeSelf);

            // 看着传送点两秒: 站到它上面
            Do("gyro 7 0 0", "wait 2.5");
            Assert.Equal(point.transform.position + Vector3.up * 4.5f, gvr.transform.position);
            Assert.True(start.activeSelf);
            Assert.False(point.activeSelf);

            // 屏幕上的摇杆: 按住往右拖出 I2, GvrMain 往右走 (每秒 40); 松开, 摇杆回到 I2 里, 停下
            var stand = gvr.transform.position;
            // The joystick handlers are called explicitly beside the raw press and drag, so the
            // knob gets its begin, drag and end events.
            Do("press 200 200", "call knob JoyStick.OnBeginDrag 200,200", "drag 200 200 260 200 0.1", "call knob JoyStick.OnDrag 260,200", "wait 0.1",
               "release", "call knob JoyStick.OnEndDrag 200,200", "wait 1");
            Assert.Equal(stand.x + 6.4f, gvr.transform.position.x, 3);
            // A drag straight to the right moves the player along x only; z is compared exactly.
            Assert.Equal(stand.z, gvr.transform.position.z);

            Do("click VRUI/exit");
            Assert.False(gvr.activeSelf);
            Assert.True(Shown("UI Camera/Canvas") && Shown("Main Camera"));
            Assert.False(Shown("Aim"));
        }

        [Fact]
        public void AVoiceNoteIsRecordedForAsLongAsItIsHeldAndPlayed()
        {
            Do("click 小言的家", "click HomeGoods/VoiceNote", "press 960 300", "release");
            // The voice note's root object is the grandparent of its UI/Panel0.
            var note = Commands.Find("UI/Panel0").transform.parent.parent.gameObject;
            Assert.False(Shown("BGM"));
            Do("press 700 300", "release");   // 录音的界面开着: 不再放
            // A press while the recording panel is open places no second note, so exactly one
            // MicPhoneScripts exists.
            Assert.Single(GameObject.FindObjectsOfType<MicPhoneScripts>());

            Do("click UI/Panel0/confirm", "wait 0.6", "press 960 540", "wait 5", "release");
            Assert.True(Shown("UI/Panel2"));
            var source = note.GetComponent<AudioSource>();
            // The clip is 20 s long even though the press was held for 5 s.
            Assert.Equal(20f, source.clip.length);
            Assert.Equal(0.75f, Commands.Find("UI").GetComponentInChildren<UnityEngine.UI.Slider>(true).value, 2);

            Do("click Panel2/play", "wait 5.9");
            Assert.True(source.isPlaying);
            Do("wait 0.2");
            // Still playing at 5.9 s and stopped by 6.1 s, which fits the 5 s hold plus one
            // second.
            Assert.False(source.isPlaying);   // 录了多久放多久, 再加一秒

            Do("click Panel2/finish", "wait 5");
            Assert.False(Shown("UI/Panel2"));
            Assert.True(Shown("BGM"));
            // After finish, the note can no longer be moved.
            Assert.False(note.GetComponent<LE_LevelEditor.Core.LE_Object>().IsMovable);
        }
    }
}
