/*
 * Drives the login and registration scenes with type, click and wait commands. It checks which
 * panel shows, which scene follows, the user id and what is kept in PlayerPrefs. Every test first
 * calls Start to load scene 0 and run 2.1 seconds. Verification codes are read from the server's
 * console log rather than hard-coded, so each flow that needs a code requests one first.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>
    /// 登录/注册场景: Player 的场景表从 Logo 开始, 用户的命令 (type, click, wait), 真的 HTTP 到进程内的 ApiServer.
    /// </summary>
    public class LoginTests : PlayerSession
    {

        public LoginTests()
        {
        }

        void Start()
        {
            Host.LoadScene(0);
            Host.Run(2.1f);
        }


        /// <summary>服务器控制台上给这个手机号的最新验证码.</summary>
        string CodeFor(string phone)
        {
            // Last picks the newest code when a phone has asked more than once; if no code was
            // logged for the phone, Last throws and the test fails.
            return Regex.Matches(serverLog.ToString(), "code for " + phone + ": (\\d+)").Cast<Match>().Last().Groups[1].Value;
        }

        [Fact]
        public void SavedCredentialsLogInFromTheStartPanel()
        {
            // With a stored phone and password the start panel shows instead of the login panel,
            // and its start button logs in with them.
            PlayerPrefs.SetString("accountPhone", "13800000001");
            PlayerPrefs.SetString("pwd", "abc123");
            Start();
            Assert.True(Shown("Canvas/StartPanel"));
            Assert.False(Shown("Canvas/LoginPanel"));

            Do("click Canvas/StartPanel/startButton", "wait 1");
            Assert.Equal("Loading", Scene());
            Assert.Equal("10001", ProcessController.Instance.UserId);
        }

        [Fact]
        public void PasswordLoginGoesOnOrShowsNotRegisterOrError()
        {
            Start();
            Assert.True(Shown("Canvas/LoginPanel"));
            Do("click LoginPanel/Login", "click RegisterPanel/pwdMode");

            // An unknown number opens NotRegisterPanel. A wrong password opens ErrorPanel and
            // stays in the Login scene. The phone field keeps its text, so the last try retypes
            // only the password.
            Do("type pwdPanel/pwdMobNum 13811112222", "type pwdPanel/pwdValue abc123", "click pwdPanel/login", "wait 1");
            Assert.True(Shown("Canvas/NotRegisterPanel"));
            Do("click NotRegisterPanel/exit");

            Do("type pwdPanel/pwdMobNum 13800000001", "type pwdPanel/pwdValue abc124", "click pwdPanel/login", "wait 1");
            Assert.True(Shown("Canvas/ErrorPanel"));
            Do("click ErrorPanel/back");
            Assert.Equal("Login", Scene());

            Do("type pwdPanel/pwdValue abc123", "click pwdPanel/login", "wait 1");
            Assert.Equal("Loading", Scene());
            // A password login stores the password in PlayerPrefs, which the saved-credentials
            // test relies on.
            Assert.Equal("abc123", PlayerPrefs.GetString("pwd"));
        }

        [Fact]
        public void CodeLoginCountsDownAndChecksTheCode()
        {
            Start();
            Do("click LoginPanel/Login", "click RegisterPanel/vcMode", "type vcPane/vcMobNum 13700000000", "click vcPane/getCode", "wait 1");
            Assert.True(Shown("Canvas/NotRegisterPanel"));
            // The countdown runs even for an unregistered number. Ten seconds after the request
            // the button is disabled and reads 49s, and 51 more seconds enable it again.
            Do("click NotRegisterPanel/exit", "wait 9");
            var getCode = GameObject.Find("Canvas/RegisterPanel/vcPane/getCode");
            Assert.False(getCode.GetComponent<Button>().interactable);
            Assert.Equal("49s", getCode.GetComponentInChildren<Text>().text);
            Do("wait 51");
            Assert.True(getCode.GetComponent<Button>().interactable);

            // A wrong code such as 000000 opens ErrorPanel; after backing out, the code taken from
            // the server log logs in.
            Do("type vcPane/vcMobNum 13800000002", "click vcPane/getCode", "wait 1", "type vcPane/vcCode 000000", "click vcPane/login", "wait 1");
            Assert.True(Shown("Canvas/ErrorPanel"));
            Do("click ErrorPanel/back", "type vcPane/vcCode " + CodeFor("13800000002"), "click vcPane/login", "wait 1");
            Assert.Equal("Loading", Scene());
            // 验证码不当密码存下: 下次打开不拿它自动登录
            Assert.Equal("", PlayerPrefs.GetString("pwd"));
            // Running Start again with no stored password lands on the login panel, not the start
            // panel.
            Start();
            Assert.True(Shown("Canvas/LoginPanel"));
        }

        [Fact]
        public void ForgottenPasswordIsResetThenLogsIn()
        {
            Start();
            // To reset a forgotten password, the user requests a code, enters it and sets a new
            // password twice. The flow then returns to RegisterPanel, where the new password logs
            // in.
            Do("click LoginPanel/Login", "click RegisterPanel/forget", "type PwdFindPanel/vcMobNum 13800000001", "click PwdFindPanel/getCode", "wait 1");
            Do("type PwdFindPanel/vcCode " + CodeFor("13800000001"), "click PwdFindPanel/next", "wait 1");
            Do("type PwdReset/password newpass1", "type PwdReset/verifyPassword newpass1", "click PwdReset/confirm", "wait 1");
            Assert.True(Shown("Canvas/RegisterPanel"));

            Do("click RegisterPanel/pwdMode", "type pwdPanel/pwdMobNum 13800000001", "type pwdPanel/pwdValue newpass1", "click pwdPanel/login", "wait 1");
            Assert.Equal("Loading", Scene());
        }

        [Fact]
        public void NewRegistrationInThreeStepsGoesOnToLoading()
        {
            Start();
            Do("click LoginPanel/Login", "click RegisterPanel/register", "type NewRegisterPanel/vcMobNum 13912345678", "click NewRegisterPanel/getCode", "wait 1");
            Do("type NewRegisterPanel/vcCode " + CodeFor("13912345678"), "click NewRegisterPanel/next", "wait 1");
            // A confirmation that differs from the password shows veruftHint at once, before
            // anything is submitted.
            Do("type NewRegPwdSetPanel/password mypass9", "type NewRegPwdSetPanel/verifyPassword mypass8");
            Assert.True(Shown("Canvas/NewRegPwdSetPanel/veruftHint"));
            Do("type NewRegPwdSetPanel/verifyPassword mypass9", "click NewRegPwdSetPanel/next");
            Do("type NewegInfoPanel/nickname 小刚", "click NewegInfoPanel/woman", "click NewegInfoPanel/confirm", "wait 1");
            Assert.Equal("Loading", Scene());
            // The new account gets id 10003, and unlike a code login its password is kept.
            Assert.Equal("10003", ProcessController.Instance.UserId);
            Assert.Equal("mypass9", PlayerPrefs.GetString("pwd"));
        }

        [Fact]
        public void TooShortPhoneShowsTheHintAndSendsNothing()
        {
            Start();
            // A five-digit number shows the hint under the field and no sendValidationCode request
            // reaches the server; typing a full number hides the hint again.
            Do("click LoginPanel/Login", "click RegisterPanel/vcMode", "type vcPane/vcMobNum 13800", "click vcPane/getCode", "wait 1");
            Assert.True(Shown("Canvas/RegisterPanel/vcPane/vcMobNum/hintText"));
            Assert.DoesNotContain("sendValidationCode", serverLog.ToString());
            Do("type vcPane/vcMobNum 13800000002");
            Assert.False(Shown("Canvas/RegisterPanel/vcPane/vcMobNum/hintText"));
        }
    }
}
