/*
 * Shows market depth in an embedded Awesomium web page hosted by a form. The constructor loads the
 * lookup strings and points the web control at a page under the current directory. When the
 * document is ready, OnPageReady calls a chart method and a page hook. RenderMarketDepth turns a
 * MarketDepth into two cumulative series plus ticker JSON and stores them in a MarketDataState. It
 * then pushes that state to the page on the UI thread through Invoke. Dispose shuts down WebCore
 * only when the web control had no parent view.
 */
using Awesomium.Core;
using Awesomium.Windows.Forms;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace MarketWebView
{
	internal partial class MarketWindow : Form
	{
		public MarketWindow()
		{
			// Strings are ensured loaded before InitializeComponent, which reads several of them
			// through the same lookup.
			MarketWindow.RunStartup();
			this.InitializeComponent();
			// This replaces the absolute Source set in InitializeComponent, so the loaded page
			// depends on the process working directory.
			this.webControl.Source = new Uri(Environment.CurrentDirectory + Localization.StringLookup.cpi(12334));
		}

		private void OnPageReady(object sender, EventArgs e)
		{
			JSValue argument = Localization.StringLookup.cpi(12380);
			// The same chart method is called again by PushDataToPage with eight arguments; here
			// it receives one.
			JSObject chart = (JSObject)this.webControl.ExecuteJavascriptWithResult(Localization.StringLookup.cpi(13346));
			chart.Invoke(Localization.StringLookup.cpi(13362), new JSValue[]
			{
				argument
			});
			object page = (JSObject)this.webControl.ExecuteJavascriptWithResult(Localization.StringLookup.cpi(13378));
			// Call sites are created on first use and cached in static fields shared by every
			// MarketWindow.
			if (CallSiteCache.IsTrueSite == null)
			{
				CallSiteCache.IsTrueSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, ExpressionType.IsTrue, typeof(MarketWindow), new CSharpArgumentInfo[]
				{
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
				}));
			}
			if (CallSiteCache.NotEqualSite == null)
			{
				CallSiteCache.NotEqualSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.BinaryOperation(CSharpBinderFlags.None, ExpressionType.NotEqual, typeof(MarketWindow), new CSharpArgumentInfo[]
				{
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.Constant, null)
				}));
			}
			// The result of page != null is evaluated dynamically and then converted to bool; a
			// null page ends the handler here.
			object notNull = CallSiteCache.NotEqualSite.Target(CallSiteCache.NotEqualSite, page, null);
			if (!CallSiteCache.IsTrueSite.Target(CallSiteCache.IsTrueSite, notNull))
			{
				return;
			}
			if (CallSiteCache.InvokeMemberSite == null)
			{
				CallSiteCache.InvokeMemberSite = CallSite<Action<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, Localization.StringLookup.cpi(13448), null, typeof(MarketWindow), new CSharpArgumentInfo[]
				{
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
				}));
			}
			if (CallSiteCache.GetMemberSite == null)
			{
				CallSiteCache.GetMemberSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, Localization.StringLookup.cpi(13474), typeof(MarketWindow), new CSharpArgumentInfo[]
				{
					CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
				}));
			}
			// A member is read from the page object, and a named method is then invoked on it with
			// the page object as the argument; that method's result is discarded.
			object member = CallSiteCache.GetMemberSite.Target(CallSiteCache.GetMemberSite, page);
			CallSiteCache.InvokeMemberSite.Target(CallSiteCache.InvokeMemberSite, member, page);
		}

		internal static void RunStartup()
		{
			Services.Startup.EnsureStringsLoaded();
		}

		/// <summary>
		/// Used when no depth is supplied; it runs inside Invoke and does nothing if the chart
		/// object is null.
		/// </summary>
		private void PushEmptyData()
		{
			JSObject chart = (JSObject)this.webControl.ExecuteJavascriptWithResult(Localization.StringLookup.cpi(13346));
			if (chart != null)
			{
				chart.InvokeAsync(Localization.StringLookup.cpi(13608), new JSValue[0]);
			}
		}

		/// <summary>
		/// The series are built on the caller's thread. The page is touched only through Invoke,
		/// which runs on the form's UI thread and waits for it to finish.
		/// </summary>
		public void RenderMarketDepth(MarketDepth depth, MarketTicker ticker, string title, TradePair tradePair)
		{
			MarketDataState state = new MarketDataState();
			state.title = title;
			state.tradePair = tradePair;
			state.Owner = this;
			if (base.IsDisposed)
			{
				return;
			}
			if (depth == null)
			{
				base.Invoke(new MethodInvoker(this.PushEmptyData));
				return;
			}
			StringBuilder bidBuilder = new StringBuilder();
			double bidTotal = 0.0;
			state.lastBidPrice = 0.0;
			// Bids are kept only down to a third of the best bid. With a best bid of 300 the loop
			// stops after the first bid below 100, and that bid is still included. With no bids
			// the series holds only the asks.
			double minBidPrice = depth.Bids.Count > 0 ? depth.Bids[0].Price / 3.0 : 0.0;
			StringBuilder askBuilder = new StringBuilder();
			double askTotal = 0.0;
			state.lastAskPrice = 0.0;
			// Asks are kept only up to three times the best ask. With a best ask of 300 the loop
			// stops after the first ask above 900, and that ask is still included. With no asks
			// the series holds only the bids.
			double maxAskPrice = depth.Asks.Count > 0 ? depth.Asks[0].Price * 3.0 : 0.0;
			// Each side is capped at 150 points.
			int limit = 150;
			int count = 0;
			// Each bid adds to a running total and is inserted at the front, so bids appear in
			// reverse order. For bids 100 (amount 2) then 99 (amount 3), the points are (99, 5)
			// then (100, 2). Each bid also appends a fixed entry to the ask series, and each ask
			// does the same for the bid series. Both series therefore end up the same length.
			foreach (MarketDepthUnit bid in depth.Bids)
			{
				count++;
				bidTotal += bid.Amount;
				bidBuilder.Insert(0, this.FormatPoint(bid.Price, bidTotal) + Localization.StringLookup.cpi(1266));
				state.lastBidPrice = bid.Price;
				askBuilder.Append(Localization.StringLookup.cpi(13498));
				// The cap is checked after the point is added, so the 150th point is kept.
				if (count >= limit)
				{
					break;
				}
				if (state.lastBidPrice < minBidPrice)
				{
					break;
				}
			}
			// The count is reset so asks get their own cap.
			count = 0;
			foreach (MarketDepthUnit ask in depth.Asks)
			{
				count++;
				askTotal += ask.Amount;
				askBuilder.Append(this.FormatPoint(ask.Price, askTotal) + Localization.StringLookup.cpi(1266));
				state.lastAskPrice = ask.Price;
				bidBuilder.Append(Localization.StringLookup.cpi(13498));
				if (count >= limit)
				{
					break;
				}
				if (state.lastAskPrice > maxAskPrice)
				{
					break;
				}
			}
			// Trim removes only commas at either end of the joined points before the prefix and
			// suffix strings are added.
			state.askStr = Localization.StringLookup.cpi(13512) + askBuilder.ToString().Trim(new char[]
			{
				','
			}) + Localization.StringLookup.cpi(13518);
			state.bidStr = Localization.StringLookup.cpi(13512) + bidBuilder.ToString().Trim(new char[]
			{
				','
			}) + Localization.StringLookup.cpi(13518);
			// A null ticker becomes a default instance, so serialization always yields an object.
			if (ticker == null)
			{
				ticker = new MarketTicker();
			}
			state.tickerStr = JsonConvert.SerializeObject(ticker);
			// A disposed form or a web view that is not live skips the push silently.
			if (base.IsDisposed || !this.webControl.IsLive)
			{
				return;
			}
			try
			{
				base.Invoke(new MethodInvoker(state.PushDataToPage));
			}
			catch (Exception ex)
			{
				BtcJLLogger.Error(ex.Message + Localization.StringLookup.cpi(7328) + ex.StackTrace);
			}
		}

		private string FormatPoint(double price, double amount)
		{
			// string.Format without a provider uses the current culture, so the decimal separator
			// follows it.
			return string.Format(Localization.StringLookup.cpi(13524), price, amount);
		}

		private string GetLastBidPrice(MarketDepth depth)
		{
			// Last throws on an empty Bids list, so callers must pass a depth with at least one
			// bid.
			return depth.Bids.Last<MarketDepthUnit>().Price.ToString();
		}

		private string GetLastAskPrice(MarketDepth depth)
		{
			return depth.Asks.Last<MarketDepthUnit>().Price.ToString();
		}

		private void MarketWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// webControl was registered in components, so components.Dispose runs first. ParentView is
		/// read before the control's own Dispose. A null webControl leaves hasParentView false, so
		/// WebCore is still shut down.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
			if (disposing)
			{
				bool hasParentView = false;
				if (this.webControl != null)
				{
					hasParentView = (this.webControl.ParentView != null);
					this.webControl.Dispose();
				}
				if (!hasParentView)
				{
					WebCore.Shutdown();
				}
			}
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.webControl = new WebControl(this.components);
			this.SuspendLayout();
			this.webControl.Source = new Uri(Localization.StringLookup.cpi(13546), UriKind.Absolute);
			this.webControl.Dock = DockStyle.Fill;
			this.webControl.Location = new Point(0, 0);
			this.webControl.Size = new Size(722, 371);
			this.webControl.TabIndex = 0;
			this.webControl.DocumentReady += this.OnPageReady;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(722, 371);
			base.Controls.Add(this.webControl);
			this.Name = Localization.StringLookup.cpi(13572);
			this.Text = Localization.StringLookup.cpi(13572);
			base.FormClosing += this.MarketWindow_FormClosing;
			base.ResumeLayout(false);
		}

		private IContainer components = null;

		private WebControl webControl;

		/// <summary>
		/// Holds a snapshot of one render, filled before Invoke and read by PushDataToPage on the
		/// UI thread.
		/// </summary>
		private sealed class MarketDataState
		{
			public MarketDataState()
			{
				MarketWindow.RunStartup();
			}

			public void PushDataToPage()
			{
				JSObject chart = (JSObject)this.Owner.webControl.ExecuteJavascriptWithResult(Localization.StringLookup.cpi(13346));
				if (chart != null)
				{
					// The call runs asynchronously, so the UI thread does not wait for the script.
					// The eight arguments must keep this order.
					chart.InvokeAsync(Localization.StringLookup.cpi(13362), new JSValue[]
					{
						this.bidStr,
						this.askStr,
						this.lastBidPrice,
						this.lastAskPrice,
						this.tradePair.FirstCurrency.ToString(),
						this.tradePair.SecondCurrency.ToString(),
						this.title,
						this.tickerStr
					});
				}
			}

			public double lastBidPrice;

			public double lastAskPrice;

			public string askStr;

			public string bidStr;

			public string tickerStr;

			public MarketWindow Owner;

			public string title;

			public TradePair tradePair;
		}

		private static class CallSiteCache
		{
			public static CallSite<Func<CallSite, object, bool>> IsTrueSite;

			public static CallSite<Func<CallSite, object, object, object>> NotEqualSite;

			public static CallSite<Action<CallSite, object, object>> InvokeMemberSite;

			public static CallSite<Func<CallSite, object, object>> GetMemberSite;
		}
	}
}
