// Tests of the screens: the control tab, the wait dialog and the depth chart.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Awesomium.Core;
using Awesomium.Windows.Forms;
using BtcJL.Business;
using BtcJL.Common;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.MarketEngines.TradeMgmt;
using BtcJL.Utility;
using Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Every test runs its UI on the thread TestSupport.RunSta provides and waits on changing state
/// with TestSupport.WaitFor instead of a fixed sleep.
/// </summary>
public class ScreensTests
{
    [Fact]
    public void ControlTabStopsAndStartsTheSelectedAgent()
    {
        // Only this test in the class starts the server; the agent below is built from cached
        // market, account and setting data for the current user.
        TestSupport.StartServer();
        TestSupport.RunSta(() =>
        {
            string code = StringLookup.cpi(7336);
            string user = BtcJLContext.CurUser.UserId;
            var area = new MarketArea();
            IMarketAgent agent = MarketAgentFactory.NewMarketAgent(MarketDS.GetMarketFromCache(code),
                MarketAccountDS.GetMarketAccountFromCache(code, user), MarketSettingDS.GetMarketSettingFromCache(code, user), area, null);
            area.AddMarketAgent(agent);
            area.Start();
            // The finally block stops the area even when an assertion fails, so its agent does not
            // keep running into later tests.
            try
            {
                using (var form = new Trading.MarketControlForm(area))
                {
                    form.Show();
                    Assert.True(form.HasStarted);
                    ListView list = TestSupport.Get<ListView>(form, "agentList");
                    Assert.Equal(agent.Market.MarketName, list.Items[0].Text);
                    Assert.True(TestSupport.WaitFor(() => list.Items[0].SubItems[1].Text == "运行中"));
                    // Stop and Start act on the selected row, so row 0 is selected first; each
                    // click is followed by waiting until the agent's status and the row's status
                    // text both agree.
                    list.Items[0].Selected = true;

                    TestSupport.Call(form, "btnStop_Click", null, EventArgs.Empty);
                    Assert.True(TestSupport.WaitFor(() => agent.Status == AutoJobStatus.Stopped && list.Items[0].SubItems[1].Text == "已停止"));
                    TestSupport.Call(form, "btnStart_Click", null, EventArgs.Empty);
                    Assert.True(TestSupport.WaitFor(() => agent.Status == AutoJobStatus.Running && list.Items[0].SubItems[1].Text == "运行中"));
                }
            }
            finally { area.Stop(true); }
        });
    }

    [Fact]
    public void WaitDialogCountsAndTimesOut()
    {
        // The work blocks on this event for up to 10 seconds and it is set only after RunSta
        // returns, so the first dialog, given a count of 1, ends by timing out while its work is
        // still blocked.
        var release = new ManualResetEvent(false);
        TestSupport.RunSta(() =>
        {
            using (var dialog = new Notifications.WaitDialog((s, e) => release.WaitOne(10000), 1, "wait", true, true))
            {
                dialog.ShowDialog();
                // After ShowDialog returns, Message gives the dialog's outcome, here the timeout
                // text formatted with the count 1.
                Assert.Equal(string.Format(StringLookup.cpi(7804), 1), dialog.Message());
                // The count stops when the dialog starts to fade out.
                Assert.Equal(string.Format(StringLookup.cpi(7792), 1), TestSupport.Get<Label>(dialog, "countdownLabel").Text);
            }
            // A work method that throws closes the dialog with its error; once disposed, its fade timer stops.
            Notifications.WaitDialog failed;
            using (failed = new Notifications.WaitDialog((s, e) => { throw new InvalidOperationException("work failed"); }, 30, "wait", true, true))
            {
                failed.ShowDialog();
                Assert.Equal("work failed", failed.Message());
            }
            // The timer is read after the using block has disposed the dialog, which is why the
            // variable is declared outside it.
            Assert.False(TestSupport.Get<System.Windows.Forms.Timer>(failed, "fadeTimer").Enabled);
        });
        release.Set();
    }

