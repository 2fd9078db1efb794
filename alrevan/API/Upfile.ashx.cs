/*
 * Serves a plain-text endpoint for browsing and managing an upload folder. Process accepts only
 * users signed in through Forms authentication, turns off caching, and picks an action from the
 * Action parameter: listing, creating or deleting a directory, deleting a file, or uploading.
 * Relative paths sent by the client go through PathSafeEncode, are appended to Setting.UPFILEPATH
 * and are then mapped to disk. DelFile instead takes a full URL and checks its local path with
 * PathCheck. List answers with XML through OutputXml, the other actions write a path, a URL or
 * nothing, and the response is ended once the action returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.Web;
using System.Xml;
using alrevan.BLL;
using alrevan.Common;
using System.Drawing;

namespace alrevan.API
{
    /// <summary>
    /// 文件包
    /// </summary>
    public class Upfile : BaseHandler
    {

        /// <summary>
        /// 检测文件路径的合法
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private void PathCheck(string path)
        {
            // Passes only when the path starts with the upload folder followed by a slash,
            // compared case-insensitively. The bare folder without a trailing slash fails, and so
            // does any other prefix.
            if (!Regex.IsMatch(path, "^" + Setting.UPFILEPATH + "/", RegexOptions.IgnoreCase | RegexOptions.Compiled))
            {
                throw new SecurityException();
            }
        }

        /// <summary>
        /// 安全地编码相对路径，防.目录遍历
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string PathSafeEncode(string path)
        {
            // Null or blank paths come back unchanged, and callers treat them as the upload root.
            if (Text.IsNullOrWhiteSpace(path))
            {
                return path;
            }

            // Rejects any run of dots that ends a segment. For example, "a/../b", "./x" and
            // "name." all throw, while "photo.jpg" passes because its dot is followed by a letter.
            if (Regex.IsMatch(path, @"\.+(\\|/|$)", RegexOptions.Compiled))
            {
                throw new SecurityException();
            }

            return Utils.PathEncode(path);
        }

        /// <summary>
        /// 检测是否是目录还是文件
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool IsDir(FileSystemInfo info)
        {
            // Directory is one flag among the attributes, so it is masked out instead of being
            // compared with the whole value.
            return (info.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }

        /// <summary>
        /// 处理请求
        /// </summary>
        public override void Process()
        {
            IPrincipal user = User;
            IIdentity id = user.Identity;
            // Any request not signed in through Forms authentication is refused before the
            // response is touched.
            if (!id.IsAuthenticated || id.AuthenticationType != "Forms")
            {
                throw new System.Security.SecurityException();
            }
            Response.Clear();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetNoStore();
            Response.ContentType = "text/plain";

            // List and Upfile are open to any signed-in user, while the three deleting or creating
            // actions also need the Admin role. An unknown or missing Action matches no case and
            // returns an empty body.
            switch (Request["Action"])
            {
                case "List"://获取文件列表
                    List();
                    break;
                case "CreateDir"://创建目录
                    if (!user.IsInRole("Admin"))
                    {
                        throw new SecurityException();
                    }
                    CreateDir();
                    break;
                case "DelDir"://删除目录
                    if (!user.IsInRole("Admin"))
                    {
                        throw new SecurityException();
                    }
                    DelDir();
                    break;
                case "DelFile"://删除文件
                    if (!user.IsInRole("Admin"))
                    {
                        throw new SecurityException();
                    }
                    DelFile();
                    break;
                case "Upfile":
                    WriteFile();//写入文件
                    break;
            }
            Response.End();
        }

        /// <summary>
        /// 获取文件目录
        /// </summary>
        private void List()
        {
            string path = PathSafeEncode(Request["Path"]);
            XmlTextWriter xml = OutputXml;
            xml.WriteStartDocument();
            xml.WriteStartElement("upfile");
            xml.WriteAttributeString("version", "1.0");

            // Resolving against the request URL gives an absolute URL. Its LocalPath is mapped to
            // disk, and its string form prefixes each file URL below.
            Uri uploadUrl = new Uri(Request.Url, Text.IsNullOrWhiteSpace(path) ? Setting.UPFILEPATH : Setting.UPFILEPATH + "/" + path);
            var dir = new DirectoryInfo(Server.MapPath(uploadUrl.LocalPath));
            // A missing folder still yields an empty upfile element instead of an error.
            if (dir.Exists)
            {
                // OrderBy is stable, so the second sort puts directories before files and keeps
                // each group newest first from the first sort. For example, folders A (older) and
                // B (newer) plus two files come out as B, A, then the files by write time.
                foreach (var info in dir.GetFileSystemInfos().OrderByDescending(i => i.LastWriteTime).OrderByDescending(i=> IsDir(i) ? 1 : 0))
                {
                    if (IsDir(info))
                    {
                        DirectoryInfo d = info as DirectoryInfo;
                        xml.WriteStartElement("dir");
                        // Directory paths stay relative to the upload root so the client can send
                        // them back as Path. With an empty path they start with a slash, as in
                        // "/sub".
                        xml.WriteElementString("path", path + "/" + info.Name);
                        // Counts the immediate entries, files and subfolders alike, without
                        // recursing.
                        xml.WriteElementString("files", d.GetFileSystemInfos().LongLength.ToString());
                        xml.WriteEndElement();
                    }
                    else
                    {
                        FileInfo f = info as FileInfo;
                        xml.WriteStartElement("file");
                        // Files are reported by absolute URL, which is the form DelFile expects
                        // back.
                        xml.WriteElementString("url", uploadUrl + "/" + info.Name);
                        xml.WriteElementString("length", f.Length.ToString());
                        xml.WriteEndElement();
                    }
                }
            }


            xml.WriteEndDocument();
            xml.Close();
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        private void CreateDir()
        {
            string path = PathSafeEncode(Request["Path"]);

            DirectoryInfo dir = new DirectoryInfo(Server.MapPath(Setting.UPFILEPATH + "/" + path));
            // The path is echoed only when the folder was actually created. An empty path maps to
            // the upload root, so an existing folder gives an empty response.
            if (!dir.Exists)
            {
                dir.Create();
                Response.Write(path);
            }
        }

        /// <summary>
        /// 删除目录
        /// </summary>
        private void DelDir()
        {
            string path = PathSafeEncode(Request["Path"]);
            // Refusing a blank path keeps the recursive delete below from removing the whole
            // upload root.
            if (Text.IsNullOrWhiteSpace(path))
            {
                throw new System.Security.SecurityException();
            }
            // The second argument makes the delete recursive, so every file and subfolder inside
            // goes too.
            Directory.Delete(Server.MapPath(Setting.UPFILEPATH + "/" + path), true);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        private void DelFile()
        {
            // The Url must be absolute, as List returns it. A relative string makes the Uri
            // constructor throw.
            string path = new Uri(Request["Url"]).LocalPath;

            PathCheck(path);
            File.Delete(Server.MapPath(path));
        }           

        /// <summary>
        /// 写入文件
        /// </summary>
        private void WriteFile()
        {
            HttpRequest req = HttpContext.Current.Request;
            HttpResponse res = HttpContext.Current.Response;
            HttpServerUtility server = HttpContext.Current.Server;
            // The upload folder is prefixed before the extension test. Directory parts in FileName
            // are allowed, but the last segment must end in one of the listed extensions.
            string fileName = Setting.UPFILEPATH + "/" + PathSafeEncode(req["FileName"]);

            if (!Regex.IsMatch(fileName, @"\.(7z|aiff|asf|avi|bmp|csv|doc|fla|flv|gif|gz|gzip|jpeg|jpg|mid|mov|mp3|mp4|mpc|mpeg|mpg|ods|odt|pdf|png|ppt|pxd|qt|ram|rar|rm|rmi|rmvb|rtf|sdc|sitd|swf|sxc|sxw|tar|tgz|tif|tiff|txt|vsd|wav|wma|wmv|xls|xml|zip)$", RegexOptions.IgnoreCase | RegexOptions.Compiled))
            {
                throw new System.Security.SecurityException();
            }

            Stream input = req.InputStream;
            int read = 0;
            long length = 0;
            // Length is the size the client announced. It must be present and numeric, or
            // long.Parse throws before anything is written.
            long total = long.Parse(req["Length"]);
            Setting bll = new Setting();
            Model.Setting config = bll.Get();
            Image picMask = null;

            // Watermarking needs the request flag "1", the site setting and a bitmap-type
            // extension, and then a configured mask file that exists on disk.
            if (req["PicMask"] == "1" &&
                config.PicMaskEnabled &&
                Regex.IsMatch(fileName, @"\.(jpg|jpeg|bmp|png)$", RegexOptions.IgnoreCase | RegexOptions.Compiled)
                )
            {
                var picFile = config.PicMaskFile;
                if (!Text.IsNullOrWhiteSpace(picFile))
                {
                    picFile = server.MapPath(picFile);
                    if (File.Exists(picFile))
                    {
                        picMask = Image.FromFile(picFile);
                        // The result is saved as JPEG, so the stored name gets a .jpg extension.
                        // For example, "a/logo.png" becomes "a/logo.jpg".
                        fileName = Path.ChangeExtension(fileName, ".jpg");
                    }
                }
            }

            // Rename "2" always renames and "1" never does, so the existing file is overwritten.
            // Any other value renames only when a file or folder of that name already exists.
            bool rename = req["Rename"] == "2";
            if (!rename && req["Rename"] != "1")
            {
                string path = server.MapPath(fileName);
                rename = File.Exists(path) || Directory.Exists(path);
            }
            if (rename)
            {
                // Replaces the base name of the last segment with the current ticks in hex and
                // keeps the final extension. For example, "x/a.b.png" with ticks 0x1F4 becomes
                // "x/1F4.png".
                fileName = Regex.Replace(fileName, @"[^/\\]*(\.[^\.]+)$", DateTime.Now.Ticks.ToString("X") + "$1", RegexOptions.Compiled);
            }

            // The URL is built first so it can be returned to the client, and its local path is
            // then mapped to the physical file.
            Uri fileUrl = new Uri(req.Url, fileName);

            fileName = server.MapPath(fileUrl.LocalPath);

            // Only the upload root is ensured. Subfolders named in FileName must already exist, or
            // File.Create throws.
            Directory.CreateDirectory(server.MapPath(Setting.UPFILEPATH));

            // Rewinds the request body so reading starts at its first byte, even if the body was
            // consumed earlier.
            input.Seek(0, SeekOrigin.Begin);

            if (picMask != null)
            {
                using (Image image = Image.FromStream(input))
                {
                    // The stored integer position is cast to ContentAlignment to place the mask.
                    // The image is then written with the configured JPEG quality.
                    Img.Mask(image, picMask, (System.Drawing.ContentAlignment)config.PicMaskPos);
                    Img.SaveJpeg(image, config.PicQuality, fileName);
                }
                picMask.Dispose();
                // The whole body length counts as received here, because the image was decoded
                // from the full stream.
                length = input.Length;
            }
            else
            {
                // Copies in 30 KB chunks and sums the bytes actually read for the size check
                // below.
                byte[] buffer = new byte[30 * 1024];

                using (FileStream output = File.Create(fileName))
                {
                    while ((read = input.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        output.Write(buffer, 0, read);
                        output.Flush();
                        length += read;
                    }
                }
            }

            // A body shorter than announced means an incomplete upload, so the file is removed and
            // the response stays empty. For example, Length 1000 with 800 bytes read deletes it.
            if (length < total)
            {
                File.Delete(fileName);
                return;
            }
            // On success, the absolute URL of the stored file is the whole response.
            res.Write(fileUrl);          
        }

    }
}
