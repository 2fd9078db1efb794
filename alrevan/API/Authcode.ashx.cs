/*
 * Serves a four-digit image CAPTCHA and stores its digits in the session under "Authcode". Each
 * digit comes from a cryptographic generator, while the shared Random only drives the visual
 * noise: each character's rotation and 104 black dots. The image is drawn as four rotated
 * characters on an 80x26 white bitmap, written as JPEG to the response with no caching, and then
 * the request is ended.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Drawing;
using System.Text;

namespace alrevan.API
{
    public class Authcode : Common.BaseHandler
    {
        private const int WIDTH = 80;
        private const int HEIGHT = 26;
        private const float FONTSIZE = 20f;
        private const int CHARCOUNT = 4;
        /// <summary>
        /// Seeded once per application domain from the bitwise complement of the current tick count
        /// and used only for drawing, never for the code itself.
        /// </summary>
        private readonly static Random RAND;

        static Authcode()
        {
            RAND = new Random(~(int)DateTime.Now.Ticks);
        }

        private static int SecureDigit()
        {
            var buffer = new byte[1];
            using (var rng = new RNGCryptoServiceProvider())
            {
                // Bytes 252 to 255 are rejected and redrawn because 252 is 28 times 9, so each of
                // the values 0 to 251 maps evenly onto 0 to 8 with modulo 9.
                do
                {
                    rng.GetBytes(buffer);
                } while (buffer[0] >= 252);
            }
            // The result is always in 1 to 9, so a zero digit never appears; for example a byte of
            // 200 gives 200 % 9 = 2, plus 1, which is 3.
            return buffer[0] % 9 + 1;
        }

        public override void Process()
        {
            var response = this.Response;
            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();
            
            //生成四位随机数
            var code = "";
            for(int i = 0; i<CHARCOUNT; i++)
            {
                  code += SecureDigit().ToString();
            }
            // The code is put into the session before the image is drawn, so it is stored even if
            // rendering fails afterwards.
            Session["Authcode"] = code;
            
            response.Buffer = true;
            response.ContentType = "image/jpeg";
            response.Charset = null;

            // RAND is shared by every request, and Random is not safe across threads.
            lock (RAND)
            using(var font = new Font("Arial Black", FONTSIZE, GraphicsUnit.Pixel))
            using(var bitmap = new Bitmap(WIDTH, HEIGHT))
            using(var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                var textSize = g.MeasureString(code, font);
                int x = 20;
                float y = 13.0f;
                // ox is -10 through integer division, and oy is minus half the measured text
                // height, so each glyph is drawn centred on the translated origin and rotates
                // about its own centre.
                float ox = -x / 2, oy = -textSize.Height / 2;
                for(int i = 0; i<CHARCOUNT; i++)
                {
                    // The character centres fall at 10, 30, 50 and 70 pixels, which splits the
                    // 80-pixel width into four 20-pixel cells; y = 13 is half the height.
                    float offsetX = x / 2 + x * i;
                    //随机旋转矩阵  
                    g.TranslateTransform(offsetX, y);
                    // Next has an exclusive upper bound, so the angle is between -20 and 19
                    // degrees.
                    g.RotateTransform(RAND.Next(-20,20));
                    g.DrawString(code[i].ToString(), font, Brushes.Black, ox, oy);
                    // The reset stops the translation and rotation from adding up across
                    // characters.
                    g.ResetTransform();
                }
                //随机杂点  
                for (int i = 0; i < 104; i++)
                {
                    // The exclusive upper bounds keep dot positions within x 0 to 78 and y 0 to
                    // 24.
                    g.FillRectangle(Brushes.Black, RAND.Next(0, WIDTH-1), RAND.Next(0, HEIGHT-1), 1, 1);
                }
                Common.Img.SaveJpeg(bitmap, 80, response.OutputStream);
            }
            
          response.End();
        }
    }
}
