// Tests of the trading view and its order rules, against the stand-in exchange.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Views;
using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using Localization;
using Xunit;

/// <summary>
/// Each test drives the trading view through its private handlers, called by name via
/// TestSupport.Call, and reads what the view showed through TestSupport.MessageTexts and
/// LastMessage. The quoted handler and field names are therefore part of what the view must keep.
/// Most tests go through WithView, which builds one btcstar agent with or without keys. The last
/// two tests build the main window or the browser form themselves.
/// </summary>
public class TradingViewTests
{
    /// <summary>
    /// The agent's depth and trade dictionaries are keyed by this pair.
    /// </summary>
    private static readonly TradePair BtcCny = TradePair.FromString("BTC/CNY");

    /// <summary>
    /// Opens the view over one running key-based market whose account holds the stand-in's demo keys
    /// (or none), waits until its depth shows (and, with keys, the sign-in and balances), runs body.
    /// </summary>
    private static void WithView(bool withKeys, Action<DesignerForm, IMarketAgent> body)
    {
        // StartServer runs outside RunSta, before any agent or area is built.
        TestSupport.StartServer();
        TestSupport.RunSta(() =>
        {
            UserInfo user = BtcJLContext.CurUser;
            MarketAccount account = new MarketAccount { MarketCode = "btcstar", User = user };
            // Keys are set only when withKeys holds, so a keyless account lets the tests check the
            // not-signed-in refusals.
            if (withKeys)
            {
                account.AccessKey = user.EnText("demo-key");
                account.SecretKey = user.EnText("demo-secret");
            }
            // The main-window test clears this flag in its finally block as well, so the area
            // starts with it false here whatever ran before.
            MarketArea.IsMainFrameClosed = false;
            MarketArea area = new MarketArea();
            IMarketAgent agent = MarketAgentFactory.NewMarketAgent(MarketDS.GetMarketFromCache("btcstar"), account,
                MarketSettingDS.GetMarketSettingFromCache("btcstar", user.UserId), area, null);
            area.AddMarketAgent(agent);
            area.Start();
            DesignerForm form = new DesignerForm(area);
            form.Show();
            try
            {
                DataGridView bids = TestSupport.Get<DataGridView>(form, "bidsGrid"), trades = TestSupport.Get<DataGridView>(form, "tradesGrid");
                // Waits until the bid and trade grids both have rows. With keys it also waits
                // until AccountInfo is set. A timeout makes WaitFor return false and fails the
                // assert.
                Assert.True(TestSupport.WaitFor(() => bids.Rows.Count > 0 && trades.Rows.Count > 0 && (!withKeys || agent.AccountInfo != null)));
                body(form, agent);
            }
            finally
            {
                // The view stays undisposed: an order refresh still in flight would otherwise invoke on a closing form.
                area.Stop(true);
                // The condition is never true, so this always waits the full 500 before the view
                // is hidden, giving work begun before Stop time to end.
                TestSupport.WaitFor(() => false, 500);
                form.Hide();
            }
        });
    }

    private static void Type(DesignerForm form, string box, string text)
    {
        TestSupport.Get<TextBox>(form, box).Text = text;
    }

    private static string Click(DesignerForm form, string handler)
    {
        // The message list is cleared first, so LastMessage reflects only what this handler shows.
        // It stays null when nothing is shown synchronously, which is why asynchronous orders are
        // then awaited with WaitFor.
        TestSupport.MessageTexts.Clear();
        TestSupport.Call(form, handler, null, EventArgs.Empty);
        return TestSupport.LastMessage;
    }

