/*
 * Plain holder for one currency's free and frozen balance, stored as a value in AccountInfo.
 */
namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 一个币种的资产
    /// </summary>
    public class FinanceDataUnit
    {
        public CurrencyType Currency { get; set; }
        public double FreeAmount { get; set; }
        public double FrozenAmount { get; set; }
    }
}
