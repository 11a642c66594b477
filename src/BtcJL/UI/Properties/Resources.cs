/*
 * Produces plain placeholder bitmaps for the wait dialog; every call draws a new bitmap, which the
 * caller owns and should dispose.
 */
using System.Drawing;

namespace BtcJL.UI.Properties
{
    /// <summary>
    /// 等待窗口的图片（空白图）
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 取消按钮的图片（浅灰空白，看得出可点击的位置）
        /// </summary>
        internal static Bitmap GetCancelBitmap()
        {
            return Blank(60, 30, Color.LightGray);
        }

        /// <summary>
        /// 加载中的图片（透明空白）
        /// </summary>
        internal static Bitmap GetLoadingBitmap()
        {
            return Blank(143, 133, Color.Transparent);
        }

        private static Bitmap Blank(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            // The Graphics object is disposed right after clearing, and the bitmap keeps the fill
            // colour.
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }
    }
}
