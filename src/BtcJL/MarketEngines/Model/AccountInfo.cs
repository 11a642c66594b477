/*
 * Holds one snapshot of an account's balances keyed by currency. Its readers treat a currency with
 * no entry as a zero balance instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 账户资产：币种 -> 可用与冻结数量
    /// </summary>
    public class AccountInfo : Dictionary<CurrencyType, FinanceDataUnit>
    {
        public DateTime LastUpdatedDate { get; set; }

        /// <summary>
        /// 可用数量，没有该币种时为 0
        /// </summary>
        public double GetFreeAmount(CurrencyType currency)
        {
            FinanceDataUnit unit;
            // TryGetValue avoids the KeyNotFoundException that the indexer throws for an absent
            // currency; a null currency still throws ArgumentNullException.
            return TryGetValue(currency, out unit) ? unit.FreeAmount : 0d;
        }

        /// <summary>
        /// 冻结数量，没有该币种时为 0
        /// </summary>
        public double GetFrozenAmount(CurrencyType currency)
        {
            FinanceDataUnit unit;
            return TryGetValue(currency, out unit) ? unit.FrozenAmount : 0d;
        }
    }
}
