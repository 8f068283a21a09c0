using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Ublockly.Tests
{
    public class SmallScriptsTests
    {
        /// <summary>
        /// GUI coordinates have their origin at the top left and screen coordinates at the bottom
        /// left, so y is flipped. For a height of 1080, guiY 35 becomes 1045. The button is held
        /// for one frame and released the next.
        /// </summary>
        static void Click(float guiX, float guiY)
        {
            Input.mousePosition = new Vector3(guiX, Screen.height - guiY, 0);
            Input.SetKey(KeyCode.Mouse0, true); Host.Step();
            Input.SetKey(KeyCode.Mouse0, false); Host.Step();
        }

        [Fact]
        public void SwapperButtonShowsTheNextCharacterAndWraps()
        {
            Host.Reset();
            Swapper1 first = null; Swapper2 second = null;
            var chars = new GameObject[3];
            Host.AddScene("s", () =>
            {
                for (int i = 0; i < 3; i++) chars[i] = new GameObject("c" + i);
                first = new GameObject("swapper1").AddComponent<Swapper1>();
                first.character = chars;
                second = new GameObject("swapper2").AddComponent<Swapper2>();
                // The second swapper gets a single character, so a click on its button wraps
                // straight back to index 0.
                second.character = new[] { new GameObject("other") };
            });
            Host.LoadScene(0);
            Host.Step();
            // Only the first character is active after the first frame.
            Assert.True(chars[0].activeSelf && !chars[1].activeSelf && !chars[2].activeSelf);

            Click(Screen.width - 35, 35);                 // 右上角的按钮
            Assert.Equal(1, first.index);
            Assert.True(!chars[0].activeSelf && chars[1].activeSelf);
            // A click just below the first button must not change its index.
            Click(Screen.width - 35, 100);                // 按钮下面
            Click(Screen.width - 110, 35);                // 第二个按钮
            Assert.Equal(1, first.index);
            // With one character, 0 + 1 wraps to 0, so the index is unchanged.
            Assert.Equal(0, second.index);
            Click(Screen.width - 35, 35);
            Click(Screen.width - 35, 35);
            // From index 1, two clicks give 2 and then 3, which wraps to 0 with three characters.
            Assert.Equal(0, first.index);
            Assert.True(chars[0].activeSelf && !chars[1].activeSelf && !chars[2].activeSelf);
        }

        [Fact]
        public void SwapMaterialsFollowsGameTime()
        {
            Host.Reset();
            ExampleSwapMaterials swap = null;
            // Shaderless materials are enough because only references are compared with
            // Assert.Same.
            var mats = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
            Host.AddScene("s", () =>
            {
                var go = new GameObject("swap");
                go.AddComponent<SpriteRenderer>();
                swap = go.AddComponent<ExampleSwapMaterials>();
                swap.materials = mats;
            });
            Host.LoadScene(0);
            Host.Run(0.5f);                               // 最后一帧 t=0.48
            Assert.Same(mats[1], swap.rend.sharedMaterial);
            Host.Run(0.52f);                              // t=1.0 -> 3 % 3 = 0
            // Run brings game time to 1.0 s; the extra Step gives the script one more frame so it
            // shows the material for that time.
            Host.Step();
            Assert.Same(mats[0], swap.rend.sharedMaterial);
        }

        [Fact]
        public void RotatePadTurnsTheRigOnADragAndClampsThePitch()
        {
            Host.Reset();
            ContrialRotate pad = null; GameObject rig = null, cam = null;
            Host.AddScene("s", () =>
            {
                rig = new GameObject("rig");
                var mid = new GameObject("mid"); mid.transform.SetParent(rig.transform);
                cam = new GameObject("cam"); cam.transform.SetParent(mid.transform);
                pad = new GameObject("pad").AddComponent<ContrialRotate>();
                pad.mycamera = cam;
            });
            Host.LoadScene(0);
            Host.Step();

            // The touch delta is set before the pointer goes down, but yaw stays at 0 for the next
            // two frames, so a press that has not moved past the threshold counts as a click.
            Input.SetTouches(new Touch { deltaPosition = new Vector2(50, 30), phase = TouchPhase.Moved });
            pad.OnPointerDown(new PointerEventData());
            Host.Step(2);                                 // 没有移动: 还是点击
            Assert.Equal(0f, rig.transform.eulerAngles.y, 3);
            Input.SetAxis("Mouse X", 3);
            Host.Step(3);                                 // 移动超过 5: 拖动
            Assert.Equal(5f, rig.transform.eulerAngles.y, 3);
            // 359 is a local pitch of -1 degree, as Unity reports Euler angles in 0 to 360.
            Assert.Equal(359f, cam.transform.localEulerAngles.x, 3);
            Input.SetTouches(new Touch { deltaPosition = new Vector2(0, -1000), phase = TouchPhase.Moved });
            Host.Step();
            // A touch delta of -1000 would push the pitch far past its limit, but it is clamped to
            // 30.
            Assert.Equal(30f, cam.transform.localEulerAngles.x, 3);
            pad.OnPointerUp(new PointerEventData());
            Host.Step();
            // Yaw stays at 5 after the pointer is released, so rotation stops with the drag.
            Assert.Equal(5f, rig.transform.eulerAngles.y, 3);
        }
    }
}
