using System.Text.RegularExpressions;

namespace BtcJL.Utility
{
    /// <summary>
    /// 常用正则
    /// </summary>
    public static class RegexHelper
    {
        /// <summary>
        /// 电子邮件地址
        /// </summary>
        public static readonly Regex CommonEmailRegex = new Regex(@"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
    }
}
