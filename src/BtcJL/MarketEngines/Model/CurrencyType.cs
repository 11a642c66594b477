/*
 * Defines the fixed set of currencies as single objects, each registered by its code in a shared
 * dictionary that TradePair parsing and the exchange-rate search both read.
 */
using System.Collections.Generic;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 币种：代码、是否虚拟币、排序优先级（小者在前）。每个代码只有一个实例，可用 == 比较。
    /// </summary>
    public class CurrencyType
    {
        /// <summary>
        /// 代码 -> 币种，含下面的全部实例（必须先于它们初始化）
        /// </summary>
        public static readonly Dictionary<string, CurrencyType> CurrencyTypeList = new Dictionary<string, CurrencyType>();

        /// <summary>
        /// Static fields initialise in text order, so these constructors run after CurrencyTypeList
        /// exists; if the list were declared below them, Add would run on null.
        /// </summary>
        public static readonly CurrencyType CNY = new CurrencyType("CNY", false, 1);
        public static readonly CurrencyType USD = new CurrencyType("USD", false, 2);
        public static readonly CurrencyType BTC = new CurrencyType("BTC", true, 3);
        public static readonly CurrencyType LTC = new CurrencyType("LTC", true, 4);

        public string Code { get; private set; }
        public bool IsVirtual { get; private set; }
        public int Priority { get; private set; }

        private CurrencyType(string code, bool isVirtual, int priority)
        {
            Code = code;
            IsVirtual = isVirtual;
            Priority = priority;
            // The private constructor registers every instance, and a second instance with an
            // existing code would make Add throw ArgumentException.
            CurrencyTypeList.Add(code, this);
        }

        public override string ToString()
        {
            return Code;
        }
    }
}
