/*
 * Names a base currency priced in a quote currency. Equality compares the two currencies, and the
 * pair converts to and from text such as BTC/CNY or btccny. Equality and hashing rely on
 * CurrencyType having one instance per code.
 */
using System;

namespace BtcJL.MarketEngines.Model
{
    /// <summary>
    /// 交易对：FirstCurrency 以 SecondCurrency 计价，例如 BTC/CNY。按两个币种比较相等。
    /// </summary>
    public class TradePair
    {
        public CurrencyType FirstCurrency { get; set; }
        public CurrencyType SecondCurrency { get; set; }

        public TradePair(CurrencyType first, CurrencyType second)
        {
            FirstCurrency = first;
            SecondCurrency = second;
        }

        public override bool Equals(object obj)
        {
            TradePair other = obj as TradePair;
            // CurrencyType has no == overload, so these are reference comparisons; they match by
            // code because each code has only one instance.
            return other != null && other.FirstCurrency == FirstCurrency && other.SecondCurrency == SecondCurrency;
        }

        public override int GetHashCode()
        {
            // Null currencies hash as 0, so a half-filled pair can still be hashed; the factor 31
            // keeps BTC/CNY and CNY/BTC from simply summing to the same value.
            return (FirstCurrency == null ? 0 : FirstCurrency.GetHashCode()) * 31 + (SecondCurrency == null ? 0 : SecondCurrency.GetHashCode());
        }

        /// <summary>
        /// 按钮上的文字，如 "BTC/CNY"；FromString(string) 解析回来
        /// </summary>
        public override string ToString()
        {
            return ToString("/", false);
        }

        /// <summary>
        /// 两个代码以 separator 相连，lowerCase 为真时转小写，如 ToString("", true) 为 "btccny"
        /// </summary>
        public string ToString(string separator, bool lowerCase)
        {
            string text = FirstCurrency + separator + SecondCurrency;
            return lowerCase ? text.ToLowerInvariant() : text;
        }

        public static TradePair FromString(string text)
        {
            return FromString(text, "/");
        }

        /// <summary>
        /// ToString(separator, lowerCase) 的逆运算，不分大小写；separator 为空时按已知币种代码切分。
        /// 未知币种抛出 KeyNotFoundException。
        /// </summary>
        public static TradePair FromString(string text, string separator)
        {
            // Trimming and upper-casing make the parse case-insensitive, because the dictionary
            // keys are upper-case codes.
            text = text.Trim().ToUpperInvariant();
            if (string.IsNullOrEmpty(separator))
            {
                // With no separator, each known code is tried as a prefix and accepted only if the
                // rest is also a code: "btccny" becomes "BTCCNY", the prefix BTC leaves CNY, and
                // the result is BTC/CNY.
                foreach (string code in CurrencyType.CurrencyTypeList.Keys)
                {
                    if (text.StartsWith(code) && CurrencyType.CurrencyTypeList.ContainsKey(text.Substring(code.Length)))
                        return new TradePair(CurrencyType.CurrencyTypeList[code], CurrencyType.CurrencyTypeList[text.Substring(code.Length)]);
                }
                throw new FormatException(text);
            }
            // The separator is upper-cased to match the upper-cased text; anything other than
            // exactly two parts, such as "BTC" or "BTC/CNY/USD", throws FormatException.
            string[] parts = text.Split(new string[] { separator.ToUpperInvariant() }, StringSplitOptions.None);
            if (parts.Length != 2)
                throw new FormatException(text);
            return new TradePair(CurrencyType.CurrencyTypeList[parts[0].Trim()], CurrencyType.CurrencyTypeList[parts[1].Trim()]);
        }
    }
}
