/*
 * Tests scripts that no scene contains yet. Each test resets Host, builds its GameObjects by hand,
 * and drives them with Player commands such as wait, key and call. Do records every log message
 * raised while its commands run, for assertions on failure logs. Speech keys must log the failures
 * of an unreachable service, recording must stop and open the share screen on a schedule, and the
 * share test buttons must report a device without share apps.
 */
using System.Collections.Generic;
using System.IO;
using cn.sharesdk.unity3d;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>
    /// 语音识别的按键, 录像和分享. 还没有场景放这些脚本: 它们在玩家循环里的物体上, 由 Player 的命令操作.
    /// </summary>
    public class SpeechShareTests
    {
        /// <summary>
        /// TextWriter.Null discards the commands' own output; only Unity log messages are checked.
        /// </summary>
        readonly Commands commands = new Commands(TextWriter.Null);
        readonly List<string> logs = new List<string>();

        void Do(params string[] lines)
        {
            // The handler is attached only while commands run, so logs from Host.Reset and setup
            // are not captured. The finally removes it even when a command throws.
            Application.LogCallback onLog = (c, s, t) => logs.Add(c);
            Application.logMessageReceived += onLog;
            try { foreach (var l in lines) commands.Run(l); }
            finally { Application.logMessageReceived -= onLog; }
        }

        [Fact]
        public void SpeechRecognitionKeysLogTheUnreachableService()
        {
            Host.Reset();
            new GameObject("Asr").AddComponent<AsrFunction>();
            Do("wait 0.1", "key Z", "wait 3", "key X", "wait 0.1");
            Assert.Contains(logs, l => l.StartsWith("取语音令牌失败"));
            Assert.Contains(logs, l => l.StartsWith("语音识别失败"));
            // The last logged message is checked, so this message must come after both failure
            // logs.
            Assert.Equal("未识别到声音", logs[logs.Count - 1]);
        }

        [Fact]
        public void StartShareRecordsTenSecondsThenOpensTheShareScreen()
        {
            Host.Reset();
            var go = new GameObject("Share");
            var share = go.AddComponent<StartShare>();
            share.VD = go.AddComponent<VideoDirector>();
            share.selectFenXiang = new GameObject("selectFenXiang");
            share.all = new GameObject("all");
            // After 9.5 s recording is still running. At 10.1 s it has stopped, and the share
            // screen appears between 10.1 and 10.6 s. The yaw of all is near 95 at 9.5 s and near
            // 100 at 10.6 s.
            Do("wait 0.1", "call Share StartShare.StartLuZhi", "wait 9.5");
            Assert.False(share.selectFenXiang.activeSelf);
            Assert.False(share.VD.recStopped);
            Assert.InRange(share.all.transform.eulerAngles.y, 94f, 96f);
            Do("wait 0.6");
            Assert.True(share.VD.recStopped);
            Assert.False(share.VD.shareShown);
            Do("wait 0.5");
            Assert.True(share.VD.shareShown);
            Assert.InRange(share.all.transform.eulerAngles.y, 99f, 101f);
        }

        [Fact]
        public void ShareTestButtonsAnswerAsADeviceWithoutShareApps()
        {
            Host.Reset();
            var go = new GameObject("ShareTest");
            var test = go.AddComponent<AndroidVideoShreTest>();
            test.sharSdk = go.AddComponent<ShareSDK>();
            test.userMessage = new GameObject("userMessage").AddComponent<Text>();
            test.errorLeg = new GameObject("errorLeg").AddComponent<Text>();
            Do("wait 0.1", "call ShareTest AndroidVideoShreTest.OnShareClick");
            // Each call is checked right after it runs, with no wait, so the texts are set within
            // the call's own frame.
            Assert.Equal("尝试分享", test.userMessage.text);
            Assert.Equal("分享失败 code=没有可以分享的应用", test.errorLeg.text);
            Do("call ShareTest AndroidVideoShreTest.OnAuthClick");
            Assert.Equal("fail!error code=QQ 客户端未安装", test.errorLeg.text);
            Do("call ShareTest AndroidVideoShreTest.ShowAuthClick");
            Assert.Equal("还没有使用QQ进行登陆", test.userMessage.text);
        }
    }
}