    [Fact]
    public void BuyAtManualPriceReachesStandInAndIsCancelledFromItsButton()
    {
        WithView(true, (form, agent) =>
        {
            DataGridView orders = TestSupport.Get<DataGridView>(form, "orderGrid");
            // The price is 100 below the best bid, so the buy stays open rather than filling. It
            // is rounded to 2 places so the row can be found by exact price, e.g. a best bid of
            // 3050.5 gives 2950.5.
            double price = Math.Round(agent.MarketDepthDic[BtcCny].Bids[0].Price - 100, 2);
            Type(form, "buyPriceInput", price.ToString());
            Type(form, "buyAmountInput", "0.01");
            Click(form, "OnBuyClick");
            Assert.True(TestSupport.WaitFor(() => TestSupport.LastMessage != null));
            Assert.Equal(StringLookup.cpi(1234) + StringLookup.cpi(1258), TestSupport.LastMessage);

            // The order list refreshes with the open order; its cancel button cancels it on the stand-in.
            Func<int> row = () => orders.Rows.Cast<DataGridViewRow>().ToList().FindIndex(r => ((MarketOrder)r.DataBoundItem).Price == price);
            // The order list refreshes asynchronously, so row() recomputes the index on each use
            // instead of caching it.
            Assert.True(TestSupport.WaitFor(() => row() >= 0));
            string id = ((MarketOrder)orders.Rows[row()].DataBoundItem).OrderId;
            // The cancel button column is found by its resource-string name rather than by
            // position.
            int button = orders.Columns[StringLookup.cpi(882)].Index;
            // The row header of the order's row paints as the grid's own.
            using (Graphics g = orders.CreateGraphics())
            {
                // Column index -1 makes these the paint arguments for the row-header cell of the
                // order's row.
                var header = new DataGridViewCellPaintingEventArgs(orders, g, orders.ClientRectangle, orders.GetCellDisplayRectangle(-1, row(), false), row(), -1,
                    DataGridViewElementStates.None, null, null, "", orders.RowHeadersDefaultCellStyle, new DataGridViewAdvancedBorderStyle(), DataGridViewPaintParts.All);
                TestSupport.Call(form, "PaintOrderCell", orders, header);
                // Handled stays false, meaning PaintOrderCell leaves the header to the grid's own
                // painting.
                Assert.False(header.Handled);
            }
            TestSupport.MessageTexts.Clear();
            // The current cell and the event args both point at the cancel button of the order's
            // row.
            orders.CurrentCell = orders.Rows[row()].Cells[button];
            TestSupport.Call(form, "HandleOrderGridCellClick", null, new DataGridViewCellEventArgs(button, row()));
            Assert.True(TestSupport.WaitFor(() => TestSupport.LastMessage != null));
            Assert.Equal(StringLookup.cpi(1246) + StringLookup.cpi(1258), TestSupport.LastMessage);
            // Once the cancel message has appeared, the order id must be gone from the agent's
            // order list for the pair.
            Assert.DoesNotContain(agent.GetOrders(true, BtcCny), o => o.OrderId == id);
        });
    }

    [Fact]
    public void OrdersAreRefusedWithTheirMessages()
    {
        WithView(true, (form, agent) =>
        {
            // Too little balance: the demo account holds 100000 CNY and 10 BTC.
            Type(form, "buyPriceInput", "3000");
            // 1000 at 3000 costs 3,000,000 CNY, far over 100000, and selling 1000 BTC exceeds the
            // 10 held, so both sides are refused.
            Type(form, "buyAmountInput", "1000");
            Assert.Equal(StringLookup.cpi(1476), Click(form, "OnBuyClick"));
            Type(form, "sellPriceInput", "3000");
            Type(form, "sellAmountBox", "1000");
            // The sell refusal formats in the pair's first currency, BTC.
            Assert.Equal(string.Format(StringLookup.cpi(1586), BtcCny.FirstCurrency), Click(form, "OnSellClick"));

            // Zero price: the safe price of an amount the depth cannot cover is 0.
            TestSupport.Get<RadioButton>(form, "buyAutoToggle").Checked = true;
            // In auto mode the price comes from the depth, and 100000 BTC is more than the depth
            // holds, so the price is 0 and the buy is refused with the zero-price message.
            Type(form, "buyAmountInput", "100000");
            Assert.Equal(StringLookup.cpi(1456), Click(form, "OnBuyClick"));

            // A stopped market.
            agent.Stop(true);
            Assert.Equal(StringLookup.cpi(1280), Click(form, "OnBuyClick"));
            Assert.Equal(StringLookup.cpi(1280), Click(form, "OnSellClick"));
        });
    }

