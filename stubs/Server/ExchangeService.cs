// Stand-in for the exchanges' trading API (every market code) and for the USD/CNY rate service.
// Every answer is computed from in-memory state: one order book per market code and pair (seeded on
// first use; orders that cross the book trade), balances per market and account, sessions and picture codes.
// Test credentials (any market code; test inputs only, no licence keys):
//   access key "demo-key" / secret key "demo-secret";
//   user name "demo" / password "demo" / trade password "demo".
// Each market's demo account starts with 100000 CNY, 20000 USD, 10 BTC and 200 LTC.
// Protocol: GET with query parameters, JSON answers; a refusal is {"error":"text"} ("code":401 when the session is missing).
//   /rate                                        {"from":"USD","to":"CNY","rate":r}
//   /market/CODE/ticker|depth|trades?pair=btc_cny  ticker {last,buy,sell,high,low,vol}; depth {bids,asks: [[price,amount]] best first};
//                                                trades [{type,price,amount,time (unix s)}] oldest first
//   /market/CODE/login?access_key=&nonce=&sign=   sign = hex HMAC-SHA256(secret key, access_key + nonce)  -> {"token"}
//   /market/CODE/captcha                          {"id","image": base64 PNG}
//   /market/CODE/login?user=&pwd=&captcha=&code=  -> {"token"}; sessions opened this way need trade_pwd on buy/sell (checked whenever given)
//   /market/CODE/account?token=                   {"CNY":{"free","frozen"},...}
//   /market/CODE/orders?token=[&pair=][&open=1]   [{id,pair,type,price,deal_price,amount,remain,status}] status 0 open, 1 partial, 2 done, 3 cancelled
//   /market/CODE/buy|sell?token=&pair=&price=&amount=[&trade_pwd=]  -> {"id"};  /market/CODE/cancel?token=&id=  -> {"id"}
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace StandInServer
{
    static class ExchangeService
    {
        class Order
        {
            public long Id; public string Owner, Pair; public bool Buy; public int Status;
            public double Price, Amount, Remain, DealValue;
        }

        class Book
        {
            public List<Order> Bids = new List<Order>(), Asks = new List<Order>(), Orders = new List<Order>();
            public List<object[]> Trades = new List<object[]>();
        }

        const string DemoAccount = "demo", AccessKey = "demo-key", SecretKey = "demo-secret", UserName = "demo", Password = "demo", TradePassword = "demo";
        static readonly object Sync = new object();
        static readonly Dictionary<string, Book> Books = new Dictionary<string, Book>();
        static readonly Dictionary<string, Dictionary<string, double[]>> Balances = new Dictionary<string, Dictionary<string, double[]>>();
        static readonly Dictionary<string, string[]> Sessions = new Dictionary<string, string[]>();
        static readonly Dictionary<string, string> Captchas = new Dictionary<string, string>();
        static readonly Dictionary<string, double> ValueInCny = new Dictionary<string, double> { { "CNY", 1 }, { "USD", 6.2 }, { "BTC", 3000 }, { "LTC", 30 } };
        static readonly Random Rnd = new Random();
        static double usdCny = 6.2;
        static long nextId = 1;

        public static bool Handle(HttpListenerContext ctx)
        {
            string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            object answer;
            lock (Sync)
            {
                if (parts.Length == 1 && parts[0] == "rate")
                    answer = new { from = "USD", to = "CNY", rate = usdCny };
                else if (parts.Length == 3 && parts[0] == "market")
                    answer = Market(parts[1], parts[2], ctx.Request.QueryString);
                else
                    return false;
            }
            Program.Reply(ctx, 200, "application/json", JsonConvert.SerializeObject(answer));
            return true;
        }

        static object Error(string text, int code = 400) { return new { error = text, code = code }; }

        static object Market(string code, string action, NameValueCollection q)
        {
            if (action == "captcha") return NewCaptcha();
            if (action == "login") return Login(code, q);
            string[] pair = null;
            if (!string.IsNullOrEmpty(q["pair"]))
            {
                pair = q["pair"].ToUpperInvariant().Split('_');
                if (pair.Length != 2 || !ValueInCny.ContainsKey(pair[0]) || !ValueInCny.ContainsKey(pair[1]) || pair[0] == pair[1])
                    return Error("不支持的交易对：" + q["pair"]);
            }
            switch (action)
            {
                case "ticker": case "depth": case "trades":
                    if (pair == null) return Error("缺少交易对");
                    return PublicData(GetBook(code, pair), action);
            }
            string[] session;
            if (q["token"] == null || !Sessions.TryGetValue(q["token"], out session) || session[0] != code)
                return Error("未登录或会话已失效", 401);
            Dictionary<string, double[]> bal = GetBalances(code, session[1]);
            switch (action)
            {
                case "account":
                    return bal.ToDictionary(b => b.Key, b => new { free = Math.Round(b.Value[0], 8), frozen = Math.Round(b.Value[1], 8) });
                case "orders":
                    return Books.Where(b => b.Key.StartsWith(code + "|")).SelectMany(b => b.Value.Orders)
                        .Where(o => o.Owner == session[1] && (pair == null || o.Pair == string.Join("_", pair)) && (q["open"] != "1" || o.Status < 2))
                        .Select(o => new { id = o.Id.ToString(), pair = o.Pair.ToLowerInvariant(), type = o.Buy ? "buy" : "sell", price = o.Price,
                            deal_price = o.Amount > o.Remain ? Math.Round(o.DealValue / (o.Amount - o.Remain), 8) : 0, amount = o.Amount, remain = o.Remain, status = o.Status }).ToList();
                case "buy": case "sell":
                    double price, amount;
                    if (pair == null) return Error("缺少交易对");
                    if ((session[2] == "pwd" || q["trade_pwd"] != null) && q["trade_pwd"] != TradePassword) return Error("交易密码错误");
                    if (!double.TryParse(q["price"], out price) || !double.TryParse(q["amount"], out amount) || price <= 0 || amount <= 0)
                        return Error("价格或数量无效");
                    string pay = action == "buy" ? pair[1] : pair[0];
                    double need = action == "buy" ? price * amount : amount;
                    if (bal[pay][0] + 1e-9 < need) return Error("余额不足：" + pay);
                    bal[pay][0] -= need; bal[pay][1] += need;
                    return new { id = Place(code, GetBook(code, pair), session[1], action == "buy", price, amount, pair).Id.ToString() };
                case "cancel":
                    foreach (Book book in Books.Where(b => b.Key.StartsWith(code + "|")).Select(b => b.Value))
                    {
                        Order o = book.Orders.FirstOrDefault(x => x.Id.ToString() == q["id"] && x.Owner == session[1]);
                        if (o == null) continue;
                        if (o.Status >= 2) return Error("委托已成交或已撤销");
                        o.Status = 3;
                        (o.Buy ? book.Bids : book.Asks).Remove(o);
                        string[] p = o.Pair.Split('_');
                        double[] frozen = bal[o.Buy ? p[1] : p[0]];
                        double back = o.Buy ? o.Price * o.Remain : o.Remain;
                        frozen[0] += back; frozen[1] -= back;
                        return new { id = q["id"] };
                    }
                    return Error("委托不存在：" + q["id"]);
            }
            return Error("未知接口：" + action);
        }

        static object PublicData(Book book, string action)
        {
            if (action == "depth")
                return new { bids = book.Bids.Select(o => new[] { o.Price, o.Remain }), asks = book.Asks.Select(o => new[] { o.Price, o.Remain }) };
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (action == "trades")
                return book.Trades.Select(t => new { type = t[0], price = t[1], amount = t[2], time = t[3] });
            var day = book.Trades.Where(t => (long)t[3] > now - 86400).ToList();
            return new
            {
                last = book.Trades.Count > 0 ? (double)book.Trades.Last()[1] : 0,
                buy = book.Bids.Count > 0 ? book.Bids[0].Price : 0,
                sell = book.Asks.Count > 0 ? book.Asks[0].Price : 0,
                high = day.Count > 0 ? day.Max(t => (double)t[1]) : 0,
                low = day.Count > 0 ? day.Min(t => (double)t[1]) : 0,
                vol = Math.Round(day.Sum(t => (double)t[2]), 8)
            };
        }

        static object Login(string code, NameValueCollection q)
        {
            string via;
            if (q["access_key"] != null)
            {
                if (q["access_key"] != AccessKey) return Error("无效的访问密钥");
                using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(SecretKey)))
                {
                    string sign = BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(AccessKey + q["nonce"]))).Replace("-", "").ToLowerInvariant();
                    if (q["sign"] != sign) return Error("签名错误，请检查密钥");
                }
                via = "key";
            }
            else
            {
                string expected;
                bool codeOk = q["captcha"] != null && Captchas.TryGetValue(q["captcha"], out expected)
                    && string.Equals(expected, (q["code"] ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
                if (q["captcha"] != null) Captchas.Remove(q["captcha"]);
                if (!codeOk) return Error("验证码错误");
                if (q["user"] != UserName || q["pwd"] != Password) return Error("用户名或密码错误");
                via = "pwd";
            }
            string token = Guid.NewGuid().ToString("N");
            Sessions[token] = new[] { code, DemoAccount, via };
            return new { token = token };
        }

        static object NewCaptcha()
        {
            string text = Rnd.Next(1000, 10000).ToString(), id = Guid.NewGuid().ToString("N");
            Captchas[id] = text;
            using (var bmp = new Bitmap(80, 30))
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < 6; i++)
                    g.DrawLine(Pens.LightGray, Rnd.Next(80), Rnd.Next(30), Rnd.Next(80), Rnd.Next(30));
                g.DrawString(text, font, Brushes.DarkBlue, 8, 4);
                bmp.Save(ms, ImageFormat.Png);
                return new { id = id, image = Convert.ToBase64String(ms.ToArray()) };
            }
        }

        static Dictionary<string, double[]> GetBalances(string code, string account)
        {
            Dictionary<string, double[]> bal;
            if (!Balances.TryGetValue(code + "|" + account, out bal))
                Balances[code + "|" + account] = bal = new Dictionary<string, double[]> {
                    { "CNY", new[] { 100000d, 0 } }, { "USD", new[] { 20000d, 0 } }, { "BTC", new[] { 10d, 0 } }, { "LTC", new[] { 200d, 0 } } };
            return bal;
        }

        /// <summary>The book of a market and pair; a new one gets 15 levels a side around a price that differs a little per market, and two trades.</summary>
        static Book GetBook(string code, string[] pair)
        {
            Book book;
            if (Books.TryGetValue(code + "|" + string.Join("_", pair), out book)) return book;
            Books[code + "|" + string.Join("_", pair)] = book = new Book();
            double mid = ValueInCny[pair[0]] / ValueInCny[pair[1]] * (1 + (code.Sum(c => c) % 21 - 10) / 1000d);
            int digits = ValueInCny[pair[1]] >= 10 ? 6 : 2;
            double lot = Math.Max(1, 300 / ValueInCny[pair[0]]);
            for (int i = 1; i <= 15; i++)
            {
                Place(code, book, "", true, Math.Round(mid * (1 - 0.002 * i), digits), Math.Round(lot * 0.3 * i, 4), pair);
                Place(code, book, "", false, Math.Round(mid * (1 + 0.002 * i), digits), Math.Round(lot * 0.3 * i, 4), pair);
            }
            Place(code, book, "", true, book.Asks[0].Price, Math.Round(lot * 0.1, 4), pair);
            Place(code, book, "", false, book.Bids[0].Price, Math.Round(lot * 0.1, 4), pair);
            return book;
        }

        /// <summary>Matches a new order against the other side at the resting orders' prices; what is left rests on the book.</summary>
        static Order Place(string code, Book book, string owner, bool buy, double price, double amount, string[] pair)
        {
            var o = new Order { Id = nextId++, Owner = owner, Pair = string.Join("_", pair), Buy = buy, Price = price, Amount = amount, Remain = amount };
            if (owner != "") book.Orders.Add(o);
            List<Order> other = buy ? book.Asks : book.Bids;
            while (o.Remain > 0 && other.Count > 0 && (buy ? other[0].Price <= price : other[0].Price >= price))
            {
                Order maker = other[0];
                double qty = Math.Min(o.Remain, maker.Remain);
                Settle(code, o, maker.Price, qty, pair);
                Settle(code, maker, maker.Price, qty, pair);
                book.Trades.Add(new object[] { buy ? "buy" : "sell", maker.Price, qty, DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
                if (maker.Remain <= 0) other.RemoveAt(0);
            }
            if (o.Remain > 0)
            {
                List<Order> side = buy ? book.Bids : book.Asks;
                int at = side.FindIndex(x => buy ? x.Price < price : x.Price > price);
                side.Insert(at < 0 ? side.Count : at, o);
            }
            return o;
        }

        static void Settle(string code, Order o, double price, double qty, string[] pair)
        {
            o.Remain = Math.Round(o.Remain - qty, 10);
            o.DealValue += price * qty;
            o.Status = o.Remain <= 0 ? 2 : 1;
            if (o.Owner == "") return;
            Dictionary<string, double[]> bal = GetBalances(code, o.Owner);
            if (o.Buy)
            {
                // The quote was frozen at the order's price; a better deal price gives the difference back.
                bal[pair[1]][1] -= o.Price * qty;
                bal[pair[1]][0] += (o.Price - price) * qty;
                bal[pair[0]][0] += qty;
            }
            else
            {
                bal[pair[0]][1] -= qty;
                bal[pair[1]][0] += price * qty;
            }
        }
    }
}
