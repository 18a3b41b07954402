/*
 * Serves the picture code image used by member sign-in. Normally each request makes a new random
 * code, stores it in session under a key that includes the domain id, and draws it as a GIF. With
 * OnlyShow it redraws the code already in session instead. Login reads and removes the same
 * session entry, so the key must match in both places.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

namespace Braletro.WebSite
{
    /// <summary>
    /// 获取验证码图片
    /// </summary>
    public class GetValidateCode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The fallbacks passed are 22 for Height, -1 for Width (meaning size from the code
            // length, below) and 5 for Bit, the number of characters.
            int Height = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Height"), 1, 1000, 22);
            int Width = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Width"), 1, 2000, -1);
            int Bit = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Bit"), 1, 100, 5);
            bool OnlyShow = Caltenix.DataType.Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("OnlyShow"), false); //仅显示已生成好的验证码

            Random newRandom = new Random();
            string CheckCode = string.Empty;

            #region 生成验证码
            // A new code is made unless OnlyShow is set and a code is already stored, so OnlyShow
            // with an empty session still creates one.
            if (!OnlyShow || Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID] == null)
            {
                string[] CheckArray = new string[] { "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "G", "H", "J", "K", "L", "M", "N", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
                int number;
                for (int i = 0; i < Bit; i++)
                {
                    // Each character comes from the cryptographic generator; the System.Random
                    // above only places noise and offsets the text.
                    number = NextSecureIndex(CheckArray.Length);
                    CheckCode += CheckArray[number];
                }

                // Session.Add replaces any earlier code under this key, so only the most recent
                // picture matches.
                Session.Add("ValidateCode_" + Braletro.Common.AppSetting.DomainID, CheckCode);
            }
            #endregion
            else
            {
                if (Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID] != null)
                {
                    CheckCode = Session["ValidateCode_" + Braletro.Common.AppSetting.DomainID].ToString();
                }
            }

            if (Width == -1)
            {
                // Allows 12.5 pixels per character: the default 5 characters give ceil(62.5) = 63.
                Width = (int)Math.Ceiling(CheckCode.Length * 12.5);
            }

            Bitmap newImage = new Bitmap(Width, Height);
            Graphics newGraphic = Graphics.FromImage(newImage);

            try
            {
                newGraphic.Clear(Color.White);
                int x1, x2, y1, y2;
                for (int i = 0; i < 25; i++)
                {
                    x1 = newRandom.Next(newImage.Width);
                    x2 = newRandom.Next(newImage.Width);
                    y1 = newRandom.Next(newImage.Height);
                    y2 = newRandom.Next(newImage.Height);
                    using (Pen linePen = new Pen(Color.Silver))
                        newGraphic.DrawLine(linePen, x1, y1, x2, y2);
                }
                using (Font newFont = new Font("Arial", 12, (FontStyle.Bold | FontStyle.Italic)))
                using (LinearGradientBrush newBrush = new LinearGradientBrush(new Rectangle(0, 0, newImage.Width, newImage.Height), Color.Blue, Color.DarkRed, 1.2f, true))
                // The text starts at x 0 with a random vertical offset of 0 to 4 pixels, since the
                // upper bound of Next is exclusive.
                newGraphic.DrawString(CheckCode, newFont, newBrush, 0, newRandom.Next(0, 5));

                //图片背景噪音
                for (int i = 0; i < 100; i++)
                {
                    int x = newRandom.Next(newImage.Width);
                    int y = newRandom.Next(newImage.Height);
                    // Next() is never negative, so the alpha byte of each noise pixel stays
                    // between 0 and 127.
                    newImage.SetPixel(x, y, Color.FromArgb(newRandom.Next()));
                }

                // Width - 1 and Height - 1 keep the border inside the image.
                using (Pen borderPen = new Pen(Color.Silver))
                    newGraphic.DrawRectangle(borderPen, 0, 0, newImage.Width - 1, newImage.Height - 1);

                MemoryStream newMemoryStream = new MemoryStream();
                newImage.Save(newMemoryStream, ImageFormat.Gif);
                // ClearContent drops any page output already buffered, so only the GIF bytes are
                // sent.
                Response.ClearContent();
                Response.ContentType = "image/Gif";
                Response.BinaryWrite(newMemoryStream.ToArray());
            }
            catch
            {
            }
            finally
            {
                // Runs whether or not drawing succeeded, so the graphics object and bitmap are
                // always released.
                newGraphic.Dispose();
                newImage.Dispose();
            }
        }

        /// <summary>
        /// Reads four random bytes as an unsigned int and returns the remainder. For example, 1000
        /// % 32 = 8, which picks "A".
        /// </summary>
        private static int NextSecureIndex(int maxExclusive)
        {
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)maxExclusive);
        }
    }
}