    [Fact]
    public void OrdersOfAMarketNotSignedInAreRefused()
    {
        WithView(false, (form, agent) =>
        {
            Type(form, "buyPriceInput", "3000");
            Type(form, "buyAmountInput", "0.01");
            // Without keys both sides are refused with one message, and the buy button is also
            // disabled.
            Assert.Equal(StringLookup.cpi(1312), Click(form, "OnBuyClick"));
            Assert.Equal(StringLookup.cpi(1312), Click(form, "OnSellClick"));
            Assert.False(TestSupport.Get<Button>(form, "buyButton").Enabled);
        });
    }

    [Fact]
    public void EmptyDepthSidesTradeListsAndMarketsLeaveTheViewWorking()
    {
        WithView(true, (form, agent) =>
        {
            TestSupport.Get<RadioButton>(form, "buyAutoToggle").Checked = true;
            // The sell price is emptied first, so the assert below proves the fraction click left
            // it empty rather than keeping an old value.
            Type(form, "sellPriceInput", "");
            // This label is the one the fraction test treats as one third of the free amount.
            Label third = TestSupport.Get<GroupBox>(form, "sellGroupBox").Controls.OfType<Label>().Single(l => l.Text == StringLookup.cpi(1964));
            // An empty depth and a trade whose list is null replace the live data, so each
            // refresher called below must cope with missing sides.
            agent.MarketDepthDic[BtcCny] = new MarketDepth();
            agent.MarketTradeDic[BtcCny] = new MarketTrade { TradeList = null };
            TestSupport.Call(form, "UpdateBuyableAmount");
            // With an empty depth, the buyable amount label is blanked.
            Assert.Equal("", TestSupport.Get<Label>(form, "buyableAmountLabel").Text);
            TestSupport.Call(form, "RefreshBidPrice", third, EventArgs.Empty);
            Assert.Equal("", TestSupport.Get<TextBox>(form, "sellPriceInput").Text);
            TestSupport.Call(form, "RefreshTrades");
            // A null trade list leaves the trades grid with no data source.
            Assert.Null(TestSupport.Get<DataGridView>(form, "tradesGrid").DataSource);
            // With no pair chosen a sell is refused as a buy is.
            TestSupport.Call(form, "SelectMarket", agent, null);
            Assert.Equal(StringLookup.cpi(1344), Click(form, "OnSellClick"));
        });
        // A view over no market, and over a market without pairs, opens with nothing chosen.
        TestSupport.RunSta(() =>
        {
            // With count 0 the area has no agent. With count 1 it has one agent with its pair list
            // cleared, so one market button shows but no pair buttons.
            foreach (int count in new[] { 0, 1 })
            {
                MarketArea area = new MarketArea();
                if (count == 1)
                {
                    IMarketAgent bare = MarketAgentFactory.NewMarketAgent(MarketDS.GetMarketFromCache("btcstar"), new MarketAccount { MarketCode = "btcstar", User = BtcJLContext.CurUser },
                        MarketSettingDS.GetMarketSettingFromCache("btcstar", BtcJLContext.CurUser.UserId), area, null);
                    bare.SupportedTradePairs.Clear();
                    area.AddMarketAgent(bare);
                }
                using (DesignerForm view = new DesignerForm(area))
                {
                    view.Show();
                    Assert.Equal(count, TestSupport.Get<FlowLayoutPanel>(view, "buttonPanel").Controls.Count);
                    Assert.Empty(TestSupport.Get<FlowLayoutPanel>(view, "pairButtonPanel").Controls);
                }
            }
        });
    }

