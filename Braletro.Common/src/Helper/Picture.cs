/*
 * Builds a resized or cropped copy of an image file and always saves it as JPEG. The mode picks
 * the source rectangle and the output size, and then one DrawImage call scales that rectangle onto
 * a new bitmap of the output size.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Caltenix.DataType;

namespace Braletro.Common.Helper
{
    /// <summary>
    /// Picture 的摘要说明
    /// </summary>
    public class Picture
    {
        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="originalImagePath">源图路径（物理路径）</param>
        /// <param name="thumbnailPath">缩略图路径（物理路径）</param>
        /// <param name="width">缩略图宽度</param>
        /// <param name="height">缩略图高度</param>
        /// <param name="mode">生成缩略图的方式: HW(指定高宽按原图缩放，可能变性), W(指定宽，高按原图等比例缩放), H(指定高宽，宽按原图等比例缩放), Cut(指定宽高，按原图位置截取)</param>
        public static void MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            Image originalImage = Image.FromFile(originalImagePath);

            // The output size starts as the requested width and height. W and H replace one side
            // and the other modes keep both, so an unknown mode behaves like HW and can stretch
            // the picture.
            int towidth = width;
            int toheight = height;

            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;

            switch (mode)
            {
                case "HW":
                    break;
                case "W":
                    // Multiplying before dividing keeps integer precision: an 800x600 source with
                    // width 200 gives 600*200/800 = 150.
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case "H":
                    // Example: an 800x600 source with height 100 gives 800*100/600 = 133, and the
                    // fraction is dropped.
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                case "Cut":
                    // A source wider than the target shape keeps its full height and crops equal
                    // margins on the left and right; otherwise it keeps its full width and crops
                    // top and bottom. Example: 800x600 to 200x200 gives ow = 600 and x = 100.
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                    {
                        oh = originalImage.Height;
                        ow = originalImage.Height * towidth / toheight;
                        y = 0;
                        x = (originalImage.Width - ow) / 2;
                    }
                    else
                    {
                        ow = originalImage.Width;
                        oh = originalImage.Width * height / towidth;
                        x = 0;
                        y = (originalImage.Height - oh) / 2;
                    }
                    break;
                default:
                    break;
            }

            //新建一个bmp图片
            System.Drawing.Image backImage = new System.Drawing.Bitmap(towidth, toheight);
            //新建一个画板
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(backImage);
            g.InterpolationMode = InterpolationMode.High;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.Clear(Color.Transparent);
            g.DrawImage(originalImage, new Rectangle(0, 0, towidth, toheight), new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);

            try
            {
                // The output is JPEG whatever extension thumbnailPath has.
                backImage.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Image.FromFile keeps the source file locked until this Dispose, and the finally
                // block runs it even when Save fails.
                originalImage.Dispose();
                backImage.Dispose();
                g.Dispose();
            }
        }
    }
}
