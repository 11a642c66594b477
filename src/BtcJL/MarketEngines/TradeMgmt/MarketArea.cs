/*
 * Owns the list of market agents and starts or stops them as a group. It also runs a background
 * thread that pulls a fiat exchange rate from a local HTTP service into ExchangeRateMgmt. The
 * constructor creates that thread but does not start it: the caller starts ThreadRefreshRmbUsdRate
 * once and ends it by setting RefreshRateStopFlag. Agents are only ever added, and lookups walk
 * the list in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BtcJL.MarketEngines.CurrencyExchangeRate;
using BtcJL.MarketEngines.MarketAgent;
using BtcJL.MarketEngines.Model;
using BtcJL.Utility;
using Newtonsoft.Json.Linq;

namespace BtcJL.MarketEngines.TradeMgmt
{
    /// <summary>
    /// 交易区：全部市场代理、本币（CNY）与参考币（USD）、美元人民币汇率线程
    /// </summary>
    public class MarketArea
    {
        /// <summary>
        /// 汇率服务地址
        /// </summary>
        private const string RateServiceUrl = "http://localhost:18765/rate";

        /// <summary>
        /// 汇率刷新间隔（秒）
        /// </summary>
        private const int RateRefreshInterval = 60;

        /// <summary>
        /// 主窗口已关闭：所有代理停止刷新
        /// </summary>
        public static volatile bool IsMainFrameClosed;

        public readonly SupperExchangeRateMgmt supperExchangeRateMgmt = new SupperExchangeRateMgmt();

        /// <summary>
        /// Volatile, so the rate thread sees a stop request set on another thread instead of a
        /// stale cached value.
        /// </summary>
        private volatile bool refreshRateStopFlag;

        public MarketArea()
        {
            MarketAgentList = new List<IMarketAgent>();
            LocalCurrency = CurrencyType.CNY;
            ReferCurrency = CurrencyType.USD;
            ThreadRefreshRmbUsdRate = new Thread(RefreshRmbUsdRate);
            // A background thread, so a running rate loop does not keep the process alive after
            // the foreground threads end.
            ThreadRefreshRmbUsdRate.IsBackground = true;
        }

        public IList<IMarketAgent> MarketAgentList { get; private set; }

        public CurrencyType LocalCurrency { get; private set; }

        public CurrencyType ReferCurrency { get; private set; }

        /// <summary>
        /// 置为 true 后汇率线程结束
        /// </summary>
        public bool RefreshRateStopFlag
        {
            get { return refreshRateStopFlag; }
            set { refreshRateStopFlag = value; }
        }

        /// <summary>
        /// 刷新美元人民币汇率的线程（由调用者启动）
        /// </summary>
        public Thread ThreadRefreshRmbUsdRate { get; private set; }

        public void AddMarketAgent(IMarketAgent agent)
        {
            MarketAgentList.Add(agent);
        }

        /// <summary>
        /// 按市场代码找代理，没有时为 null
        /// </summary>
        public IMarketAgent GetMarketAgent(string marketCode)
        {
            // Linear search; if two agents share a code, the one added first wins.
            foreach (IMarketAgent agent in MarketAgentList)
            {
                if (agent.Market.MarketCode == marketCode)
                {
                    return agent;
                }
            }
            return null;
        }

        /// <summary>
        /// 启动全部代理
        /// </summary>
        public void Start()
        {
            foreach (IMarketAgent agent in MarketAgentList)
            {
                agent.Start();
            }
        }

        /// <summary>
        /// 停止全部代理；waitForExit 为 true 时等它们的刷新线程结束
        /// </summary>
        public void Stop(bool waitForExit)
        {
            foreach (IMarketAgent agent in MarketAgentList)
            {
                agent.Stop(waitForExit);
            }
        }

        private void RefreshRmbUsdRate()
        {
            // MinValue makes the first pass fetch at once.
            DateTime next = DateTime.MinValue;
            while (!RefreshRateStopFlag)
            {
                if (DateTime.Now >= next)
                {
                    try
                    {
                        // Expects a JSON object with from, to and rate fields. An unknown code, a
                        // missing field or a failed request throws and is handled by the catch
                        // below.
                        JObject json = JObject.Parse(WebPageGetter.GetWebPage(RateServiceUrl, "utf-8"));
                        ExchangeRateMgmt.SetExchangeRate(CurrencyType.CurrencyTypeList[(string)json["from"]], CurrencyType.CurrencyTypeList[(string)json["to"]], (double)json["rate"]);
                        // Reached only after a successful store, so a failure never waits the full
                        // 60-second interval.
                        next = DateTime.Now.AddSeconds(RateRefreshInterval);
                    }
                    catch (Exception ex)
                    {
                        BtcJLLogger.Error(ex.Message);
                        // 失败后 5 秒再试
                        next = DateTime.Now.AddSeconds(5);
                    }
                }
                // The short sleep limits how long a stop request goes unnoticed to about 100 ms,
                // plus any request still in progress.
                Thread.Sleep(100);
            }
        }
    }
}
