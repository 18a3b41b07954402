/*
 * Loads an image from disk, works out a target size and a source rectangle from the mode string,
 * redraws that region onto a new bitmap with high-quality interpolation and saves it as JPEG. "HW"
 * stretches to the exact width and height, "W" and "H" derive the other side from the original
 * aspect ratio, and "Cut" takes a centred crop matching the target aspect ratio. Any unrecognised
 * mode behaves like "HW".
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace Braletro.Common.Helper
{
    public class Picture
    {
        #region 生成缩略图
        /// <summary> 
        /// 生成缩略图 
        /// </summary> 
        /// <param name="originalImagePath">源图路径（物理路径）</param> 
        /// <param name="thumbnailPath">缩略图路径（物理路径）</param> 
        /// <param name="width">缩略图宽度</param> 
        /// <param name="height">缩略图高度</param> 
        /// <param name="mode">生成缩略图的方式</param>     
        public static void MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            System.Drawing.Image originalImage = System.Drawing.Image.FromFile(originalImagePath);
            try
            {

            // The target starts as the requested size; a zero target dimension later makes the
            // Bitmap constructor throw.
            int towidth = width;
            int toheight = height;

            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;

            switch (mode)
            {
                case "HW": //指定高宽缩放（可能变形）                 
                    break;
                case "W": //指定宽，高按比例                     
                    // Integer arithmetic multiplies before dividing to keep precision, e.g.
                    // 800x600 with width 200 gives 600*200/800 = 150.
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case "H": //指定高，宽按比例 
                    // e.g. 800x600 with height 100 gives 800*100/600 = 133, truncated.
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                case "Cut": //指定高宽裁减（不变形）
                    // An original wider than the target ratio is cropped at the sides, otherwise
                    // at top and bottom.
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                    {
                        oh = originalImage.Height;
                        // e.g. 800x600 to 100x100: ow = 600*100/100 = 600 and x = (800-600)/2 =
                        // 100, so the crop is centred horizontally.
                        ow = originalImage.Height * towidth / toheight;
                        y = 0;
                        x = (originalImage.Width - ow) / 2;
                    }
                    else
                    {
                        ow = originalImage.Width;
                        // Uses the height argument, which equals toheight here because Cut leaves
                        // the target size unchanged.
                        oh = originalImage.Width * height / towidth;
                        x = 0;
                        y = (originalImage.Height - oh) / 2;
                    }
                    break;
                default:
                    break;
            }

            //新建一个bmp图片 
            System.Drawing.Image bitmap = new System.Drawing.Bitmap(towidth, toheight);

            //新建一个画板 
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);

            //设置高质量插值法 
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            //设置高质量,低速度呈现平滑程度 
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //清空画布并以透明背景色填充 
            g.Clear(Color.Transparent);

            //在指定位置并且按指定大小绘制原图片的指定部分 
            g.DrawImage(originalImage, new System.Drawing.Rectangle(0, 0, towidth, toheight),
                new System.Drawing.Rectangle(x, y, ow, oh),
                System.Drawing.GraphicsUnit.Pixel);

            // Saving is wrapped so the bitmap and graphics are released whether or not Save
            // succeeds.
            try
            {
                //以jpg格式保存缩略图 
                bitmap.Save(thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                originalImage.Dispose();
                bitmap.Dispose();
                g.Dispose();
            }
            }
            finally
            {
                originalImage.Dispose();
            }
        }
        #endregion
    }
}
