// The market engine against the stand-in exchange (test connection, market grid, balances, depth chart,
// closing), then the rules they rest on.
// Stand-in credentials: access key demo-key / secret demo-secret; user demo / password demo / trade password demo.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.CurrencyExchangeRate;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.MarketEngines.ValidNum;
using BtcJL.Utility;
using Localization;
using Xunit;

/// <summary>
/// Agents here are built from in-memory Market, MarketAccount and MarketSetting objects with
/// invented market codes rather than from database rows. The exchange server creates a book and
/// balances the first time it sees a code and keeps them while it runs, so tests that reuse a code
/// within one run share that state.
/// </summary>
public class EngineTests
{
    /// <summary>
    /// xUnit builds a new instance for every test method, so StartServer and Initialize run again
    /// before each test, many times per run.
    /// </summary>
    public EngineTests()
    {
        TestSupport.StartServer();
        Services.Startup.Initialize();
    }

    /// <summary>
    /// When userName is true, k is 0 and u is 1, so the market asks for user name, password and
    /// trade password; when it is false, it asks for access and secret keys. The default pairs are
    /// comma separated with a slash between the currencies.
    /// </summary>
    private static Market NewMarket(string code, bool userName, string pairs = "BTC/CNY,LTC/CNY,LTC/BTC")
    {
        int k = userName ? 0 : 1, u = userName ? 1 : 0;
        return new Market { MarketCode = code, MarketName = code, Site = "http://localhost:18765/market/" + code + "/", TradePairs = pairs,
            NeedAccess = k, NeedSecret = k, NeedUserName = u, NeedPwd = u, NeedTradePwd = u };
    }

    /// <summary>
    /// Every credential is stored encrypted with the owner's key, as stored accounts are, so the
    /// agent can only read them through User. Empty credentials go through EnText too, which
    /// DataTests shows gives "".
    /// </summary>
    private static MarketAccount NewAccount(string code, string access, string secret, string user = "", string pwd = "", string tradePwd = "")
    {
        UserInfo owner = new UserInfo { UserId = "engine", ClientKey = "k" };
        return new MarketAccount { JLUserId = "engine", MarketCode = code, User = owner, AccessKey = owner.EnText(access), SecretKey = owner.EnText(secret),
            UserName = owner.EnText(user), Pwd = owner.EnText(pwd), TradePwd = owner.EnText(tradePwd) };
    }

    /// <summary>
    /// These numbers drive the checks below: a buy fee of 0.2 percent, depth older than 10 s
    /// counted as stale, and a safety margin of 10 percent of the amount but never less than 0.5.
    /// </summary>
    private static MarketSetting NewSetting()
    {
        return new MarketSetting { BuyFeeRateType = MarketSetting.FeeRateType.Percent, BuyFeeRate = 0.2, SafeTime = 10, SafeQtyRate = 10, MinSafeQty = 0.5,
            IntervalOfRefreshAccountInfo = 1, IntervalOfRefreshDepthData = 0.2, IntervalOfRefreshSession = 1, IntervalOfRefreshTicker = 0.2, IntervalOfRefreshTradeData = 0.2 };
    }

    /// <summary>
    /// Each agent gets its own new setting, so BuyFee_FollowsMode can change it without touching
    /// any other agent.
    /// </summary>
    private static IMarketAgent NewAgent(Market market, MarketAccount account, IValidNumViewer viewer = null)
    {
        return MarketAgentFactory.NewMarketAgent(market, account, NewSetting(), new MarketArea(), viewer);
    }

