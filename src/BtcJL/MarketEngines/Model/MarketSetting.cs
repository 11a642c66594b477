/*
 * Holds one user's settings row for one market: fee modes and rates, safety thresholds and refresh
 * intervals. It also has a copy helper and a key type that names the row.
 */
using System;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 用户对某市场的设置（表 MarketSetting）：手续费（Amount 为每笔固定金额，Percent 为成交额的百分数）、
    /// 安全值（SafeTime 秒内的深度才算安全；SafeQtyRate 为百分数的余量，至少 MinSafeQty）、
    /// 各项刷新间隔（秒）。
    /// </summary>
    public class MarketSetting
    {
        /// <summary>
        /// The enum values are fixed at 0 and 1, so stored numbers map back to the same mode.
        /// </summary>
        public enum FeeRateType { Amount = 0, Percent = 1 }

        public string JLUserId { get; set; }
        public string MarketCode { get; set; }
        public FeeRateType BuyFeeRateType { get; set; }
        public double BuyFeeRate { get; set; }
        public FeeRateType SellFeeRateType { get; set; }
        public double SellFeeRate { get; set; }
        public double SafeTime { get; set; }
        public double MinSafeQty { get; set; }
        public double SafeQtyRate { get; set; }
        public double IntervalOfRefreshAccountInfo { get; set; }
        public double IntervalOfRefreshDepthData { get; set; }
        public double IntervalOfRefreshSession { get; set; }
        public double IntervalOfRefreshTicker { get; set; }
        public double IntervalOfRefreshTradeData { get; set; }
        public DateTime LastUpdatedDate { get; set; }

        /// <summary>
        /// 给另一个用户的副本
        /// </summary>
        internal MarketSetting CopyFor(string userId)
        {
            // MemberwiseClone makes a shallow copy, but every property here is a value type or an
            // immutable string, so the copy shares nothing mutable with the original.
            MarketSetting copy = (MarketSetting)MemberwiseClone();
            copy.JLUserId = userId;
            return copy;
        }

        /// <summary>
        /// 市场设置主键
        /// </summary>
        public class Key
        {
            /// <summary>
            /// Key overrides neither Equals nor GetHashCode, so two Keys with the same codes
            /// compare by reference.
            /// </summary>
            public string MarketCode { get; private set; }
            public string JLUserId { get; private set; }

            public Key(string marketCode, string jlUserId)
            {
                MarketCode = marketCode;
                JLUserId = jlUserId;
            }
        }
    }
}