    [Fact]
    public void SafePriceModeBuysAtTheSafePrice()
    {
        WithView(true, (form, agent) =>
        {
            double safeAmount;
            int level;
            TestSupport.Get<RadioButton>(form, "buyAutoToggle").Checked = true;
            Type(form, "buyAmountInput", "0.01");
            // The expected price comes from the agent's own method with the same amount, so the
            // test follows whatever rule that method uses. Its out values are not checked.
            double expected = agent.GetSafeBuyPrice(BtcCny, 0.01, out safeAmount, out level);
            Assert.True(expected > 0);
            Assert.Equal(expected.ToString(), TestSupport.Get<TextBox>(form, "buyPriceInput").Text);
            Click(form, "OnBuyClick");
            Assert.True(TestSupport.WaitFor(() => TestSupport.LastMessage != null));
            // Ids are parsed as numbers so the newest order sorts last; as strings, "10" would
            // sort before "9".
            MarketOrder last = agent.GetOrders(false, BtcCny).OrderBy(o => long.Parse(o.OrderId)).Last();
            Assert.Equal(expected, last.Price);
        });
    }

    [Fact]
    public void FractionLabelFillsThatShareOfTheFreeAmountAndTheBestBid()
    {
        WithView(true, (form, agent) =>
        {
            // A filled sellable label marks the balances as loaded, so the free amount read below
            // is current.
            Assert.True(TestSupport.WaitFor(() => TestSupport.Get<Label>(form, "sellableAmountLabel").Text != ""));
            Label third = TestSupport.Get<GroupBox>(form, "sellGroupBox").Controls.OfType<Label>().Single(l => l.Text == StringLookup.cpi(1964));
            TestSupport.Call(form, "RefreshBidPrice", third, EventArgs.Empty);
            // One third of the free first-currency amount, rounded to 6 places: 10 BTC gives
            // 3.333333. The price is set to the best bid.
            Assert.Equal(Math.Round(agent.GetCurrencyFreeAmount(BtcCny.FirstCurrency) / 3, 6).ToString(), TestSupport.Get<TextBox>(form, "sellAmountBox").Text);
            Assert.Equal(agent.MarketDepthDic[BtcCny].Bids[0].Price.ToString(), TestSupport.Get<TextBox>(form, "sellPriceInput").Text);
        });
    }

    [Fact]
    public void DepthRowsAreNumberedFromOneAndAClickFillsThePrice()
    {
        WithView(false, (form, agent) =>
        {
            DataGridView bids = TestSupport.Get<DataGridView>(form, "bidsGrid"), asks = TestSupport.Get<DataGridView>(form, "asksGrid");
            // Depth rows show a prefix string plus a 1-based index, so row 0 reads 1 and row 1
            // reads 2.
            Assert.Equal(StringLookup.cpi(1628) + "1", bids.Rows[0].Cells[0].FormattedValue);
            Assert.Equal(StringLookup.cpi(1622) + "2", asks.Rows[1].Cells[0].FormattedValue);
            asks.CurrentCell = asks.Rows[1].Cells[1];
            // Clicking an ask row copies that row's PriceString into the buy price and switches
            // buying to manual pricing.
            TestSupport.Call(form, "OnAskDepthCellClick", null, new DataGridViewCellEventArgs(1, 1));
            Assert.Equal(((MarketDepthUnit)asks.Rows[1].DataBoundItem).PriceString, TestSupport.Get<TextBox>(form, "buyPriceInput").Text);
            Assert.True(TestSupport.Get<RadioButton>(form, "buyManualToggle").Checked);
        });
    }