    /// <summary>
    /// Polls every 100 ms for at most 100 rounds, about ten seconds, then tests the condition once
    /// more and returns that result. A condition that turns true during the last sleep therefore
    /// still passes, and a wait that never succeeds fails its Assert.True instead of hanging.
    /// </summary>
    private static bool WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
        return condition();
    }

    /// <summary>Answers the picture-code frame with a code that the stand-in never draws (it draws four digits).</summary>
    private static bool TypeWrongCode(Form form)
    {
        // Any other form gets false, so this handler leaves it alone.
        if (!(form is ValidNumFrame)) return false;
        // "x" can never match, because the server's picture code is a number from 1000 to 9999.
        // The OK button is looked up by its caption, so First throws if that caption changes.
        form.Controls.OfType<TextBox>().First().Text = "x";
        form.Controls.OfType<Button>().First(b => b.Text == "确定").PerformClick();
        return true;
    }

    /// <summary>The panel's test button signs in with the typed credentials and shows the result.</summary>
    [Fact]
    public void Job7_TestConnectionFromPanel()
    {
        // Messages are collected on the UI thread and checked only after RunSta returns.
        var messages = new List<string>();
        // The handler stays in place for all three attempts. The finally block removes it, so
        // later tests get no handler.
        TestSupport.DialogHandler = TypeWrongCode;
        try
        {
            TestSupport.RunSta(() =>
            {
                var form = new Form();
                var panel = new MarketSettingsUi.MarketPanel(new MarketArea());
                form.Controls.Add(panel);
                form.Show();
                // Each attempt holds a market code, then the text for the name or access-key
                // boxes, then the text for the secret, password and trade-password boxes. The
                // three attempts are: correct keys, a wrong secret key, and correct user-name
                // credentials that meet a wrong picture code.
                foreach (var attempt in new[] { new[] { "huobi", "demo-key", "demo-secret" }, new[] { "huobi", "demo-key", "wrong" }, new[] { "coinbox", "demo", "demo" } })
                {
                    Market market = MarketDS.GetMarketFromCache(attempt[0]);
                    MarketAccount account = new MarketAccount { MarketCode = market.MarketCode, User = BtcJLContext.CurUser };
                    // The account starts with no credentials and gets them only from the boxes
                    // filled below.
                    panel.PopulateFields(market, account, MarketSettingDS.GetMarketSettingFromCache(market.MarketCode, BtcJLContext.CurUser.UserId));
                    bool keys = market.NeedAccess == 1;
                    foreach (string box in keys ? new[] { "txtAccessKey", "txtAccessKeyConfirm" } : new[] { "txtUserName", "txtUserNameConfirm" })
                        TestSupport.Get<TextBox>(panel, box).Text = attempt[1];
                    foreach (string box in keys ? new[] { "txtSecretKey", "txtSecretKeyConfirm" } : new[] { "txtPwd", "txtPwdConfirm", "txtTradePwd", "txtTradePwdConfirm" })
                        TestSupport.Get<TextBox>(panel, box).Text = attempt[2];
                    // The click handler is invoked directly, so the panel's own validation and
                    // sign-in run; their outcome is read from TestSupport.LastMessage.
                    TestSupport.Call(panel, "btnTest_Click", null, EventArgs.Empty);
                    messages.Add(TestSupport.LastMessage);
                }
                form.Close();
            });
        }
        finally
        {
            TestSupport.DialogHandler = null;
        }
        // A success message carries the market's display name. A failure carries the market code
        // and the server's own error text, so the agent must pass the server's refusal through
        // unchanged.
        Assert.Equal(string.Format(StringLookup.cpi(10030), MarketDS.GetMarketFromCache("huobi").MarketName), messages[0]);
        Assert.Equal(string.Format(StringLookup.cpi(10064), "huobi", "签名错误，请检查密钥"), messages[1]);
        Assert.Equal(string.Format(StringLookup.cpi(10064), "coinbox", "验证码错误"), messages[2]);
    }

    /// <summary>Market grid rows in CNY and USD, balances with their values once signed in to two markets.</summary>
    [Fact]
    public void Job8And9_GridAndBalanceViews()
    {
        // USD to CNY is fixed at 6.2 before the area starts, so the conversions below are
        // multiples of 6.2. The server's rate answer also starts at 6.2, so a refresh by the area
        // gives the same value.
        ExchangeRateMgmt.SetExchangeRate(CurrencyType.USD, CurrencyType.CNY, 6.2);
        var area = new MarketArea();
        // Both markets sign in with keys. The first has the three default pairs; the second has
        // only BTC/USD, so its prices are the ones that need converting.
        area.AddMarketAgent(MarketAgentFactory.NewMarketAgent(NewMarket("grid-cny", false), NewAccount("grid-cny", "demo-key", "demo-secret"), NewSetting(), area, null));
        area.AddMarketAgent(MarketAgentFactory.NewMarketAgent(NewMarket("grid-usd", false, "BTC/USD"), NewAccount("grid-usd", "demo-key", "demo-secret"), NewSetting(), area, null));
        area.Start();
        try
        {
            // Waits until every agent has a ticker for each pair it supports and has fetched its
            // balances. Without balances, the balance table would have no rows to check.
            Assert.True(WaitFor(() => area.MarketAgentList.All(a => a.MarketTickerDic.Count == a.SupportedTradePairs.Count && a.AccountInfo != null)));
            DataTable grid = null, balances = null;
            TestSupport.RunSta(() =>
            {
                var form = new Form();
                var gridView = new MarketViews.MarketGridControl(area);
                var balanceView = new BalanceViews.MarketBalanceControl(area, area.MarketAgentList);
                form.Controls.Add(gridView);
                form.Controls.Add(balanceView);
                form.Show();
                // A condition that is never true makes WaitFor spend the full 500 ms, giving the
                // new controls time to process their first events.
                TestSupport.WaitFor(() => false, 500);
                gridView.RefreshGrid();
                // Copies are taken because the tables belong to controls on a form that is closed,
                // and so disposed, before the checks run.
                grid = TestSupport.Get<DataTable>(gridView, "marketTable").Copy();
                TestSupport.Call(balanceView, "RefreshResults");
                balances = TestSupport.Get<DataTable>(balanceView, "balanceTable").Copy();
                gridView.StopRefresh();
                balanceView.StopRefresh();
                // Equal values of a merge column, spaces aside, paint as one run that ends at the new-row placeholder.
                var merged = new CellMerge.MarketGridModel();
                form.Controls.Add(merged);
                merged.Columns.Add("c", "c");
                merged.MergeColumns.Add("c");
                merged.Rows.Add(" a ");
                merged.Rows.Add(" a ");
                using (Graphics g = merged.CreateGraphics())
                    foreach (int row in new[] { 0, 1 })
                    {
                        // Both rows hold the same " a " value in the merge column. Each gets
                        // painting arguments for its own display rectangle, and PaintMergedCell
                        // must mark each as handled.
                        var cell = new DataGridViewCellPaintingEventArgs(merged, g, merged.ClientRectangle, merged.GetCellDisplayRectangle(0, row, false), row, 0,
                            DataGridViewElementStates.None, " a ", " a ", "", merged.Rows[row].Cells[0].InheritedStyle, new DataGridViewAdvancedBorderStyle(), DataGridViewPaintParts.All);
                        TestSupport.Call(merged, "PaintMergedCell", cell);
                        Assert.True(cell.Handled);
                    }
                form.Close();
            });
            // BTC is first by priority: one row per market; the USD market's prices are converted by the rate.
            DataRow usd = grid.Rows.Cast<DataRow>().Single(r => (string)r["MarketCode"] == "grid-usd");
            // Worked example: a last of 400 USD at rate 6.2 gives LastLocal 2480 and LastRefer
            // 400, each compared to three decimals.
            double last = area.GetMarketAgent("grid-usd").MarketTickerDic[new TradePair(CurrencyType.BTC, CurrencyType.USD)].Last;
            Assert.Equal(Math.Round(last * 6.2, 5), Convert.ToDouble(usd["LastLocal"]), 3);
            Assert.Equal(Math.Round(last, 5), Convert.ToDouble(usd["LastRefer"]), 3);
            Assert.Single(grid.Rows.Cast<DataRow>().Where(r => (string)r["MarketCode"] == "grid-cny"));
            // Balances: a CNY row worth its amount in CNY and amount / 6.2 in USD, one subtotal per market.
            DataRow cny = balances.Rows.Cast<DataRow>().First(r => (string)r["MarketCode"] == "grid-cny" && (string)r["ResType"] == "CNY");
            // Value counts free plus frozen. With the seeded 100000 CNY and nothing frozen,
            // LocalValue is 100000 and ReferValue 100000 / 6.2 ≈ 16129.032.
            double amount = Convert.ToDouble(cny["FreeAmount"]) + Convert.ToDouble(cny["FrozenAmount"]);
            Assert.Equal(amount, Convert.ToDouble(cny["LocalValue"]), 3);
            Assert.Equal(amount / 6.2, Convert.ToDouble(cny["ReferValue"]), 3);
            // Subtotal rows are recognised by their ResType text; two markets give exactly two of
            // them.
            Assert.Equal(2, balances.Rows.Cast<DataRow>().Count(r => (string)r["ResType"] == StringLookup.cpi(298)));
        }
        finally
        {
            // Stop(true) sits in finally so the agents end even when an assertion fails, and no
            // polling thread outlives the test.
            area.Stop(true);
        }
    }

    /// <summary>The depth chart gets the two series built from the agent's depth.</summary>
    [Fact]
    public void Job12_DepthChartSeriesPushed()
    {
        // The account has no credentials, so this agent can only read public data.
        IMarketAgent agent = NewAgent(NewMarket("chart", false), NewAccount("chart", "", ""));
        TradePair pair = new TradePair(CurrencyType.BTC, CurrencyType.CNY);
        // A depth counter of 1 makes the agent fetch depth for this pair;
        // Counters_DecideDepthAndTradeRefresh shows that a pair left at 0 gets no depth.
        agent.DataRefreshFlagCounterDic.AddCounterValue(pair, DataRefreshFlagCounterDic.FlagCounterType.Depth, 1);
        agent.Start();
        Assert.True(WaitFor(() => agent.MarketDepthDic.ContainsKey(pair) && agent.MarketTickerDic.ContainsKey(pair)));
        // The agent stops before the window is built, so the chart is fed a fixed snapshot and the
        // checks compare against the same dictionaries.
        agent.Stop(true);
        string pushed = null;
        TestSupport.RunSta(() =>
        {
            var window = new MarketWebView.MarketWindow();
            window.Show();
            TestSupport.WaitFor(() => false, 300);
            window.RenderMarketDepth(agent.MarketDepthDic[pair], agent.MarketTickerDic[pair], "chart", pair);
            TestSupport.WaitFor(() => false, 300);
            // The script text comes from the string table. Its result is read as a JSObject whose
            // Calls list each function name with its arguments, joined here as name(arg,arg)
            // lines.
            var page = (Awesomium.Core.JSObject)TestSupport.Get<Awesomium.Windows.Forms.WebControl>(window, "webControl").ExecuteJavascriptWithResult(StringLookup.cpi(13346));
            pushed = string.Join("\n", page.Calls.Select(c => c.Key + "(" + string.Join(",", c.Value) + ")"));
            window.Close();
        });
        Assert.Contains("showDepth", pushed);
        // Prices are matched as text in the default format of double.ToString, so the chart
        // arguments must carry the same digits.
        Assert.Contains(agent.MarketDepthDic[pair].Bids[0].Price.ToString(), pushed);
        Assert.Contains(agent.MarketDepthDic[pair].Asks[0].Price.ToString(), pushed);
    }

    /// <summary>Closing the main window (its two flags and Stop) ends the agents and the rate thread.</summary>
    [Fact]
    public void Job13_ClosingTheMainWindowStopsAgentsAndRateThreadAndEndsTheLoop()
    {
        MarketArea area = null;
        TestSupport.RunSta(() =>
        {
            // The flag is static, so it is reset here whatever an earlier run left in it.
            MarketTrading.MarketForm.closingConfirmed = false;
            var form = new MarketTrading.MarketForm();
            // Shown fires inside the message loop. The handler closes the form only after every
            // agent reports Running, so closing is tried on a started area.
            form.Shown += (s, e) =>
            {
                area = TestSupport.Get<MarketArea>(form, "tradeArea");
                Assert.True(TestSupport.WaitFor(() => area.MarketAgentList.All(a => a.Status == AutoJobStatus.Running)));
                form.Close();
            };
            // Closing the window ends this message loop.
            Application.Run(form);
        });
        try
        {
            // Join returns false if the rate thread is still alive after 3 s, which fails the
            // assertion.
            Assert.True(area.ThreadRefreshRmbUsdRate.Join(3000));
            Assert.All(area.MarketAgentList, a => Assert.Equal(AutoJobStatus.Stopped, a.Status));
        }
        finally
        {
            // The flag is static and is left set by closing the window; resetting it keeps later
            // areas from seeing a closed main window.
            MarketArea.IsMainFrameClosed = false;
        }
    }

    [Fact]
    public void SignIn_KeysAndPictureCode()
    {
        // Correct keys: the server checks the HMAC-SHA256 signature of access key plus nonce,
        // returns a token, and the account lists CNY.
        IMarketAgent good = NewAgent(NewMarket("keys", false), NewAccount("keys", "demo-key", "demo-secret"));
        Assert.True(good.Login());
        Assert.True(good.GetAccountInfo().ContainsKey(CurrencyType.CNY));

        // Same market with a key the server does not know. The refusal text must also appear on
        // the account-info status, not only on the login.
        IMarketAgent badKey = NewAgent(NewMarket("keys", false), NewAccount("keys", "other", "demo-secret"));
        Assert.False(badKey.Login());
        Assert.Null(badKey.GetAccountInfo());
        Assert.Equal("无效的访问密钥", badKey.StatusOfGetAccountInfo.LastErrorMsg.Message);

        // The picture comes through the viewer; a wrong code is refused, a missing viewer fails the sign-in.
        var viewer = new CodeViewer { Code = "abc" };
        IMarketAgent pictureMarket = NewAgent(NewMarket("pic", true), NewAccount("pic", "", "", "demo", "demo", "demo"), viewer);
        Assert.False(pictureMarket.Login());
        Assert.NotNull(viewer.Seen);
        Assert.Equal("pic", viewer.SeenMarket.MarketCode);
        Assert.Equal("验证码错误", pictureMarket.StatusOfLogin.LastErrorMsg.Message);
        // No viewer at all: the picture code cannot be answered and Login returns false.
        Assert.False(NewAgent(NewMarket("pic", true), NewAccount("pic", "", "", "demo", "demo", "demo")).Login());
    }

    /// <summary>
    /// Answers the picture-code step without a window. It records the image and market it was
    /// given, passes its fixed Code to DoValid, and returns DoValid's result and message unchanged.
    /// </summary>
    private class CodeViewer : IValidNumViewer
    {
        public string Code;
        public System.Drawing.Image Seen;
        public Market SeenMarket;

        public bool ShowValidWinAndDoValid(IValidNumHandle handle, out string msg)
        {
            Seen = handle.ValidImage;
            SeenMarket = handle.Market;
            return handle.DoValid(Code, out msg);
        }
    }

    [Fact]
    public void HasAccountInfo_FollowsMarketFlags()
    {
        // A key market needs both keys, so a missing secret gives false. A user-name market from
        // NewMarket also needs a trade password: user and password without one give false even
        // when keys are present, while all three give true with no keys.
        Assert.True(NewAgent(NewMarket("flags", false), NewAccount("flags", "a", "s")).IsMarketHasAccountInfo());
        Assert.False(NewAgent(NewMarket("flags", false), NewAccount("flags", "a", "")).IsMarketHasAccountInfo());
        Assert.False(NewAgent(NewMarket("flags", true), NewAccount("flags", "a", "s", "u", "p")).IsMarketHasAccountInfo());
        Assert.True(NewAgent(NewMarket("flags", true), NewAccount("flags", "", "", "u", "p", "t")).IsMarketHasAccountInfo());
    }

    [Fact]
    public void SafePrice_WalksDepthWithMargin()
    {
        // The agent is never started; the depth is placed into MarketDepthDic by hand, so no
        // server call is involved.
        IMarketAgent agent = NewAgent(NewMarket("safe", false), NewAccount("safe", "", ""));
        TradePair pair = new TradePair(CurrencyType.BTC, CurrencyType.CNY);
        var depth = new MarketDepth { LastUpdatedDate = DateTime.Now };
        depth.Asks.AddRange(new[] { new MarketDepthUnit { Price = 100, Amount = 1 }, new MarketDepthUnit { Price = 101, Amount = 1 }, new MarketDepthUnit { Price = 105, Amount = 10 } });
        depth.Bids.AddRange(new[] { new MarketDepthUnit { Price = 99, Amount = 2 }, new MarketDepthUnit { Price = 98, Amount = 1 } });
        agent.MarketDepthDic[pair] = depth;
        double safeAmount;
        int level;
        // 1 + max(10% of 1, 0.5) = 1.5 is covered at the second ask.
        Assert.Equal(101d, agent.GetSafeBuyPrice(pair, 1, out safeAmount, out level));
        Assert.Equal(2d, safeAmount);
        Assert.Equal(2, level);
        // 10 + 10% = 11 needs the third ask.
        Assert.Equal(105d, agent.GetSafeBuyPrice(pair, 10, out safeAmount, out level));
        // 1.5 plus max(0.15, 0.5) is 2.0, exactly the 2 offered at the first bid of 99.
        Assert.Equal(99d, agent.GetSafeSellPrice(pair, 1.5, out safeAmount, out level));
        // Not enough depth: 3 bids in total cannot cover 2.5 + 0.5.
        Assert.Equal(0d, agent.GetSafeSellPrice(pair, 2.6, out safeAmount, out level));
        // Depth older than SafeTime (10 s) is not safe.
        depth.LastUpdatedDate = DateTime.Now.AddSeconds(-11);
        Assert.Equal(0d, agent.GetSafeBuyPrice(pair, 1, out safeAmount, out level));
        // A pair with no depth entry at all also gives 0.
        Assert.Equal(0d, agent.GetSafeBuyPrice(new TradePair(CurrencyType.LTC, CurrencyType.CNY), 1, out safeAmount, out level));
    }

    [Fact]
    public void BuyFee_FollowsMode()
    {
        IMarketAgent agent = NewAgent(NewMarket("fee", false), NewAccount("fee", "", ""));
        // Percent mode from NewSetting: 1000 × 0.2 / 100 = 2, compared to nine decimals to allow
        // for floating-point rounding.
        Assert.Equal(2d, agent.GetBuyFee(1000), 9);
        agent.MarketSetting.BuyFeeRateType = MarketSetting.FeeRateType.Amount;
        agent.MarketSetting.BuyFeeRate = 5;
        // In amount mode BuyFeeRate is the fee itself, whatever the total.
        Assert.Equal(5d, agent.GetBuyFee(1000));
    }

    [Fact]
    public void CrossRates_ThroughTickersAndFiatRate()
    {
        // With 6 CNY per USD, the reverse rate of 1/6 is checked at the end.
        ExchangeRateMgmt.SetExchangeRate(CurrencyType.USD, CurrencyType.CNY, 6);
        IMarketAgent agent = NewAgent(NewMarket("rates", false), NewAccount("rates", "", ""));
        var mgmt = new SupperExchangeRateMgmt();
        double rate;
        var path = new List<string>();
        // With no tickers there is no route from LTC to USD, so the call returns false with rate
        // 0.
        Assert.False(mgmt.GetSupperExchangeRate(agent, CurrencyType.LTC, CurrencyType.USD, out rate, path));
        Assert.Equal(0d, rate);

        agent.MarketTickerDic[new TradePair(CurrencyType.BTC, CurrencyType.CNY)] = new MarketTicker { TradePair = new TradePair(CurrencyType.BTC, CurrencyType.CNY), Last = 3000 };
        agent.MarketTickerDic[new TradePair(CurrencyType.LTC, CurrencyType.BTC)] = new MarketTicker { TradePair = new TradePair(CurrencyType.LTC, CurrencyType.BTC), Last = 0.01 };
        // LTC to BTC at 0.01, BTC to CNY at 3000, CNY to USD at 1/6: 0.01 × 3000 / 6 = 5. The path
        // lists every currency passed through.
        Assert.True(mgmt.GetSupperExchangeRate(agent, CurrencyType.LTC, CurrencyType.USD, out rate, path));
        Assert.Equal(5d, rate, 9);
        Assert.Equal(new[] { "LTC", "BTC", "CNY", "USD" }, path);
        // The same list is reused for the next route, so it is emptied first.
        path.Clear();
        // The other direction: 6 CNY per USD divided by 3000 CNY per BTC gives 0.002.
        Assert.True(mgmt.GetSupperExchangeRate(agent, CurrencyType.USD, CurrencyType.BTC, out rate, path));
        Assert.Equal(0.002, rate, 9);
        Assert.True(mgmt.GetSupperExchangeRate(agent, CurrencyType.CNY, CurrencyType.CNY, out rate, new List<string>()));
        Assert.Equal(1d, rate);
        Assert.Equal(1d / 6, ExchangeRateMgmt.GetExchangeRate(CurrencyType.CNY, CurrencyType.USD).Rate, 9);
    }

    [Fact]
    public void Counters_DecideDepthAndTradeRefresh()
    {
        IMarketAgent agent = NewAgent(NewMarket("counters", false), NewAccount("counters", "", ""));
        TradePair btc = new TradePair(CurrencyType.BTC, CurrencyType.CNY), ltc = new TradePair(CurrencyType.LTC, CurrencyType.CNY);
        // Counter totals per pair: BTC/CNY depth 1; LTC/CNY trade 2 − 1 = 1 and depth 1 − 1 = 0.
        // The checks expect depth only for BTC, trades only for LTC, and tickers for all three
        // default pairs.
        agent.DataRefreshFlagCounterDic.AddCounterValue(btc, DataRefreshFlagCounterDic.FlagCounterType.Depth, 1);
        agent.DataRefreshFlagCounterDic.AddCounterValue(ltc, DataRefreshFlagCounterDic.FlagCounterType.Trade, 2);
        agent.DataRefreshFlagCounterDic.AddCounterValue(ltc, DataRefreshFlagCounterDic.FlagCounterType.Trade, -1);
        agent.DataRefreshFlagCounterDic.AddCounterValue(ltc, DataRefreshFlagCounterDic.FlagCounterType.Depth, 1);
        agent.DataRefreshFlagCounterDic.AddCounterValue(ltc, DataRefreshFlagCounterDic.FlagCounterType.Depth, -1);
        agent.Start();
        try
        {
            Assert.Equal(AutoJobStatus.Running, agent.Status);
            Assert.True(WaitFor(() => agent.MarketTickerDic.Count == 3 && agent.MarketDepthDic.ContainsKey(btc) && agent.MarketTradeDic.ContainsKey(ltc)));
            // The extra half second lets more refresh rounds run, so the key checks also show that
            // no other pair is fetched later.
            Thread.Sleep(500);
            Assert.Equal(new[] { btc }, agent.MarketDepthDic.Keys.ToArray());
            Assert.Equal(new[] { ltc }, agent.MarketTradeDic.Keys.ToArray());
            Assert.NotEmpty(agent.MarketTradeDic[ltc].TradeList);
            // The account has empty keys, so no balances are ever loaded.
            Assert.Null(agent.AccountInfo);
        }
        finally
        {
            agent.Stop(true);
        }
    }

    [Fact]
    public void Orders_CrossRestCancelAndRefuse()
    {
        // A fresh market code per run: the stand-in keeps its books and balances while it runs.
        string code = "orders" + Guid.NewGuid().ToString("N");
        IMarketAgent agent = NewAgent(NewMarket(code, false), NewAccount(code, "demo-key", "demo-secret"));
        TradePair pair = new TradePair(CurrencyType.BTC, CurrencyType.CNY);
        Assert.True(agent.Login());
        agent.DataRefreshFlagCounterDic.AddCounterValue(pair, DataRefreshFlagCounterDic.FlagCounterType.Depth, 1);
        agent.Start();
        Assert.True(WaitFor(() => agent.MarketDepthDic.ContainsKey(pair) && agent.AccountInfo != null));
        agent.Stop(true);
        List<MarketDepthUnit> asks = agent.MarketDepthDic[pair].Asks;
        MarketDepthUnit bestBid = agent.MarketDepthDic[pair].Bids[0];

        // A buy up to the second ask takes the first ask whole and the rest from the second, each at its own price.
        double amount = asks[0].Amount + 0.1;
        var cross = new MarketOrder { TradePair = pair, Price = asks[1].Price, AmountOriginal = amount };
        Assert.True(agent.Buy(cross));
        AccountInfo after = agent.GetAccountInfo();
        // The server starts each account with 10 BTC and 100000 CNY, and this code is new, so
        // nothing else has changed them.
        Assert.Equal(10 + amount, after.GetFreeAmount(CurrencyType.BTC), 9);
        Assert.Equal(100000 - asks[0].Amount * asks[0].Price - 0.1 * asks[1].Price, after.GetFreeAmount(CurrencyType.CNY), 6);
        // Nothing stays frozen: each fill releases the CNY frozen at the order price and returns
        // the part saved by the cheaper fill.
        Assert.Equal(0d, after.GetFrozenAmount(CurrencyType.CNY), 6);

        // A buy below the best bid rests, freezing its total; cancel gives it back; a second cancel is refused.
        var rest = new MarketOrder { TradePair = pair, Price = bestBid.Price - 10, AmountOriginal = 1 };
        Assert.True(agent.Buy(rest));
        // A resting buy of 1 freezes its price × 1 in CNY.
        Assert.Equal(rest.Price, agent.GetAccountInfo().GetFrozenAmount(CurrencyType.CNY), 6);
        MarketOrder open = agent.GetOrders(true, pair).Single();
        Assert.Equal(rest.OrderId, open.OrderId);
        Assert.Equal(StringLookup.GetString(1738), open.Status);
        Assert.True(agent.Cancel(open));
        Assert.Equal(0d, agent.GetAccountInfo().GetFrozenAmount(CurrencyType.CNY), 6);
        // A second cancel of the same order is refused, and the server's text is reported on
        // StatusOfCancelOrder.
        Assert.False(agent.Cancel(open));
        Assert.Equal("委托已成交或已撤销", agent.StatusOfCancelOrder.LastErrorMsg.Message);
        Assert.Empty(agent.GetOrders(true, pair));
        // The filled cross order and the cancelled order both count, but neither is open.
        Assert.Equal(2, agent.GetOrders(false, pair).Count);

        // More than the balance is refused with the exchange's message.
        Assert.False(agent.Sell(new MarketOrder { TradePair = pair, Price = bestBid.Price, AmountOriginal = 1000 }));
        Assert.Equal("余额不足：BTC", agent.StatusOfSellOrder.LastErrorMsg.Message);
    }
}