    [Fact]
    public void WaitDialogCancels()
    {
        var release = new ManualResetEvent(false);
        try
        {
            // Returning false for other forms or while the dialog is still fading in keeps the
            // handler waiting; OnClick raises the picture's Click as a user click would.
            TestSupport.DialogHandler = f =>
            {
                if (!(f is Notifications.WaitDialog) || f.Opacity < 1) return false;
                TestSupport.Call(TestSupport.Get<PictureBox>(f, "cancelPicture"), "OnClick", EventArgs.Empty);
                return true;
            };
            TestSupport.RunSta(() =>
            {
                // The blocking work and a count of 30 keep the dialog open, so the handler's
                // cancel decides its outcome.
                using (var dialog = new Notifications.WaitDialog((s, e) => release.WaitOne(10000), 30, "wait", true, true))
                {
                    dialog.ShowDialog();
                    Assert.Equal(StringLookup.cpi(7770), dialog.Message());
                }
            });
        }
        finally
        {
            // Both are reset in finally so a failed assertion neither leaves the handler catching
            // later tests' forms nor leaves the work thread blocked.
            TestSupport.DialogHandler = null;
            release.Set();
        }
    }

    [Fact]
    public void DepthChartPushesBothSeriesToThePage()
    {
        TestSupport.RunSta(() =>
        {
            using (var window = new MarketWebView.MarketWindow())
            {
                // Reading Handle creates the native window before the page's source and calls are
                // checked.
                IntPtr handle = window.Handle;
                var web = (WebControl)window.Controls[0];
                Assert.Equal(Environment.CurrentDirectory + StringLookup.cpi(12334), web.Source.LocalPath);
                var chart = (JSObject)web.ExecuteJavascriptWithResult(StringLookup.cpi(13346));
                var page = (JSObject)web.ExecuteJavascriptWithResult(StringLookup.cpi(13378));
                // The page-ready hook drew the empty chart and ran the page's member with the page as its object.
                Assert.Equal(StringLookup.cpi(13362), chart.Calls[0].Key);
                Assert.Same(page, ((JSObject)page[StringLookup.cpi(13474)]).Calls[0].Value[0]);

                // Sums run from the best bid down: 100→1, 99→1+2=3, 20→3+5=8; a third of 100 is
                // about 33.3, 20 is the first below it and is the last kept, so 10 is dropped.
                var depth = new MarketDepth();
                depth.Bids.Add(new MarketDepthUnit { Price = 100, Amount = 1 });
                depth.Bids.Add(new MarketDepthUnit { Price = 99, Amount = 2 });
                depth.Bids.Add(new MarketDepthUnit { Price = 20, Amount = 5 });
                depth.Bids.Add(new MarketDepthUnit { Price = 10, Amount = 5 });
                // Asks accumulate from the lowest: 101→1.5, 102→1.5+0.5=2.
                depth.Asks.Add(new MarketDepthUnit { Price = 101, Amount = 1.5 });
                depth.Asks.Add(new MarketDepthUnit { Price = 102, Amount = 0.5 });
                var pair = new TradePair(CurrencyType.BTC, CurrencyType.CNY);
                window.RenderMarketDepth(depth, new MarketTicker { TradePair = pair, Last = 100.5 }, "title", pair);

                KeyValuePair<string, object[]> call = chart.Calls[chart.Calls.Count - 1];
                Assert.Equal(StringLookup.cpi(13362), call.Key);
                // Bids lowest kept first (the first below a third of the best ends them), asks after the bids' slots.
                Assert.Equal("[[20,8],[99,3],[100,1],null,null]", JArray.Parse(call.Value[0].ToString()).ToString(Formatting.None));
                // Each series has one slot per point of both, five here: asks fill the two slots
                // after the three bid slots, and bids leave those two null.
                Assert.Equal("[null,null,null,[101,1.5],[102,2]]", JArray.Parse(call.Value[1].ToString()).ToString(Formatting.None));
                // Arguments 2 and 3 are the lowest kept bid and the highest ask, followed by the
                // pair's two currencies and the title; argument 7 is the ticker as JSON.
                Assert.Equal(new[] { "20", "102", "BTC", "CNY", "title" }, Array.ConvertAll(new[] { 2, 3, 4, 5, 6 }, i => call.Value[i].ToString()));
                Assert.Equal(100.5, (double)JObject.Parse(call.Value[7].ToString())["Last"]);

                // With no asks the bids are drawn alone.
                depth.Asks.Clear();
                window.RenderMarketDepth(depth, null, "title", pair);
                Assert.Equal("[[20,8],[99,3],[100,1]]", JArray.Parse(chart.Calls[chart.Calls.Count - 1].Value[0].ToString()).ToString(Formatting.None));

                // A null depth makes the window call a different chart member instead of drawing
                // the series.
                window.RenderMarketDepth(null, null, "title", pair);
                Assert.Equal(StringLookup.cpi(13608), chart.Calls[chart.Calls.Count - 1].Key);
            }
        });
    }
}
