/*
 * Serves a JPEG thumbnail of an image that lies inside the application folder. Process resolves
 * the "Url" query value to a physical path through GetApplicationFilePath and marks the response
 * as cacheable by the client for a month. It then loads the image, reduces it by the "Size" and
 * "Mode" query values, and writes the result at the "Quality" value straight to the output stream
 * before ending the response.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using alrevan.Common;
using SizeConverter = System.Drawing.SizeConverter;

namespace alrevan.API
{
    /// <summary>
    /// 生成缩略图
    /// </summary>
    public class Thumb : BaseHandler
    {
        public override void Process()
        {
            var request = Request;
            var response = Response;
            // A relative value such as "../img/a.jpg" resolves against this handler's own URL,
            // while an absolute URL replaces it entirely; only its local path is used.
            var requestUrl = new Uri(request.Url, request.QueryString["Url"]);
            var localPath = requestUrl.LocalPath;
            var physicalPath = GetApplicationFilePath(localPath);

            response.Clear();
            //客户端缓存30天
            response.Cache.SetExpires(DateTime.Now.AddMonths(1));
            //客户端缓存
            response.Cache.SetCacheability(HttpCacheability.Private);
            //允许响应缓冲
            response.Buffer = true;
            response.ContentType = "image/jpeg";
            //编码
            response.Charset = null;
            //剪裁图片
            using (Image image = Image.FromFile(physicalPath))
            {
                // SizeConverter reads text such as "120, 90" as width 120 and height 90.
                var size = (Size)new SizeConverter().ConvertFromString(request.QueryString["Size"]);
                // A missing Mode means Auto, and the name is matched ignoring case.
                var mode = (ImageThumbMode)Enum.Parse(typeof(ImageThumbMode), request.QueryString["Mode"] ?? "Auto", true);

                using (Image thumbImg = image.Thumb(size, mode))
                {
                    thumbImg.SaveJpeg(long.Parse(request.QueryString["Quality"] ?? "80"), response.OutputStream);
                }
            }
            //结束响应
            response.End();
        }

        private string GetApplicationFilePath(string virtualPath)
        {
            var basePath = Path.GetFullPath(Request.PhysicalApplicationPath);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            var fullPath = Path.GetFullPath(Server.MapPath(virtualPath));
            // The separator added above stops a sibling folder such as "siteOld" from matching a
            // root of "site"; any path outside the root gives 404.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new HttpException(404, "File not found");

            return fullPath;
        }
    }
}
