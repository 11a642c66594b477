// Stand-in account service at the root of the stand-in server (the program's WebBaseUrl):
//   /account/login?data=...     sign-in (ConfirmDialog), data = URL-encoded CryptTool.EncryptString(JSON
//                               {username, password}); answers {succed, ukey, msg, userExists}, ukey = the
//                               user's client key encrypted with the user name as key
//   /account/register?data=...  registration (Login3.LoginForm), data = encrypted JSON {UserId, Pwd, token
//                               (the e-mail)}; answers {succed, msg}
//   /home.html, /service.html, /register.html   the main window's web tab and the dialog's links
// Users live in memory. Known user at start: name "demo", password "demo123".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using BtcJL.Utility;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    static class AccountService
    {
        class User { public string Password, ClientKey, Email; }

        static readonly Dictionary<string, User> users = new Dictionary<string, User>
        {
            { "demo", new User { Password = "demo123", ClientKey = "demo-client-key", Email = "demo@example.com" } }
        };

        public static bool Handle(HttpListenerContext ctx)
        {
            string[] parts = ctx.Request.RawUrl.Split(new[] { '?' }, 2);
            string path = parts[0].TrimStart('/');
            string data = parts.Length > 1 ? HttpUtility.ParseQueryString(parts[1])["data"] : null;
            switch (path)
            {
                case "account/login": Program.Reply(ctx, 200, "application/json", Login(data).ToString()); return true;
                case "account/register": Program.Reply(ctx, 200, "application/json", Register(data).ToString()); return true;
                case "": case "home.html": case "service.html": case "register.html":
                    Program.Reply(ctx, 200, "text/html", Page(path)); return true;
            }
            return false;
        }

        /// <summary>The request's JSON, or null when the data is missing or not encrypted with the program's key.</summary>
        static JObject Read(string data)
        {
            try { return JObject.Parse(CryptTool.DecryptString(data)); }
            catch (Exception) { return null; }
        }

        static JObject Login(string data)
        {
            JObject req = Read(data);
            string name = req == null ? "" : ((string)req["username"] ?? "").Trim();
            string pwd = req == null ? "" : ((string)req["password"] ?? "").Trim();
            User user;
            lock (users) users.TryGetValue(name, out user);
            JObject answer = new JObject { { "succed", false }, { "ukey", "" }, { "userExists", user != null } };
            if (req == null) answer["msg"] = "请求无效";
            else if (user == null) answer["msg"] = "用户 " + name + " 不存在";
            else if (user.Password != pwd) answer["msg"] = "密码错误";
            else
            {
                answer["succed"] = true;
                answer["ukey"] = CryptTool.EncryptString(user.ClientKey, name);
                answer["msg"] = "登录成功";
            }
            return answer;
        }

        static JObject Register(string data)
        {
            JObject req = Read(data);
            string name = req == null ? "" : ((string)req["UserId"] ?? "").Trim();
            string pwd = req == null ? "" : (string)req["Pwd"] ?? "";
            string msg;
            lock (users)
            {
                if (req == null) msg = "请求无效";
                else if (name == "" || pwd == "") msg = "用户名和密码不能为空";
                else if (users.ContainsKey(name)) msg = "用户名 " + name + " 已被注册";
                else if (users.Values.Any(u => u.Email == (string)req["token"])) msg = "该邮箱已被注册";
                else
                {
                    users[name] = new User { Password = pwd, ClientKey = Guid.NewGuid().ToString("N"), Email = (string)req["token"] };
                    return new JObject { { "succed", true }, { "msg", "注册成功，请用 " + name + " 登录" } };
                }
            }
            return new JObject { { "succed", false }, { "msg", msg } };
        }

        static string Page(string path)
        {
            int count;
            lock (users) count = users.Count;
            string title = path == "service.html" ? "客服" : path == "register.html" ? "注册" : "首页";
            string body = path == "service.html" ? "客服邮箱：service@localhost"
                : path == "register.html" ? "请在程序的注册窗口中注册账号。"
                : "欢迎使用。已注册用户：" + count;
            return "<html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h1>" + title
                + "</h1><p>" + body + "</p></body></html>";
        }
    }
}
