namespace BtcJL.MarketEngines.CurrencyExchangeRate
{
    /// <summary>
    /// 一个法币汇率：1 个源币种值 Rate 个目标币种
    /// </summary>
    public class ExchangeRate
    {
        public double Rate { get; set; }
    }
}
