/*
 * Draws a random verification code as a GIF image and keeps the code in session under a key that
 * includes the domain ID. Query values set the height, the width, the code length and OnlyShow.
 * OnlyShow redraws the code already stored instead of generating a new one. The code characters
 * come from a cryptographic random generator, while the noise lines, noise pixels and text offset
 * use System.Random.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Web.UI;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite
{
    public class GetValidateCode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int height = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Height"), 1, 500, 22);
            // The fallback -1 means no usable width was given, and the width is then computed from
            // the code length further down.
            int width = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Width"), 1, 2000, -1);
            int bit = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Bit"), 1, 50, 5);
            bool onlyShow = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("OnlyShow"), false);
            System.Random random = new Random();
            string rndStr = string.Empty;
            // A new code replaces the stored one unless OnlyShow is set and a code already exists.
            // When control reaches the else branch, OnlyShow is true and a session value is
            // present.
            if (!onlyShow || Session["ValidateCode_" + AppSetting.DomainID] == null)
            {
                string[] Chars = new string[]{
	            "2", "3", "4", "5",
	            "6", "7", "8", "9","A",
	            "B", "C", "D", "E","F",
	            "G", "H", "J", "K","L",
	            "M", "N", "P", "Q","R",
	            "S", "T", "U", "V","W",
	            "X", "Y", "Z"
	        }; int rndNum;
                RandomNumberGenerator rng = RandomNumberGenerator.Create();
                byte[] rndBytes = new byte[4];
                for (int i = 0; i < bit; i++)
                {
                    rng.GetBytes(rndBytes);
                    // Example: a random value of 37 gives 37 % 32 = 5, which is Chars[5], "7".
                    rndNum = (int)(BitConverter.ToUInt32(rndBytes, 0) % (uint)Chars.Length);
                    rndStr += Chars[rndNum];
                }
                rng.Dispose();
                // Session.Add overwrites any earlier code stored under the same key.
                this.Session.Add("ValidateCode_" + AppSetting.DomainID, rndStr);
            }
            else if (this.Session["ValidateCode_" + AppSetting.DomainID] != null)
            {
                rndStr = Session["ValidateCode_" + AppSetting.DomainID].ToString();
            }

            if (width == -1)
            {
                // Allows 12.5 pixels per character: a 5-character code gives Math.Ceiling(62.5) =
                // 63.
                width = (int)Math.Ceiling((double)rndStr.Length * 12.5);
            }

            Bitmap image = new Bitmap(width, height); Graphics graphics = Graphics.FromImage(image);

            try
            {
                graphics.Clear(Color.White);
                // The silver lines are drawn before the text so the code sits on top of them, and
                // the pixel noise comes afterwards over both.
                for (int i = 0; i < 25; i++)
                {
                    int x1 = random.Next(image.Width);
                    int x2 = random.Next(image.Width);
                    int y1 = random.Next(image.Height);
                    int y2 = random.Next(image.Height);
                    using (Pen pen = new Pen(Color.Silver))
                        graphics.DrawLine(pen, x1, y1, x2, y2);
                }

                using (Font font = new Font("Arial", 12, (FontStyle.Bold | FontStyle.Italic)))
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), Color.Blue, Color.DarkRed, 1.2f, true))
                    graphics.DrawString(rndStr, font, brush, 0, random.Next(0, 5));

                for (int i = 0; i < 100; i++)
                {
                    int x = random.Next(image.Width);
                    int y = random.Next(image.Height);
                    // random.Next() is never negative, so the alpha byte of each noise colour lies
                    // between 0 and 127.
                    image.SetPixel(x, y, Color.FromArgb(random.Next()));
                }

                using (Pen borderPen = new Pen(Color.Silver))
                    graphics.DrawRectangle(borderPen, 0, 0, image.Width - 1, image.Height - 1);

                // Any exception while drawing or writing is swallowed by the empty catch, and the
                // finally block still disposes the graphics and the bitmap.
                MemoryStream ms = new MemoryStream();
                image.Save(ms, ImageFormat.Gif);
                Response.ClearContent();
                Response.ContentType = "image/Gif";
                Response.BinaryWrite(ms.ToArray());
            }
            catch { }
            finally
            {
                graphics.Dispose();
                image.Dispose();
            }
        }
    }
}
