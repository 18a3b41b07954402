/*
 * Builds bitmaps from lists of hex colours and makes resized or cropped thumbnails with
 * System.Drawing, writing every output file through SaveFile. The path-based MakeThumbnail loads
 * the source and compares its longer side with the requested size. It then either hands the image
 * to the mode-based overload, which scales into a new bitmap and saves JPEG, or re-saves the
 * original in its own format. Either way the loaded image is disposed after saving, so the
 * mode-based overload takes ownership of the image it receives.
 */
using System;

namespace Caltenix.Drawing
{
    /// <remarks>
    /// Explain:
    ///     图片处理类
    /// </remarks>
    public class Image
    {
        /// <summary>
        /// Fills pixels row by row from ColorData, where each entry is a hex colour without the
        /// leading '#'. The row count is ColorData.Length / Width by integer division, so with
        /// Width 2 and five entries two rows are drawn and the fifth entry is ignored. The row
        /// count must not exceed Height, or SetPixel throws. Rows that are not covered keep the new
        /// bitmap's initial pixels.
        /// </summary>
        public static System.Drawing.Bitmap BuildBitmap(int Width, int Height, string[] ColorData)
        {
            System.Drawing.Bitmap aBitmap = new System.Drawing.Bitmap(Width, Height);
            System.Drawing.Color aColor;
            int x = Width;
            int y = ColorData.Length / x;
            int p = 0;
            int Max = x * y;

            for (int i = 0; i < y; i++)
            {
                for (int j = 0; j < x && p < Max; j++)
                {
                    // A null or empty entry paints that pixel white instead of reaching FromHtml.
                    if (!String.IsNullOrEmpty(ColorData[p]))
                    {
                        aColor = System.Drawing.ColorTranslator.FromHtml("#" + ColorData[p]);
                    }
                    else
                    {
                        aColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
                    }
                    p++;
                    aBitmap.SetPixel(j, i, aColor);
                }
            }
            return aBitmap;
        }

        /// <summary>
        /// Saves the image to a file through a managed stream: paths built with '\' resolve
        /// (MONO_IOMAP) only in managed file IO, not in the native image library.
        /// </summary>
        public static void SaveFile(System.Drawing.Image Image, string Path, System.Drawing.Imaging.ImageFormat Format)
        {
            using (System.IO.Stream File = System.IO.File.Create(Path))
            {
                // File.Create creates or truncates the file, and the using block closes it after
                // Save, even when Save throws.
                Image.Save(File, Format);
            }
        }

        /// <param name="originalImagePath">源文件物理地址</param>
        /// <param name="thumbnailPath">缩略图存放地址</param>
        /// <param name="Size">缩略图大小（正方型图片）</param>
        public static void MakeThumbnail(string originalImagePath, string thumbnailPath, int Size)
        {
            // Read through a managed stream, as SaveFile writes.
            System.Drawing.Image originalImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(originalImagePath)));
            //判断宽大还是高大

            if (originalImage.Width > originalImage.Height)
            {
                // Landscape images are bounded by width: 800x600 with Size 200 goes to mode "W"
                // and becomes 200x150. A square image falls into the else branch and is bounded by
                // height instead, which gives the same result.
                if (originalImage.Width > Size)
                {
                    MakeThumbnail(originalImage, thumbnailPath, Size, Size, "W");
                }
                else
                {
                    // An image already within Size is written unscaled, in its original RawFormat
                    // rather than as JPEG.
                    SaveFile(originalImage, thumbnailPath, originalImage.RawFormat);
                    originalImage.Dispose();
                }
            }
            else
            {
                if (originalImage.Height > Size)
                {
                    MakeThumbnail(originalImage, thumbnailPath, Size, Size, "H");
                }
                else
                {
                    SaveFile(originalImage, thumbnailPath, originalImage.RawFormat);
                    originalImage.Dispose();
                }
            }
        }

        /// <param name="originalImage">源图</param>
        /// <param name="thumbnailPath">缩略图路径</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="mode">生成方式</param>
        public static void MakeThumbnail(System.Drawing.Image originalImage, string thumbnailPath, int width, int height, string mode)
        {
            // The target size starts as width x height and the source rectangle as the whole
            // image. The mode below may recompute one target dimension or shrink the source
            // rectangle.
            int towidth = width;
            int toheight = height;

            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;

            // The mode is case-insensitive. "hw" and any unknown mode stretch to exactly width x
            // height. "w" keeps the width and derives the height from the aspect ratio, and "h"
            // does the reverse. "cut" crops a centred region matching the target ratio before
            // scaling.
            switch (mode.ToLower())
            {
                case "hw":
                    break;
                case "w":
                    // Multiplying before dividing keeps integer precision: 1000x333 at width 100
                    // gives 333*100/1000 = 33. A very wide source can round to 0, as 1000x1 does,
                    // and a zero dimension makes the Bitmap constructor throw.
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case "h":
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                case "cut":
                    // The source is wider than the target ratio, so it keeps its full height and
                    // the sides are cut. For 400x200 into 100x100, 2.0 > 1.0, so ow = 200*100/100
                    // = 200 and x = (400-200)/2 = 100, giving the source rectangle (100, 0, 200,
                    // 200).
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                    {
                        oh = originalImage.Height;
                        ow = originalImage.Height * towidth / toheight;
                        y = 0;
                        x = (originalImage.Width - ow) / 2;
                    }
                    else
                    {
                        // The source is taller than the target ratio, so it keeps its full width
                        // and equal strips are cut from top and bottom.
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
            System.Drawing.Image bitmap = new System.Drawing.Bitmap(towidth, toheight);

            //新建一个画板
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);

            //设置高质量插值法
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            //设置高质量,低速度呈现平滑程度
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //清空画布并以透明背景色填充
            g.Clear(System.Drawing.Color.Transparent);

            //在指定位置并且按指定大小绘制原图片的指定部分
            g.DrawImage(originalImage, new System.Drawing.Rectangle(0, 0, towidth, toheight),
                new System.Drawing.Rectangle(x, y, ow, oh),
                System.Drawing.GraphicsUnit.Pixel);

            try
            {
                //以jpg格式保存缩略图
                SaveFile(bitmap, thumbnailPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // The source image is disposed here along with the bitmap and the Graphics,
                // whether or not the save succeeded, so callers must not use originalImage after
                // this call.
                originalImage.Dispose();
                bitmap.Dispose();
                g.Dispose();
            }
        }
    }
}
