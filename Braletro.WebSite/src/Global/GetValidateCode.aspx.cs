/*
 * Generates the verification code image that the login page checks. It reads the size and code
 * length from the request. Unless OnlyShow asks to redraw the code already held in session, it
 * creates a new code from a 32-symbol alphabet and stores it under a key that includes the domain
 * ID. It then paints the code with noise lines, random dots and a border, and writes the image as
 * a GIF.
 */
using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using Braletro.Common;
using Caltenix.Web;
using Convert = Caltenix.DataType.Convert;

namespace Braletro.WebSite.Global
{
    public class GetValidateCode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int MyHeight = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Height"), 1, 200, 22);
            // -1 is the fallback here and triggers the automatic width below.
            int MyWidth = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Width"), 1, 1000, -1);
            int MyBit = Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("Bit"), 1, 20, 5);
            bool MyOnlyShow = Convert.ToBoolean(Caltenix.Web.Request.ReadParamsString("OnlyShow"), false);

            Random MyRandom = new Random();
            string ValidateCode = string.Empty;
            int iRands;

            // A normal request always makes a new code; OnlyShow reuses the session code and makes
            // a new one only when none exists.
            if (!MyOnlyShow || Session["ValidateCode_" + AppSetting.DomainID] == null)
            {
                string[] Source = {
                              "2", "3", "4", "5", "6", "7", "8", "9",
                              "A", "B", "C", "D", "E", "F", "G",
                              "H", "J", "K", "L", "M", "N", "P",
                              "Q", "R", "S", "T", "U", "V", "W",
                              "X", "Y", "Z"};

                using (RandomNumberGenerator MyCryptoRandom = RandomNumberGenerator.Create())
                {
                    byte[] RandomBytes = new byte[4];
                    for (int i = 0; i < MyBit; i++)
                    {
                        MyCryptoRandom.GetBytes(RandomBytes);
                        // Four random bytes form an unsigned integer reduced modulo 32; for
                        // example 1000 % 32 = 8 selects "A".
                        iRands = (int)(BitConverter.ToUInt32(RandomBytes, 0) % (uint)Source.Length);
                        ValidateCode += Source[iRands];
                    }
                }
                Session.Add("ValidateCode_" + AppSetting.DomainID, ValidateCode);
            }
            else if (Session["ValidateCode_" + AppSetting.DomainID] != null)
            {
                ValidateCode = Session["ValidateCode_" + AppSetting.DomainID].ToString();
            }

            if (MyWidth == -1)
            {
                // Allows about 12.5 pixels per character: five characters give Math.Ceiling(62.5)
                // = 63 pixels.
                MyWidth = (int)Math.Ceiling(ValidateCode.Length * 12.5);
            }

            Bitmap bmp = new Bitmap(MyWidth, MyHeight);
            Graphics g = Graphics.FromImage(bmp);
            try
            {
                g.Clear(Color.White);
                //添加图片干扰线
                for (int i = 0; i < 25; i++)
                {
                    int x1 = MyRandom.Next(bmp.Width);
                    int x2 = MyRandom.Next(bmp.Width);
                    int y1 = MyRandom.Next(bmp.Height);
                    int y2 = MyRandom.Next(bmp.Height);
                    using (Pen MyLinePen = new Pen(Color.Silver))
                    {
                        g.DrawLine(MyLinePen, x1, y1, x2, y2);
                    }
                }
                using (Font MyFont = new Font("Arial", 12, (FontStyle.Bold | FontStyle.Italic)))
                using (LinearGradientBrush MyBrush = new LinearGradientBrush(new Rectangle(
                                                 0, 0, bmp.Width, bmp.Height),
                                                 Color.Blue, Color.DarkRed, 1.2f, true))
                {
                    // The text starts at a random vertical offset of 0 to 4 pixels, and the
                    // gradient brush spans the whole bitmap.
                    g.DrawString(ValidateCode, MyFont, MyBrush, 0, MyRandom.Next(0, 5));
                }
                //添加图片中的小杂点
                for (int i = 0; i < 100; i++)
                {
                    int x = MyRandom.Next(bmp.Width);
                    int y = MyRandom.Next(bmp.Height);
                    // The random integer is used as an ARGB value, so both the colour and the
                    // transparency of each dot vary.
                    bmp.SetPixel(x, y, Color.FromArgb(MyRandom.Next()));
                }
                //画图片边框线
                using (Pen MyBorderPen = new Pen(Color.Silver))
                {
                    // Width - 1 and Height - 1 keep the right and bottom edges inside the bitmap.
                    g.DrawRectangle(MyBorderPen, 0, 0, bmp.Width - 1, bmp.Height - 1);
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Gif);

                    // Clearing first discards page output already buffered, so the response holds
                    // only the image bytes.
                    Response.ClearContent();
                    Response.ContentType = "image/Gif";
                    Response.BinaryWrite(ms.ToArray());
                }
            }
            catch 
            { 
            }
            finally
            {
                // Disposal sits in finally, so the GDI+ objects are released even when drawing or
                // saving throws.
                g.Dispose();
                bmp.Dispose();
            }
        }
    }
}
