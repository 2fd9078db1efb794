/*
 * Extension methods for System.Drawing images. Thumb returns a new bitmap holding the image scaled
 * into a box; the ImageThumbMode value sets both the bitmap size and the drawn size, and the
 * alignment picks which part stays visible when the drawn image overflows. Mask draws a second
 * image onto an image in place at an aligned position. SaveJpeg finds the JPEG encoder and writes
 * with a quality setting, either to a stream or to a new file, in which case it returns the byte
 * length.
 */
using System;
using System.Linq;
using System.Text;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using System.IO;

using System.Security.Cryptography;

namespace alrevan.Common
{
    /// <summary>
    /// 缩略模式
    /// </summary>
    public enum ImageThumbMode : int
    {
        /// <summary>
        /// 不稀疏化
        /// </summary>
        None = 0,
        /// <summary>
        /// 自动产生尽可能大的像素
        /// </summary>
        Auto = 1,
        /// <summary>
        /// 按指定的像素拉放
        /// </summary>
        Pull = 2,
        /// <summary>
        /// 按指定的像素截取
        /// </summary>
        Cut = 3,
    }

    /// <summary>
    /// 图片处理相关
    /// </summary>
    public static class Img
    {
        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="img"></param>
        /// <param name="size"></param>
        /// <param name="mode"></param>
        /// <param name="contentAlignment"></param>
        /// <returns></returns>
        public static Image Thumb(this Image img, Size size, ImageThumbMode mode, ContentAlignment contentAlignment = ContentAlignment.MiddleCenter)
        {
            float ww = img.Width, hh = img.Height;
            // z is the larger of the two shrink ratios, so dividing by it fits both sides inside
            // the box and keeps the aspect ratio. For example, 800x600 into 200x200 gives z =
            // max(4, 3) = 4 and s = 200x150.
            float z = Math.Max(ww / size.Width, hh / size.Height);
            SizeF s = new SizeF(img.Width / z, img.Height / z);
            // These clamps keep s within the box when float division lands slightly over.
            if (s.Width > size.Width) s.Width = size.Width;
            if (s.Height > size.Height) s.Height = size.Height;

            Bitmap thumb = null;

            switch (mode)
            {
                case ImageThumbMode.None:
                    // The bitmap is the full box, and the image is drawn at the fitted size s. The
                    // 200x150 example leaves white bands 25 pixels high above and below the image
                    // when centered.
                    thumb = new Bitmap(size.Width, size.Height);
                    break;
                case ImageThumbMode.Pull:
                    // The image is stretched to the exact box, ignoring its aspect ratio.
                    s = size;
                    thumb = new Bitmap(size.Width, size.Height);
                    break;
                case ImageThumbMode.Cut:
                    s = img.Size;
                    // This scales so that one side matches the box: height for a wide image, width
                    // otherwise. For example, 800x600 into 200x200 divides by 3, giving
                    // 266.67x200.
                    if (img.Width > img.Height)
                    {
                        s.Height = s.Height / (hh / size.Height);
                        s.Width = s.Width / (hh / size.Height);
                    }
                    else
                    {
                        s.Width = s.Width / (ww / size.Width);
                        s.Height = s.Height / (ww / size.Width);
                    }
                    // These two checks enlarge s until it covers the box on both sides. For
                    // example, 800x600 into 300x100 first gives 133.33x100, and then scales by
                    // 2.25 to 300x225.
                    if (s.Width < size.Width)
                    {
                        s.Height = s.Height * (size.Width / s.Width);
                        s.Width = size.Width;
                    }
                    if (s.Height < size.Height)
                    {
                        s.Width = s.Width * (size.Height / s.Height);
                        s.Height = size.Height;
                    }
                    // An image smaller than the box on a side is not enlarged; the output shrinks
                    // to the image on that side and the image is drawn at its own size.
                    if (img.Width < size.Width)
                    {
                        size.Width = img.Width; s = img.Size;
                    }
                    if (img.Height < size.Height)
                    {
                        size.Height = img.Height; s = img.Size;
                    }
                    thumb = new Bitmap(size.Width, size.Height);
                    break;
                default:
                    // Auto keeps the fitted size, so the result is no larger than the image scaled
                    // to fit, and at least one pixel on each side.
                    thumb = new Bitmap(Math.Max(1, (int)s.Width), Math.Max(1, (int)s.Height));
                    break;
            }

            using (Graphics g = Graphics.FromImage(thumb))
            {
                // The white fill shows through wherever the image does not cover the bitmap, and
                // beneath transparent pixels.
                g.FillRectangle(Brushes.White, new RectangleF(new PointF(), size));
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingMode = CompositingMode.SourceOver;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                RectangleF r;
                // The offset is the negative of the overflow (s minus the bitmap size), so an
                // oversized image is shifted to keep the chosen edge or center visible. When s is
                // smaller, as in None mode, the offset becomes positive and moves the image inside
                // the bitmap. For example, Cut at 266.67x200 in 200x200 with MiddleCenter gives x
                // = -33.33, which crops about 33 pixels from each side. TopLeft and unlisted
                // values draw at the origin.
                switch (contentAlignment)
                {
                    case ContentAlignment.TopCenter:
                        r = new RectangleF(new PointF(-((s.Width - thumb.Width) / 2), 0), s);
                        break;
                    case ContentAlignment.TopRight:
                        r = new RectangleF(new PointF(-(s.Width - thumb.Width), 0), s);
                        break;
                    case ContentAlignment.MiddleLeft:
                        r = new RectangleF(new PointF(0, -((s.Height - thumb.Height) / 2)), s);
                        break;
                    case ContentAlignment.MiddleCenter:
                        r = new RectangleF(new PointF(-((s.Width - thumb.Width) / 2), -((s.Height - thumb.Height) / 2)), s);
                        break;
                    case ContentAlignment.MiddleRight:
                        r = new RectangleF(new PointF(-(s.Width - thumb.Width), -((s.Height - thumb.Height) / 2)), s);
                        break;
                    case ContentAlignment.BottomLeft:
                        r = new RectangleF(new PointF(0, -(s.Height - thumb.Height)), s);
                        break;
                    case ContentAlignment.BottomCenter:
                        r = new RectangleF(new PointF(-((s.Width - thumb.Width) / 2), -(s.Height - thumb.Height)), s);
                        break;
                    case ContentAlignment.BottomRight:
                        r = new RectangleF(new PointF(-(s.Width - thumb.Width), -(s.Height - thumb.Height)), s);
                        break;
                    default:
                        r = new RectangleF(new PointF(), s);
                        break;
                }

                // The whole source image is scaled into r, and anything outside the bitmap is
                // clipped.
                g.DrawImage(img, r, new RectangleF(new PointF(), img.Size), GraphicsUnit.Pixel);
            }

            // The caller owns the returned bitmap.
            return thumb;
        }

