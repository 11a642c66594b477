/*
 * Talks to one market's JSON API. A background thread polls tickers for all supported pairs, and
 * depth and trades for watched pairs; when credentials are complete, it also logs in and reloads
 * balances. Callers place, cancel and list orders directly. Start launches Run, which calls
 * RefreshOnce every 100 ms, and each kind of data is fetched only once its Due timer has passed.
 * Every request goes through Call, which records the outcome in an AgentStatus and drops the token
 * on a 401.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.MarketEngines.ValidNum;
using BtcJL.Utility;
using Localization;
using Newtonsoft.Json.Linq;

namespace BtcJL.MarketEngines.MarketAgent
{
    /// <summary>
    /// 市场代理：用 Market.Site 下的 JSON 接口（GET 带参数；出错时答 {"error": 文字}）访问一个市场。
    /// 行情、深度、成交、登录、账户、委托、买卖、撤单各是 Site 下的一个路径。
    /// </summary>
    internal class MarketAgent : IMarketAgent
    {
        /// <summary>
        /// Serializes Login between the refresh thread and other callers; SetMarketContext does not
        /// take it.
        /// </summary>
        private readonly object loginLock = new object();
        /// <summary>
        /// Shared outcome of the ticker, depth, trade and order-list calls; no property exposes it.
        /// </summary>
        private readonly AgentStatus dataStatus = new AgentStatus();
        private readonly IValidNumViewer validNumViewer;
        private MarketAccount account;
        private volatile AutoJobStatus status = AutoJobStatus.Stopped;
        private volatile Thread refreshThread;
        /// <summary>
        /// Session token from the last login, sent with account, order and cancel calls; it is null
        /// before login, after SetMarketContext and after a 401 reply.
        /// </summary>
        private volatile string token;
        /// <summary>
        /// Incremented by each SetMarketContext; Login compares it before storing a token.
        /// </summary>
        private int contextVersion;
        /// <summary>
        /// Earliest time each refresh is due again; MinValue makes the next check due at once.
        /// </summary>
        private DateTime nextTicker, nextDepth, nextTrade, nextAccount, nextSession;

        /// <summary>
        /// The data dictionaries, counters and order statuses are created once here and survive
        /// later SetMarketContext calls; the login and account statuses are renewed with each
        /// context.
        /// </summary>
        public MarketAgent(Market market, MarketAccount account, MarketSetting setting, MarketArea area, IValidNumViewer validNumViewer)
        {
            this.validNumViewer = validNumViewer;
            MarketTickerDic = new ConcurrentDictionary<TradePair, MarketTicker>();
            MarketDepthDic = new ConcurrentDictionary<TradePair, MarketDepth>();
            MarketTradeDic = new ConcurrentDictionary<TradePair, MarketTrade>();
            DataRefreshFlagCounterDic = new DataRefreshFlagCounterDic();
            StatusOfBuyOrder = new AgentStatus();
            StatusOfSellOrder = new AgentStatus();
            StatusOfCancelOrder = new AgentStatus();
            SetMarketContext(area, market, account, setting);
        }

        public Market Market { get; private set; }
        public MarketSetting MarketSetting { get; private set; }
        public AccountInfo AccountInfo { get; private set; }
        public AutoJobStatus Status { get { return status; } }
        public AgentStatus StatusOfLogin { get; private set; }
        public AgentStatus StatusOfGetAccountInfo { get; private set; }
        public AgentStatus StatusOfBuyOrder { get; private set; }
        public AgentStatus StatusOfSellOrder { get; private set; }
        public AgentStatus StatusOfCancelOrder { get; private set; }
        public IList<TradePair> SupportedTradePairs { get; private set; }
        public IDictionary<TradePair, MarketTicker> MarketTickerDic { get; private set; }
        public IDictionary<TradePair, MarketDepth> MarketDepthDic { get; private set; }
        public IDictionary<TradePair, MarketTrade> MarketTradeDic { get; private set; }
        public DataRefreshFlagCounterDic DataRefreshFlagCounterDic { get; private set; }

        public void SetMarketContext(MarketArea area, Market market, MarketAccount account, MarketSetting setting)
        {
            // 不加登录锁：登录可能正等着界面线程上的验证码窗口
            Interlocked.Increment(ref contextVersion);
            Market = market;
            MarketSetting = setting;
            this.account = account;
            // Null TradePairs counts as empty and empty entries are dropped, so x,,y gives two
            // pairs.
            SupportedTradePairs = (market.TradePairs ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => TradePair.FromString(p)).ToList();
            // The cleared token and fresh statuses leave login not Available, and with nextSession
            // at MinValue the next pass logs in with the new account at once. A login still
            // running keeps the old status object it captured.
            token = null;
            AccountInfo = null;
            StatusOfLogin = new AgentStatus();
            StatusOfGetAccountInfo = new AgentStatus();
            nextSession = nextAccount = DateTime.MinValue;
        }

        public void Start()
        {
            // Start does nothing while running. After Stop it makes a new thread, and an old one
            // still alive exits at its next loop check.
            if (status == AutoJobStatus.Running)
            {
                return;
            }
            status = AutoJobStatus.Running;
            refreshThread = new Thread(Run);
            refreshThread.IsBackground = true;
            refreshThread.Start();
        }

        public void Stop(bool waitForExit)
        {
            // Only sets the flag; the loop sees it after the current RefreshOnce and its sleep.
            status = AutoJobStatus.Stopped;
            Thread thread = refreshThread;
            // Join is skipped when Stop runs on the refresh thread, which would otherwise wait on
            // itself; elsewhere it waits at most 5 seconds.
            if (waitForExit && thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(5000);
            }
        }

        private void Run()
        {
            // 停止后再启动会换一个线程，旧线程见到 refreshThread 不是自己就结束
            while (status == AutoJobStatus.Running && refreshThread == Thread.CurrentThread && !MarketArea.IsMainFrameClosed)
            {
                try
                {
                    RefreshOnce();
                }
                catch (Exception ex)
                {
                    // An exception, such as a cast on a missing JSON field, ends only the current
                    // pass, skipping the rest of it.
                    BtcJLLogger.Error(Market.MarketCode + ": " + ex);
                }
                Thread.Sleep(100);
            }
            if (MarketArea.IsMainFrameClosed)
            {
                // Marks the agent stopped when the loop ended because the main frame closed.
                status = AutoJobStatus.Stopped;
            }
        }

        /// <summary>
        /// 到期的刷新：全部交易对的行情；计数大于 0 的交易对的深度和成交；有凭据时登录和账户
        /// </summary>
        private void RefreshOnce()
        {
            // Read once, so a concurrent SetMarketContext cannot mix two settings in one pass.
            MarketSetting setting = MarketSetting;
            if (Due(ref nextTicker, setting.IntervalOfRefreshTicker))
            {
                foreach (TradePair pair in SupportedTradePairs)
                {
                    JToken json = Call("ticker", dataStatus, "pair", PairCode(pair));
                    if (json != null)
                    {
                        MarketTickerDic[pair] = new MarketTicker { TradePair = pair, Last = (double)json["last"], Buy = (double)json["buy"], Sell = (double)json["sell"], High = (double)json["high"], Low = (double)json["low"], Volume = (double)json["vol"] };
                    }
                }
            }
            if (Due(ref nextDepth, setting.IntervalOfRefreshDepthData))
            {
                foreach (TradePair pair in SupportedTradePairs.Where(p => DataRefreshFlagCounterDic.GetCounterValue(p, DataRefreshFlagCounterDic.FlagCounterType.Depth) > 0))
                {
                    JToken json = Call("depth", dataStatus, "pair", PairCode(pair));
                    if (json != null)
                    {
                        // Each side is an array of [price, amount] levels; GetSafePrice compares
                        // LastUpdatedDate with SafeTime.
                        MarketDepthDic[pair] = new MarketDepth { Bids = DepthUnits(json["bids"]), Asks = DepthUnits(json["asks"]), LastUpdatedDate = DateTime.Now };
                    }
                }
            }
            if (Due(ref nextTrade, setting.IntervalOfRefreshTradeData))
            {
                foreach (TradePair pair in SupportedTradePairs.Where(p => DataRefreshFlagCounterDic.GetCounterValue(p, DataRefreshFlagCounterDic.FlagCounterType.Trade) > 0))
                {
                    JToken json = Call("trades", dataStatus, "pair", PairCode(pair));
                    if (json != null)
                    {
                        // The new list replaces the old one; any type but buy counts as Sell, and
                        // time is Unix seconds turned into local time.
                        MarketTradeDic[pair] = new MarketTrade
                        {
                            TradeList = json.Select(t => new MarketTradeUnit
                            {
                                Type = (string)t["type"] == "buy" ? MarketTradeUnit.MarketTradeUnitType.Buy : MarketTradeUnit.MarketTradeUnitType.Sell,
                                Price = (double)t["price"],
                                Amount = (double)t["amount"],
                                Time = DateTimeOffset.FromUnixTimeSeconds((long)t["time"]).LocalDateTime
                            }).ToList(),
                            LastUpdatedDate = DateTime.Now
                        };
                    }
                }
            }
            if (IsMarketHasAccountInfo())
            {
                // While login is not Available, it is retried at most once per
                // IntervalOfRefreshSession.
                if (!StatusOfLogin.Available && Due(ref nextSession, setting.IntervalOfRefreshSession))
                {
                    Login();
                }
                // 下单后 LastUpdatedDate 被置为 MinValue，账户立即重取
                AccountInfo info = AccountInfo;
                // Balances are fetched only after a successful login; Login resets nextAccount, so
                // the first fetch comes on the next pass.
                if (StatusOfLogin.Available && (Due(ref nextAccount, setting.IntervalOfRefreshAccountInfo) || (info != null && info.LastUpdatedDate == DateTime.MinValue)))
                {
                    GetAccountInfo();
                }
            }
        }

        /// <summary>
        /// Returns true once next has passed and moves next to now plus the interval, floored at
        /// 0.1 s; an interval of 5 at time t blocks until t + 5 s. The timer advances even if the
        /// fetch then fails.
        /// </summary>
        private static bool Due(ref DateTime next, double seconds)
        {
            if (DateTime.Now < next)
            {
                return false;
            }
            next = DateTime.Now.AddSeconds(Math.Max(seconds, 0.1));
            return true;
        }

        private static List<MarketDepthUnit> DepthUnits(JToken levels)
        {
            // Levels keep the market's order; GetSafePrice treats the first level as the best.
            return levels.Select(l => new MarketDepthUnit { Price = (double)l[0], Amount = (double)l[1] }).ToList();
        }

        public bool Login()
        {
            lock (loginLock)
            {
                // Version, account and status are captured first, so the whole login uses one
                // context even if SetMarketContext runs meanwhile.
                int version = contextVersion;
                MarketAccount acc = account;
                AgentStatus loginStatus = StatusOfLogin;
                JToken json;
                if (Market.NeedUserName == 1)
                {
                    // 用户名类市场：取验证码图片，由界面显示并提交用户输入的验证码
                    json = Call("captcha", loginStatus);
                    if (json == null)
                    {
                        return false;
                    }
                    // The image arrives as base64 text, and bad base64 throws out of Login. The
                    // handle carries the captured account and status, and its DoValid keeps the
                    // market's login reply in Result.
                    ValidNumHandle handle = new ValidNumHandle(this, acc, loginStatus, (string)json["id"],
                        Image.FromStream(new MemoryStream(Convert.FromBase64String((string)json["image"]))));
                    // Kept when there is no viewer, since the out argument is then never written;
                    // an empty message from the viewer becomes the not-submitted text.
                    string msg = "无法显示验证码";
                    if (validNumViewer == null || !validNumViewer.ShowValidWinAndDoValid(handle, out msg) || handle.Result == null)
                    {
                        loginStatus.Fail(string.IsNullOrEmpty(msg) ? "验证码未提交" : msg);
                        return false;
                    }
                    json = handle.Result;
                }
                else
                {
                    // The nonce is the UTC tick count; the signature covers the access key
                    // followed by the nonce, so key k and nonce 123 sign k123.
                    string nonce = DateTime.UtcNow.Ticks.ToString();
                    json = Call("login", loginStatus, "access_key", acc.DeAccessKey, "nonce", nonce, "sign", Sign(acc.DeSecretKey, acc.DeAccessKey + nonce));
                }
                if (json == null)
                {
                    return false;
                }
                // If the context changed meanwhile, the token is dropped but true is still
                // returned; the success went to the old status object.
                if (version == contextVersion)
                {
                    token = (string)json["token"];
                    nextAccount = DateTime.MinValue;
                }
                return true;
            }
        }

        private static string Sign(string secret, string text)
        {
            // HMAC-SHA256 keyed with the UTF-8 secret; the 32-byte hash becomes 64 lowercase hex
            // digits once BitConverter's AB-CD form loses its dashes.
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            }
        }

        public AccountInfo GetAccountInfo()
        {
            string session = token;
            // Without a token or a login it fails without a request, passing on the login error
            // or, if there is none, a not-logged-in text.
            if (session == null || !StatusOfLogin.Available)
            {
                string loginError = StatusOfLogin.LastErrorMsg.Message;
                StatusOfGetAccountInfo.Fail(string.IsNullOrEmpty(loginError) ? "未登录" : loginError);
                return null;
            }
            JToken json = Call("account", StatusOfGetAccountInfo, "token", session);
            if (json == null)
            {
                return null;
            }
            AccountInfo info = new AccountInfo();
            // The reply is an object keyed by currency code, and codes missing from
            // CurrencyTypeList are skipped. Each kept entry needs free and frozen, and a reply
            // that is not an object throws at the cast.
            foreach (JProperty property in ((JObject)json).Properties().Where(p => CurrencyType.CurrencyTypeList.ContainsKey(p.Name)))
            {
                CurrencyType currency = CurrencyType.CurrencyTypeList[property.Name];
                info[currency] = new FinanceDataUnit { Currency = currency, FreeAmount = (double)property.Value["free"], FrozenAmount = (double)property.Value["frozen"] };
            }
            info.LastUpdatedDate = DateTime.Now;
            // The whole object is replaced, so a currency absent from the reply is gone; the fresh
            // LastUpdatedDate also ends any MinValue reload request.
            AccountInfo = info;
            return info;
        }

        public double GetCurrencyFreeAmount(CurrencyType currency)
        {
            AccountInfo info = AccountInfo;
            // 0 before the first successful fetch and after a context change.
            return info == null ? 0d : info.GetFreeAmount(currency);
        }

        public double GetCurrencyFrozenAmount(CurrencyType currency)
        {
            AccountInfo info = AccountInfo;
            return info == null ? 0d : info.GetFrozenAmount(currency);
        }

        public double GetSafeBuyPrice(TradePair pair, double amount, out double safeAmount, out int level)
        {
            return GetSafePrice(pair, amount, true, out safeAmount, out level);
        }

        public double GetSafeSellPrice(TradePair pair, double amount, out double safeAmount, out int level)
        {
            return GetSafePrice(pair, amount, false, out safeAmount, out level);
        }

        /// <summary>
        /// 从最优一档起累计数量，够 amount 加余量（amount 的 SafeQtyRate%，至少 MinSafeQty）时答该档价格，
        /// safeAmount 为累计数量，level 为用到的档数。深度不够或超过 SafeTime 秒未更新时答 0。
        /// </summary>
        private double GetSafePrice(TradePair pair, double amount, bool buy, out double safeAmount, out int level)
        {
            MarketDepth depth;
            MarketSetting setting = MarketSetting;
            safeAmount = 0d;
            level = 0;
            if (pair == null || !MarketDepthDic.TryGetValue(pair, out depth) || (DateTime.Now - depth.LastUpdatedDate).TotalSeconds > setting.SafeTime)
            {
                return 0d;
            }
            // Amount 10, SafeQtyRate 5 and MinSafeQty 1 give a margin of max(0.5, 1) = 1, so
            // needed is 11. Asks of 4 at 100, 5 at 101 and 3 at 102 sum to 4, 9, 12, giving 102
            // with safeAmount 12 and level 3.
            double needed = amount + Math.Max(amount * setting.SafeQtyRate / 100d, setting.MinSafeQty);
            // A buy fills from the asks, a sell from the bids.
            foreach (MarketDepthUnit unit in buy ? depth.Asks : depth.Bids)
            {
                safeAmount += unit.Amount;
                level++;
                if (safeAmount >= needed)
                {
                    return unit.Price;
                }
            }
            // The depth is too thin; safeAmount and level then hold the whole side's totals.
            return 0d;
        }

        public double GetBuyFee(double total)
        {
            MarketSetting setting = MarketSetting;
            // With Percent, a total of 1000 at rate 0.2 gives 2; any other type charges BuyFeeRate
            // flat, whatever the total.
            return setting.BuyFeeRateType == MarketSetting.FeeRateType.Percent ? total * setting.BuyFeeRate / 100d : setting.BuyFeeRate;
        }

        public bool Buy(MarketOrder order)
        {
            return PlaceOrder("buy", order, StatusOfBuyOrder);
        }

        public bool Sell(MarketOrder order)
        {
            return PlaceOrder("sell", order, StatusOfSellOrder);
        }

        private bool PlaceOrder(string action, MarketOrder order, AgentStatus orderStatus)
        {
            // Round-trip invariant formatting sends 0.1 as 0.1 with a dot in any culture. The
            // trade password goes only to markets that need one, since Call drops null values, a
            // null token included.
            JToken json = Call(action, orderStatus, "token", token, "pair", PairCode(order.TradePair),
                "price", order.Price.ToString("R", CultureInfo.InvariantCulture), "amount", order.AmountOriginal.ToString("R", CultureInfo.InvariantCulture),
                "trade_pwd", Market.NeedTradePwd == 1 ? account.DeTradePwd : null);
            if (json == null)
            {
                return false;
            }
            // The market's id is stored on the order for a later Cancel.
            order.OrderId = (string)json["id"];
            return true;
        }

        public bool Cancel(MarketOrder order)
        {
            return Call("cancel", StatusOfCancelOrder, "token", token, "id", order.OrderId) != null;
        }

        public IList<MarketOrder> GetOrders(bool onlyOpen, TradePair pair)
        {
            // A null pair lists every pair, and open is sent only for onlyOpen.
            JToken json = Call("orders", dataStatus, "token", token, "pair", pair == null ? null : PairCode(pair), "open", onlyOpen ? "1" : null);
            if (json == null)
            {
                return null;
            }
            // 状态 0 未成交、1 部分成交（这两种可撤单）、2 已成交、3 已撤销
            string[] statusTexts = { StringLookup.GetString(1738), StringLookup.GetString(1750), "已成交", "已撤销" };
            // Pairs are parsed with the underscore PairCode sends. Status indexes the four texts,
            // and any value outside 0 to 3 throws.
            return json.Select(o => new MarketOrder
            {
                OrderId = (string)o["id"],
                TradePair = TradePair.FromString((string)o["pair"], "_"),
                Type = (string)o["type"] == "buy" ? StringLookup.GetString(1196) : StringLookup.GetString(1186),
                Price = (double)o["price"],
                DealPrice = (double)o["deal_price"],
                AmountOriginal = (double)o["amount"],
                Amount = (double)o["remain"],
                Status = statusTexts[(int)o["status"]]
            }).ToList();
        }

        public bool IsMarketHasAccountInfo()
        {
            MarketAccount acc = account;
            Market market = Market;
            if (acc == null || acc.User == null)
            {
                return false;
            }
            // A credential is required only when its Need flag is 1, and it must then decrypt to
            // non-empty text; NeedAccess and NeedSecret at 1 with the rest 0 need only those two
            // keys.
            return (market.NeedAccess != 1 || acc.DeAccessKey != "") && (market.NeedSecret != 1 || acc.DeSecretKey != "")
                && (market.NeedUserName != 1 || acc.DeUserName != "") && (market.NeedPwd != 1 || acc.DePwd != "")
                && (market.NeedTradePwd != 1 || acc.DeTradePwd != "");
        }

        private static string PairCode(TradePair pair)
        {
            return pair.ToString("_", true);
        }

        /// <summary>
        /// GET Site + action，参数为名、值交替（值为 null 的略去）。结果写入 callStatus；会话失效时登录状态也置为失败。
        /// </summary>
        private JToken Call(string action, AgentStatus callStatus, params string[] nameValues)
        {
            // Values are URL-escaped, pairs with a null value are left out, and each kept pair
            // ends with &. For example, ticker with pair x_y requests Site + ticker?pair=x_y&. A
            // trailing name without a value is ignored.
            StringBuilder url = new StringBuilder(Market.Site).Append(action).Append('?');
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                if (nameValues[i + 1] != null)
                {
                    url.Append(nameValues[i]).Append('=').Append(Uri.EscapeDataString(nameValues[i + 1])).Append('&');
                }
            }
            try
            {
                JToken json = JToken.Parse(WebPageGetter.GetWebPage(url.ToString(), "utf-8"));
                if (json.Type == JTokenType.Object && json["error"] != null)
                {
                    // On a 401 the token is cleared and the current StatusOfLogin fails, so
                    // RefreshOnce logs in again after the session interval.
                    if ((int?)json["code"] == 401)
                    {
                        token = null;
                        StatusOfLogin.Fail((string)json["error"]);
                    }
                    callStatus.Fail((string)json["error"]);
                    return null;
                }
                callStatus.Succeed();
                return json;
            }
            catch (Exception ex)
            {
                // Network, HTTP and parse errors come back as a failed status with the exception
                // text rather than as an exception.
                callStatus.Fail(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 一次验证码登录：提交时带上账户的用户名、密码和这张图片的编号
        /// </summary>
        private class ValidNumHandle : IValidNumHandle
        {
            /// <summary>
            /// These are the account and status captured when Login began, so a submit after a
            /// context change still uses the old account.
            /// </summary>
            private readonly MarketAgent agent;
            private readonly MarketAccount account;
            private readonly AgentStatus loginStatus;
            private readonly string captchaId;

            public ValidNumHandle(MarketAgent agent, MarketAccount account, AgentStatus loginStatus, string captchaId, Image validImage)
            {
                this.agent = agent;
                this.account = account;
                this.loginStatus = loginStatus;
                this.captchaId = captchaId;
                ValidImage = validImage;
            }

            public Market Market { get { return agent.Market; } }

            public Image ValidImage { get; private set; }

            /// <summary>
            /// 登录成功时市场的回答
            /// </summary>
            public JToken Result { get; private set; }

            public bool DoValid(string validNum, out string msg)
            {
                // Each submit is one login request; a failed one leaves Result null and msg
                // holding the market's error.
                Result = agent.Call("login", loginStatus, "user", account.DeUserName, "pwd", account.DePwd, "captcha", captchaId, "code", validNum);
                msg = loginStatus.LastErrorMsg.Message;
                return Result != null;
            }
        }
    }
}
