/*
 * Starts the editor HTTP server on a free loopback port and posts JSON to its /app/ controllers,
 * checking each reply's status, content type and payload. The fixtures are built before the server
 * starts. They are a logic with a variable, an argument, a Main state and a function, plus a
 * linked library holding a function and a custom data type. The logic is registered under its
 * serial number, and block XML is saved for the state, the function and the custom type, so the
 * load controllers have something to return. The server is stopped in a finally block, so it stops
 * even when an assertion fails.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SimpleJSON;
using Ublockly;
using UblocklyEditor.Http;
using UnityEngine;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>网页积木编辑器经 HTTP 问编辑器接口.</summary>
    public class EditorApiTests
    {
        /// <summary>
        /// One client is shared by all requests, the usual way to use HttpClient instead of
        /// creating one per call.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Port 0 makes the OS choose an unused loopback port, and the listener is stopped right
        /// after reading it so the server can bind that number.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public async Task EveryControllerAnswersOverHttp()
        {
            Host.Reset();
            var lib = ScriptableObject.CreateInstance<UFunctionLibrary>();
            lib.name = "MyLib";
            var cdt = new CustomDataType { Name = "Point", JsonString = "[{\"name\":\"x\",\"type\":{\"name\":\"System.Single\"}}]" };
            lib.AddCustomDataType(cdt);
            var libFunc = ScriptableObject.CreateInstance<UFunction>();
            libFunc.name = libFunc.Name = "len";
            libFunc.ReturnTypeFullName = "System.Single";
            libFunc.AddArgument("s", "System.String");
            libFunc.BindLibrary = lib;
            lib.AddFunction(libFunc);
            var logic = Logics.Make("Editor", Logics.Vars("hp", "System.Single"), ("Main", ""));
            logic.FuncitonLibs.Add(lib);
            var arg = ScriptableObject.CreateInstance<ArgumentInfo>();
            arg.Name = "speed";
            arg.TypeName = "System.Single";
            logic.AddArgument(arg);
            var func = ScriptableObject.CreateInstance<UFunction>();
            func.name = func.Name = "jump";
            func.AddArgument("h", "System.Single");
            func.BindLogic = logic;
            logic.AddFunction(func);
            // Registering the logic lets requests that carry logic.GetSN() resolve to it; the last
            // request, with an SN that was never registered, is expected to answer 500.
            UBlocklyManager.GetSNManager().Check().SetObject(logic);
            string stateSN = logic.GetStateByName("Main").GetSN();
            // 编辑器存下的积木 XML (.usrc)
            HttpUtil.SaveData(logic.GetSN(), stateSN, "<xml>state</xml>");
            // The function's XML is keyed by its own SN twice, and the custom type's XML by
            // library SN then type SN, which matches the ids the load requests below send.
            HttpUtil.SaveData(func.GetSN(), func.GetSN(), "<xml>func</xml>");
            HttpUtil.SaveData(lib.GetSN(), cdt.GetSN(), "<xml>cdt</xml>");

            var server = HttpServer.Start(FreePort());
            try
            {
                string url = "http://127.0.0.1:" + server.Port + "/app/";
                // Every controller call below goes through this helper, so each one also asserts a
                // 200 status and a JSON content type before the body is parsed.
                async Task<JSONNode> Post(string path, string json)
                {
                    var r = await client.PostAsync(url + path, new StringContent(json, Encoding.UTF8, "application/json"));
                    Assert.Equal(HttpStatusCode.OK, r.StatusCode);
                    Assert.Equal("application/json", r.Content.Headers.ContentType.MediaType);
                    return JSON.Parse(await r.Content.ReadAsStringAsync());
                }
                // An unclosed JSON object holding the logic SN; callers append either a closing
                // brace or further fields and then the brace.
                string L = "{\"logic\":\"" + logic.GetSN() + "\"";

                // actionType 0 stores the block text and answers result 1; actionType 1 returns
                // the stored text, so the second call reads what the first stored.
                Assert.Equal(1, (await Post("BlockCopyOrPaste", "{\"actionType\":0,\"BlockText\":\"<xml>copied</xml>\"}"))["result"].AsInt);
                Assert.Equal("<xml>copied</xml>", (await Post("BlockCopyOrPaste", "{\"actionType\":1}"))["BlockText"].Value);
                // BlocklyBlocks is fetched with GET and returns JavaScript block definitions
                // rather than JSON, so it does not go through Post.
                var js = await client.GetAsync(url + "BlocklyBlocks");
                Assert.Equal("application/javascript", js.Content.Headers.ContentType.MediaType);
                Assert.Contains("Blockly.Blocks[\"Ublockly.Block.SendMessage\"]", await js.Content.ReadAsStringAsync());
                Assert.Contains("{\"fullname\":\"System.Single\",\"name\":\"Number\"}", (await Post("GetTypes", "{}"))["types"].ToString());
                // The pair is ordered: a SendMessage block may go where a Command is expected, but
                // the reverse check is false.
                Assert.True((await Post("CheckType", "[\"Ublockly.Block.SendMessage\",\"Ublockly.Command\"]"))["checkResult"].AsBool);
                Assert.False((await Post("CheckType", "[\"Ublockly.Command\",\"Ublockly.Block.SendMessage\"]"))["checkResult"].AsBool);
                Assert.Equal("<xml>cdt</xml>", (await Post("CustomDataTypeXmlLoad", "{\"library\":\"" + lib.GetSN() + "\",\"cdt\":\"" + cdt.GetSN() + "\"}"))["xml"].Value);
                // The custom type's JsonString comes back parsed under definition, so field x
                // appears as an object with a name.
                var cdts = (await Post("CustomDataTypesLoad", L + "}"))["cdts"];
                Assert.Equal("Point", cdts[0]["name"].Value);
                Assert.Equal("x", cdts[0]["definition"][0]["name"].Value);
                Assert.Equal(1, (await Post("FileSave", "{\"filePath\":\"UblocklyData/files/\",\"fileName\":\"a.xml\",\"content\":\"<xml>saved</xml>\"}"))["result"].AsInt);
                Assert.Equal("<xml>saved</xml>", (await Post("FileLoad", "{\"filePath\":\"UblocklyData/files/\",\"fileName\":\"a.xml\"}"))["content"].Value);
                Assert.True(Guid.TryParse((await Post("GetNewSN", "{}"))["SN"].Value, out _));
                // Type info is built for a Unity type: each method carries a ShowName with its
                // parameter types, and each field carries a name and a full type name.
                var info = await Post("GetTypeInfo", "{\"typeFullname\":\"UnityEngine.Vector3\"}");
                Assert.Contains("\"ShowName\":\"Scale(UnityEngine.Vector3)\"", info["Methods"].ToString());
                Assert.Contains("{\"Name\":\"x\",\"Type\":\"System.Single\"", info["Fields"].ToString());
                var libs = (await Post("ListAllLibraries", "{}"))["libs"].ToString();
                Assert.Contains("\"SN\":\"" + lib.GetSN() + "\",\"Name\":\"MyLib\",\"Functions\":[{\"SN\":\"" + libFunc.GetSN() + "\",\"Name\":\"len\"", libs);
                Assert.Contains("\"CustomTypes\":[{\"SN\":\"" + cdt.GetSN() + "\",\"Name\":\"Point\"", libs);
                // isArray and allowNull are false for a plain argument, and typeShowName maps
                // System.Single to Number, as GetTypes does.
                Assert.Equal("{\"name\":\"speed\",\"type\":\"System.Single\",\"isArray\":false,\"allowNull\":false,\"typeShowName\":\"Number\"}",
                    (await Post("LogicArguments", L + "}"))["arguments"][0].ToString());
                Assert.Equal("{\"name\":\"hp\",\"type\":\"System.Single\",\"typeShowName\":\"Number\"}", (await Post("LogicVariables", L + "}"))["variables"][0].ToString());
                // For this logic the dropdown holds a single pair of empty strings.
                Assert.Equal("[[\"\",\"\"]]", (await Post("RefreshDropdown", L + ",\"blockTypeName\":\"Ublockly.Block.CallChainBlock\",\"fieldName\":\"METHOD_FULLNAME\"}"))["options"].ToString());
                Assert.Equal("<xml>state</xml>", (await Post("StateXmlLoad", L + ",\"state\":\"" + stateSN + "\"}"))["xml"].Value);
                Assert.Equal("[{\"name\":\"h\",\"type\":\"System.Single\",\"typeShowName\":\"Number\"}]",
                    (await Post("UFunctionArguments", L + ",\"function\":\"" + func.GetSN() + "\"}"))["arguments"].ToString());
                Assert.Equal("System.Single", (await Post("UFunctionInfoGet", "{\"library\":\"" + lib.GetSN() + "\",\"function\":\"" + libFunc.GetSN() + "\"}"))["ReturnTypeFullName"].Value);
                // Logic functions come before library functions, and each is tagged with its owner
                // under Logic or Library.
                var funcs = (await Post("UFunctionList", L + "}"))["functions"];
                Assert.Equal("jump", funcs[0]["name"].Value);
                Assert.Equal("Editor", funcs[0]["Logic"].Value);
                Assert.Equal("MyLib", funcs[1]["Library"].Value);
                Assert.Equal("s", funcs[1]["args"][0]["name"].Value);
                Assert.Equal("<xml>func</xml>", (await Post("UFunctionXmlLoad", "{\"function\":\"" + func.GetSN() + "\"}"))["xml"].Value);

                // An unknown route answers 404, and a logic SN that does not resolve makes the
                // controller answer 500.
                Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsync(url + "Nothing", new StringContent("{}"))).StatusCode);
                Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsync(url + "LogicArguments", new StringContent("{\"logic\":\"none\"}"))).StatusCode);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