    [Fact]
    public void EveryMarketButtonOfTheMainWindowIsShownAndTheTenthOpensItsPairs()
    {
        TestSupport.StartServer();
        TestSupport.RunSta(() =>
        {
            // This static flag is cleared before the window is built, so an earlier run's value
            // does not affect the close at the end.
            MarketTrading.MarketForm.closingConfirmed = false;
            var main = new MarketTrading.MarketForm();
            // The checks run in the Shown handler, so they happen inside the message loop that
            // Application.Run starts.
            main.Shown += (s, e) =>
            {
                TabControl tabs = TestSupport.Get<TabControl>(main, "nbcMain");
                tabs.SelectedTab = TestSupport.Get<TabPage>(main, "tabPageDesigner");
                DesignerForm form = TestSupport.Get<DesignerForm>(main, "ucDesigner");
                FlowLayoutPanel markets = TestSupport.Get<FlowLayoutPanel>(form, "buttonPanel");
                // Ten market buttons are expected. Each must lie fully inside the panel's client
                // area, and the panel must end left of the submit button.
                Assert.True(TestSupport.WaitFor(() => markets.Controls.Count == 10));
                Assert.All(markets.Controls.Cast<Control>(), b => Assert.True(markets.ClientRectangle.Contains(b.Bounds), b.Text));
                Assert.True(markets.Right <= TestSupport.Get<Button>(form, "submitButton").Left);

                // Checking the tenth button selects its market, whose pairs must be exactly
                // BTC/USD and LTC/BTC, in that order.
                RadioButton tenth = (RadioButton)markets.Controls[9];
                tenth.Checked = true;
                FlowLayoutPanel pairs = TestSupport.Get<FlowLayoutPanel>(form, "pairButtonPanel");
                Assert.Equal(new[] { "BTC/USD", "LTC/BTC" }, pairs.Controls.Cast<Control>().Select(c => c.Text));
                IMarketAgent agent = (IMarketAgent)TestSupport.Get<object>(form, "marketAgent");
                Assert.Equal(tenth.Text, agent.Market.MarketName);
                DataGridView bids = TestSupport.Get<DataGridView>(form, "bidsGrid"), trades = TestSupport.Get<DataGridView>(form, "tradesGrid");
                TradePair btcUsd = TradePair.FromString("BTC/USD");
                // BTC/USD must become active. The bids grid must bind to that pair's own Bids
                // list, and the first trades row must be one of its trades.
                Assert.True(TestSupport.WaitFor(() => agent.MarketDepthDic.ContainsKey(btcUsd) && bids.DataSource == agent.MarketDepthDic[btcUsd].Bids
                    && trades.Rows.Count > 0 && agent.MarketTradeDic[btcUsd].TradeList.Contains((MarketTradeUnit)trades.Rows[0].DataBoundItem)));
                main.Close();
            };
            try { Application.Run(main); }
            finally { MarketArea.IsMainFrameClosed = false; }
        });
    }

    [Fact]
    public void PairWebPageShowsTheAddressOfTheMarketsRuleElseTheStartPage()
    {
        TestSupport.RunSta(() =>
        {
            var browser = new MarketBrowser.BrowserForm();
            browser.Show();
            // Each lookup navigates the browser to the market's pair and reads back the control's
            // Source as text.
            Func<string, string, string> show = (code, pair) =>
            {
                browser.NavigateToPair(MarketDS.GetMarketFromCache(code), TradePair.FromString(pair));
                return TestSupport.Get<Awesomium.Windows.Forms.WebControl>(browser, "web_browser_control").Source.ToString();
            };
            // huobi and bitdragon are compared with fixed resource strings, while coinbox builds
            // its address from the pair, lowercase with the slash dropped: LTC/BTC gives ltcbtc.
            Assert.Equal(StringLookup.cpi(16490), show("huobi", "LTC/CNY"));
            Assert.EndsWith("/coinbox/?pair=ltcbtc", show("coinbox", "LTC/BTC"));
            Assert.Equal(StringLookup.cpi(13546), show("bitdragon", "LTC/CNY"));
            // A page on a host that a rule claims gets that rule's scripts.
            var web = TestSupport.Get<Awesomium.Windows.Forms.WebControl>(browser, "web_browser_control");
            // The host is built from a resource string under .localhost, so the page loads on a
            // host that a rule claims.
            web.Source = new Uri("http://" + StringLookup.cpi(15590) + ".localhost/");
            var header = (Awesomium.Core.JSObject)web.ExecuteJavascriptWithResult(string.Format(StringLookup.cpi(14858), StringLookup.cpi(15666)));
            // The script's result must hold exactly one call under the named property, and that
            // call's key is compared.
            Assert.Equal(StringLookup.cpi(13448), ((Awesomium.Core.JSObject)header[StringLookup.cpi(13474)]).Calls.Single().Key);
            browser.Close();
        });
    }
}