        /// <summary>
        /// 为图片添加蒙板
        /// </summary>
        /// <param name="img"></param>
        /// <param name="mask"></param>
        /// <param name="contentAlignment"></param>
        public static void Mask(this Image img, Image mask, ContentAlignment contentAlignment)
        {
            // Offsets here are positive and use integer division. For example, a 100x50 mask on a
            // 400x300 image at BottomRight lands at (300, 250).
            Size s = img.Size, ms = mask.Size;
            // Drawing goes onto img itself, so the caller's image is changed.
            using (Graphics g = Graphics.FromImage(img))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingMode = CompositingMode.SourceOver;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                RectangleF r;
                switch (contentAlignment)
                {
                    case ContentAlignment.TopCenter:
                        r = new RectangleF(new PointF((s.Width - ms.Width) / 2, 0), ms);
                        break;
                    case ContentAlignment.TopRight:
                        r = new RectangleF(new PointF((s.Width - ms.Width), 0), ms);
                        break;
                    case ContentAlignment.MiddleLeft:
                        r = new RectangleF(new PointF(0, (s.Height - ms.Height) / 2), ms);
                        break;
                    case ContentAlignment.MiddleCenter:
                        r = new RectangleF(new PointF((s.Width - ms.Width) / 2, (s.Height - ms.Height) / 2), ms);
                        break;
                    case ContentAlignment.MiddleRight:
                        r = new RectangleF(new PointF((s.Width - ms.Width), (s.Height - ms.Height) / 2), ms);
                        break;
                    case ContentAlignment.BottomLeft:
                        r = new RectangleF(new PointF(0, (s.Height - ms.Height)), ms);
                        break;
                    case ContentAlignment.BottomCenter:
                        r = new RectangleF(new PointF((s.Width - ms.Width) / 2, (s.Height - ms.Height)), ms);
                        break;
                    case ContentAlignment.BottomRight:
                        r = new RectangleF(new PointF((s.Width - ms.Width), (s.Height - ms.Height)), ms);
                        break;
                    default:
                        // TopLeft and unlisted alignments place the mask at the top-left corner.
                        r = new RectangleF(new PointF(), ms);
                        break;
                }

                // The destination has the mask's own size, so the mask is not scaled. SourceOver
                // blends the mask's transparent areas with the image underneath.
                g.DrawImage(mask, r);
            }
        }

        /// <summary>
        /// 保存到 jpeg 格式
        /// </summary>
        /// <param name="img"></param>
        /// <param name="quality"></param>
        /// <param name="stream"></param>
        public static void SaveJpeg(this Image img, long quality, Stream stream)
        {
            ImageFormat format = ImageFormat.Jpeg;
            // 获取编码器
            ImageCodecInfo codecInfo = null;
            // This searches the installed GDI+ encoders for the one whose format GUID matches
            // JPEG.
            foreach (ImageCodecInfo c in ImageCodecInfo.GetImageEncoders())
            {
                if (c.FormatID.Equals(format.Guid))
                {
                    codecInfo = c;
                    break;
                }
            }
            using (EncoderParameters ps = new EncoderParameters(1))
            {
                // Quality is the only encoder parameter and is passed through unchanged.
                using (ps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality))
                {
                    img.Save(stream, codecInfo, ps);
                }
            }
        }
        /// <summary>
        /// 保存到 jpeg 格式
        /// </summary>
        /// <param name="img"></param>
        /// <param name="quality"></param>
        /// <param name="filename"></param>
        public static long SaveJpeg(this Image img, long quality, string filename)
        {
            // File.Create overwrites any existing file. Flush runs before Length is read, so the
            // returned value counts all bytes written.
            using (FileStream f = File.Create(filename))
            {
                img.SaveJpeg(quality, f); f.Flush(); return f.Length;
            }
        }
    }
}
