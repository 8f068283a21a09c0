// Stand-in of the app's HTTP API server: the /zhima/user endpoints the login screens call, state in memory from a data file (the hub's endpoints in ServerHub.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ApiServer
{
    /// <summary>
    /// 应用服务器的替身. 回复都是 {status, msg, ...}: 0 成功, -1 / -2 / -3 各种失败, 与应用读的一致.
    /// 验证码每次请求新生成, 打印在控制台上 (代替短信).
    /// </summary>
    public partial class Server
    {
        public class User
        {
            public string userId { get; set; }
            public string phone { get; set; }
            public string pwd { get; set; }
            public string nickname { get; set; }
            public string sex { get; set; }
            public string name { get; set; }
            public string picUrl { get; set; }
        }
        partial class Data { public List<User> users { get; set; } = new List<User>(); }

        class Session
        {
            public string userId;
            /// <summary>用验证码验证过的手机号和验证码用途 ("1" 登录, "2" 找回密码, "3" 注册).</summary>
            public string phone, option;
            /// <summary>本会话最近取过题目的课程 (提交作业时交的是它的作业).</summary>
            public string homeworkCourse;
        }
        class Code { public string code, option; public DateTime expires; }

        /// <summary>程序目录下随程序发布的数据文件.</summary>
        public static string DataFile { get { return Path.Combine(AppContext.BaseDirectory, "data.json"); } }

        /// <summary>控制台 (验证码和每个请求打印在这里).</summary>
        public TextWriter Log = Console.Out;

        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly Dictionary<string, Code> codes = new Dictionary<string, Code>();
        readonly object gate = new object();
        HttpListener listener;

        public Server(string dataFile)
        {
            var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile));
            foreach (var u in data.users) users[u.phone] = u;
            hub = data;
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop()
        {
            try { listener?.Stop(); listener?.Close(); } catch (ObjectDisposedException) { }
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Handle(ctx); }
                catch (Exception ex)
                {
                    Log.WriteLine("! " + ex.Message);
                    try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var resp = ctx.Response;
            string body;
            using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            var args = Arguments(req, body);
            JsonObject reply;
            lock (gate)
            {
                var session = SessionOf(req.Headers["Cookie"], resp);
                reply = Answer(req.Url.AbsolutePath, args, session);
            }
            if (reply == null)
            {
                Log.WriteLine(req.HttpMethod + " " + req.Url.PathAndQuery + " -> 404");
                resp.StatusCode = 404;
                resp.Close();
                return;
            }
            Log.WriteLine(req.HttpMethod + " " + req.Url.PathAndQuery + " -> " + reply["status"]);
            var bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            resp.ContentType = "application/json;charset=utf-8";
            resp.ContentLength64 = bytes.Length;
            resp.OutputStream.Write(bytes, 0, bytes.Length);
            resp.Close();
        }

        /// <summary>JSON 请求体的字段和查询参数, 都当作字符串.</summary>
        static Dictionary<string, string> Arguments(HttpListenerRequest req, string body)
        {
            var args = new Dictionary<string, string>();
            foreach (string k in req.QueryString.AllKeys) if (k != null) args[k] = req.QueryString[k];
            if (body.Trim().StartsWith("{"))
                foreach (var p in JsonDocument.Parse(body).RootElement.EnumerateObject())
                    args[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ToString();
            return args;
        }

        /// <summary>会话 cookie: 请求没带已知的会话就开一个新的, 用 Set-Cookie 发回.</summary>
        Session SessionOf(string cookie, HttpListenerResponse resp)
        {
            var id = (cookie ?? "").Split(';').Select(c => c.Trim()).Where(c => c.StartsWith("session=")).Select(c => c.Substring(8)).FirstOrDefault();
            if (id != null && sessions.TryGetValue(id, out var s)) return s;
            id = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
            s = new Session();
            sessions[id] = s;
            resp.AppendHeader("Set-Cookie", "session=" + id + "; Path=/zhima");
            return s;
        }

        static JsonObject Result(int status, string msg) { return new JsonObject { ["status"] = status, ["msg"] = msg }; }
        static string Arg(Dictionary<string, string> args, string key) { return args.TryGetValue(key, out var v) ? v ?? "" : ""; }

        JsonObject Answer(string path, Dictionary<string, string> args, Session session)
        {
            switch (path)
            {
                case "/zhima/user/login": return Login(Arg(args, "account"), Arg(args, "pwd"), session);
                case "/zhima/user/sendValidationCode": return SendCode(Arg(args, "phone"), Arg(args, "option"));
                case "/zhima/user/validate": return Validate(Arg(args, "phone"), Arg(args, "code"), session);
                case "/zhima/user/resetPwd": return ResetPwd(Arg(args, "phone"), Arg(args, "newPwd"), session);
                case "/zhima/user/registerForC": return Register(Arg(args, "phone"), Arg(args, "pwd"), Arg(args, "nickname"), Arg(args, "sex"), session);
            }
            return HubAnswer(path, args, session);
        }

        /// <summary>账号密码登录: -1 未注册, -2 密码错误, -3 参数不全.</summary>
        JsonObject Login(string account, string pwd, Session session)
        {
            if (account == "" || pwd == "") return Result(-3, "参数不全");
            if (!users.TryGetValue(account, out var user)) return Result(-1, "用户未注册");
            if (user.pwd != pwd) return Result(-2, "密码错误");
            return LoggedIn(user, session);
        }

        JsonObject LoggedIn(User user, Session session)
        {
            session.userId = user.userId;
            var r = Result(0, "登录成功");
            r["userId"] = user.userId;
            r["quickCode"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
            return r;
        }

        /// <summary>发验证码: option "1" 登录, "2" 找回密码 (都要已注册, 否则 -1), "3" 注册; -2 手机号或用途不对.</summary>
        JsonObject SendCode(string phone, string option)
        {
            if (phone.Length != 11 || !phone.All(char.IsDigit) || !(option == "1" || option == "2" || option == "3")) return Result(-2, "参数错误");
            if (option != "3" && !users.ContainsKey(phone)) return Result(-1, "用户未注册");
            var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            codes[phone] = new Code { code = code, option = option, expires = DateTime.UtcNow.AddMinutes(5) };
            Log.WriteLine("code for " + phone + ": " + code);
            return Result(0, "验证码已发送");
        }

        /// <summary>验证码验证: -2 验证码错误或过期; 登录和找回密码 -1 未注册; 注册 -3 已注册. 登录用途成功即登录.</summary>
        JsonObject Validate(string phone, string code, Session session)
        {
            if (!codes.TryGetValue(phone, out var c) || c.code != code || c.expires < DateTime.UtcNow) return Result(-2, "验证码错误");
            codes.Remove(phone);
            users.TryGetValue(phone, out var user);
            if (c.option == "3")
            {
                if (user != null) return Result(-3, "手机号已注册");
            }
            else if (user == null) return Result(-1, "用户未注册");
            session.phone = phone;
            session.option = c.option;
            if (c.option == "1") return LoggedIn(user, session);
            return Result(0, "验证成功");
        }

        /// <summary>重置密码: 本会话须先用找回密码的验证码验证过这个手机号 (否则 -1); -3 新密码为空.</summary>
        JsonObject ResetPwd(string phone, string newPwd, Session session)
        {
            if (session.phone != phone || session.option != "2" || !users.TryGetValue(phone, out var user)) return Result(-1, "手机号未验证");
            if (newPwd == "") return Result(-3, "密码为空");
            user.pwd = newPwd;
            session.option = null;
            return Result(0, "密码已重置");
        }

        /// <summary>注册: 本会话须先用注册的验证码验证过这个手机号 (否则 -1); -3 已注册; -2 密码或昵称为空.</summary>
        JsonObject Register(string phone, string pwd, string nickname, string sex, Session session)
        {
            if (session.phone != phone || session.option != "3") return Result(-1, "手机号未验证");
            if (users.ContainsKey(phone)) return Result(-3, "手机号已注册");
            if (pwd == "" || nickname == "") return Result(-2, "密码或昵称为空");
            var user = new User
            {
                userId = (users.Values.Select(u => long.TryParse(u.userId, out var n) ? n : 0).DefaultIfEmpty(10000).Max() + 1).ToString(),
                phone = phone, pwd = pwd, nickname = nickname, sex = sex, name = "", picUrl = ""
            };
            users[phone] = user;
            session.option = null;
            session.userId = user.userId;
            var r = Result(0, "注册成功");
            r["userId"] = user.userId;
            return r;
        }
    }
}
