namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 市场（交易所），数据库表 Market 的一行。
    /// Site 是市场地址，也是其交易接口的根地址（以 "/" 结尾）。
    /// TradePairs 是市场支持的交易对：以逗号分隔的 TradePair.ToString() 文本，如 "BTC/CNY,LTC/CNY"，
    /// 每段用 TradePair.FromString 解析。
    /// Need* 为 1 表示该市场需要这项凭据（密钥类市场：NeedAccess、NeedSecret；
    /// 用户名类市场：NeedUserName、NeedPwd、NeedTradePwd，登录时还要图片验证码）。
    /// </summary>
    public class Market
    {
        public string MarketCode { get; set; }
        public string MarketName { get; set; }
        public string Site { get; set; }
        public string TradePairs { get; set; }
        public int NeedTradePwd { get; set; }
        public int NeedUserName { get; set; }
        public int NeedPwd { get; set; }
        public int NeedAccess { get; set; }
        public int NeedSecret { get; set; }

        /// <summary>
        /// 市场主键
        /// </summary>
        public class Key
        {
            public string MarketCode { get; private set; }

            public Key(string marketCode)
            {
                MarketCode = marketCode;
            }
        }
    }
}
