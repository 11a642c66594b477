/*
 * Downloads a URL as text decoded with a named encoding; an unknown encoding name throws before
 * any request, and a failed request throws WebException.
 */
using System.Net;
using System.Text;

namespace BtcJL.Utility
{
    /// <summary>
    /// 取网页：HTTP GET，按给定编码解码正文
    /// </summary>
    public static class WebPageGetter
    {
        public static string GetWebPage(string url, string encodingName)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.GetEncoding(encodingName);
                return client.DownloadString(url);
            }
        }
    }
}
