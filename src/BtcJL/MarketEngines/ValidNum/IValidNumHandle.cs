/*
 * Contract for one captcha login attempt; ValidNumFrame uses it to show the image and submit the
 * typed code.
 */
using System.Drawing;
using BtcJL.MarketEngines.Model;

namespace BtcJL.MarketEngines.ValidNum
{
    /// <summary>
    /// 一次验证码登录：市场、验证码图片，以及提交输入的验证码
    /// </summary>
    public interface IValidNumHandle
    {
        Market Market { get; }

        Image ValidImage { get; }

        /// <summary>
        /// 带验证码登录；返回是否成功，msg 为市场给出的错误
        /// </summary>
        bool DoValid(string validNum, out string msg);
    }
}
