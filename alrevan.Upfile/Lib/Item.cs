/*
 * Models one entry of a file list as a bindable object: a server directory, a server file, or a
 * local file waiting to be uploaded, each built by its own constructor. Property setters raise
 * PropertyChanged only on a real change, which drives the control bound to the item. Upfile
 * streams the local file to the server in a POST request and reports progress through the
 * Dispatcher given at construction, because the request callbacks run off the UI thread.
 * UpfileCallback reads the stored file's URL from the response and raises Done, while failures
 * raise Error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.IO;
using System.Net;
using System.Windows.Browser;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace alrevan.Upfile.Lib
{
    public class Item : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<CancelEventArgs> Click;
        public event EventHandler Delete;
        public event EventHandler Done;
        public event EventHandler Error;

        /// <summary>
        /// Builds a directory entry with Status Done and a folder icon; files is only shown, as the
        /// count in Info.
        /// </summary>
        public Item(string path, long files)
        {
            var img = new BitmapImage();

            Status = ItemStatus.Done;
            var name = path;
            // The right-to-left search picks the last path segment, ignoring one trailing slash:
            // "a/b/" and "a/b" both give "b"; a path made only of slashes does not match and is
            // kept whole as the name.
            var m = Regex.Match(path, @"([^/]+)(/|$)", RegexOptions.RightToLeft);
            if (m.Success) name = m.Result("$1");
            this.Name = name;
            this.Info = files + " 个对象";
            this.ItemType = ItemType.Dir;
            this.Url = new Uri(path, UriKind.Relative);
            this.Source = img;
            img.UriSource = new Uri("./Images/Dir.png", UriKind.Relative);
        }

        /// <summary>
        /// Builds an entry for a file already on the server; pictures get a server-made thumbnail,
        /// other files a generic icon.
        /// </summary>
        public Item(Uri url, long length)
        {
            var img = new BitmapImage();

            Status = ItemStatus.Done;
            Name = System.IO.Path.GetFileName(url.ToString());
            Info = Utils.GetFileSize(length);
            ItemType = Lib.ItemType.File;
            Url = url;
            Source = img;

            if (Utils.IsPic(Name))
            {
                // While the thumbnail downloads, Text shows its percentage, which makes the
                // overlay in the control visible.
                img.DownloadProgress += (sender, e) =>
                {
                    Text = e.Progress + "%";
                };
                img.ImageFailed += (sender, e) =>
                {
                };

                // Clearing Text hides the overlay once the thumbnail has loaded, and Uniform
                // stretch keeps its aspect ratio.
                img.ImageOpened += (sender, e) =>
                {
                    Text = null;
                    Stretch = System.Windows.Media.Stretch.Uniform;
                };

                // The leading slash makes the thumbnail path resolve from the root of url's host
                // rather than next to the file; the file URL goes encoded in the query, and %2c is
                // a comma, so Size reads 150,150.
                img.UriSource = new Uri(url, "/API/Thumb.ashx?Size=150%2c150&Url=" + Utils.UrlEncode(url.ToString()));
            }
            else
                img.UriSource = new Uri("./Images/File.png", UriKind.Relative);
        }

        /// <summary>
        /// Builds an entry for a local file to upload; Status is left at the enum's default value,
        /// and Upfile starts only when Status is ItemStatus.None.
        /// </summary>
        public Item(FileInfo file, System.Windows.Threading.Dispatcher dispatcher)
        {
            var img = new BitmapImage { CreateOptions = BitmapCreateOptions.IgnoreImageCache };

            this.Name = file.Name;
            this.Info = Utils.GetFileSize(file.Length);
            this.ItemType = Lib.ItemType.File;
            this.Source = img;
            this.Text = "等待上传";

            // The stream is opened once here and kept in Stream for Upfile to send later;
            // Dispatcher is kept so upload callbacks can update properties on the UI thread.
            var stream = file.OpenRead();
            this.Stream = stream;
            this.Dispatcher = dispatcher;

            if (Utils.IsPic(this.Name))
            {
                // Pictures are previewed straight from the same stream, which may move its
                // position; Upfile rewinds it before sending.
                img.SetSource(stream);
                this.Stretch = System.Windows.Media.Stretch.Uniform;
            }
            else
                img.UriSource = new Uri("./Images/File.png", UriKind.Relative);
        }

        /// <summary>
        /// Each setter returns early on an equal value, so PropertyChanged fires only on a real
        /// change; only Status has an internal setter, so code in the assembly can change it, and
        /// Upfile polls it to stop a running upload.
        /// </summary>
        ItemType itemType;
        public ItemType ItemType
        {
            get { return itemType; }
            private set
            {
                if (itemType == value) return;
                itemType = value;
                OnPropertyChanged("ItemType");
            }
        }

        Uri url;
        public Uri Url
        {
            get { return url; }
            private set
            {
                if (url == value) return;
                url = value;
                OnPropertyChanged("Url");
            }
        }

        string name;
        public string Name
        {
            get { return name; }
            private set
            {
                if (name == value) return;
                name = value;
                OnPropertyChanged("Name");
            }
        }

        BitmapImage source;
        public BitmapImage Source
        {
            get { return source; }
            private set
            {
                if (source == value) return;
                source = value;
                OnPropertyChanged("Source");
            }
        }

        Stretch stretch;
        public Stretch Stretch
        {
            get { return stretch; }
            private set
            {
                if (stretch == value) return;
                stretch = value;
                OnPropertyChanged("Stretch");
            }
        }

        string info;
        public string Info
        {
            get { return info; }
            private set
            {
                if (info == value) return;
                info = value;
                OnPropertyChanged("Info");
            }
        }

        ItemStatus status;
        public ItemStatus Status
        {
            get { return status; }
            internal set
            {
                if (status == value) return;
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Only the local-file constructor sets these; the other constructors leave them null but
        /// set Status to Done, so Upfile returns before using them.
        /// </summary>
        protected Stream Stream { get; private set; }
        protected System.Windows.Threading.Dispatcher Dispatcher { get; private set; }

        string text;
        public string Text
        {
            get { return text; }
            private set
            {
                if (text == value) return;
                text = value;
                OnPropertyChanged("Text");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Passes the control's CancelEventArgs through, so a Click handler that sets Cancel stops
        /// the hyperlink's own navigation.
        /// </summary>
        internal virtual void OnClick(CancelEventArgs args)
        {
            if (Click != null)
                Click(this, args);
        }

        internal virtual void OnDelete()
        {
            if (Delete != null)
                Delete(this, EventArgs.Empty);
        }

        internal virtual void OnDone()
        {
            if (Done != null)
                Done(this, EventArgs.Empty);
        }

        internal virtual void OnError()
        {
            if (Error != null)
                Error(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs only from ItemStatus.None and moves to Post at once, so a second call during or
        /// after an upload does nothing. The request goes to the upload handler on the page's own
        /// host, with path and Name encoded separately around a slash, plus the length, picMask and
        /// rename values.
        /// </summary>
        public virtual void Upfile(string path, string cookieHeader, int picMask, int rename)
        {
            Uri uri;
            long len;
            Stream stream;
            HttpWebRequest request;
            CookieContainer cookie;

            if (Status != Lib.ItemStatus.None) return;

            stream = this.Stream;
            len = stream.Length;
            uri = new Uri(HtmlPage.Document.DocumentUri,
                "/API/Upfile.ashx?" +
                    "Action=Upfile&" +
                   "FileName=" + Utils.UrlEncode(path) + "/" + Utils.UrlEncode(Name) + "&" +
                   "Length=" + len + "&" +
                   "PicMask=" + picMask + "&" +
                   "Rename=" + rename
                );
            Status = ItemStatus.Post;

            // Uses the client HTTP stack with cookies copied from cookieHeader, each ';'-separated
            // pair set for the upload URI; ContentLength is fixed to the stream length and write
            // buffering is off, so the body is written chunk by chunk below.
            request = (HttpWebRequest)System.Net.Browser.WebRequestCreator.ClientHttp.Create(uri);
            cookie = new CookieContainer();
            foreach (string pair in cookieHeader.Split(';'))
                cookie.SetCookies(uri, pair);
            request.CookieContainer = cookie;
            request.ContentLength = len;
            request.AllowWriteStreamBuffering = false;
            request.Method = "POST";
            request.BeginGetRequestStream(ar =>
            {
                try
                {
                    using (Stream reqStream = request.EndGetRequestStream(ar))
                    {
                        // Rewinds first, since the picture preview may already have read the
                        // stream.
                        stream.Seek(0, SeekOrigin.Begin);

                        int read = 0;
                        // One percent of the length: with 300 KB, onePercent is 3 KB, so 90 KB sent
                        // shows 30%.
                        double onePercent = len * 0.01;
                        long sent = 0;
                        byte[] buff = new byte[30 * 1024];
                        // Sends 30 KB chunks; an empty file skips the loop and goes straight to
                        // the response.
                        while ((read = stream.Read(buff, 0, buff.Length)) != 0)
                        {
                            // Status is checked before each chunk: once it is no longer Post, as
                            // after a cancel, the request is aborted and no result is reported.
                            if (Status != Lib.ItemStatus.Post)
                            {
                                request.Abort();
                                return;
                            }
                            reqStream.Write(buff, 0, read);
                            reqStream.Flush();
                            sent += read;
                            // Text is set through the Dispatcher because this callback is not on
                            // the UI thread; Math.Min caps the shown percentage at 100.
                            Dispatcher.BeginInvoke(() =>
                            {
                                Text = Math.Min((int)(sent / onePercent), 100) + "%";
                            });
                        }
                    }

                    // The response is read in UpfileCallback, with the request passed along as
                    // state.
                    request.BeginGetResponse(new AsyncCallback(UpfileCallback), request);
                }
                catch
                {
                    // When Status is Canceled the failure is ignored; otherwise the item is marked
                    // Error on the UI thread, Text gets a fixed failure message and Error is
                    // raised.
                    if (Status == Lib.ItemStatus.Canceled) return;
                    Dispatcher.BeginInvoke(() =>
                    {
                        Status = ItemStatus.Error;
                        Text = "上传失败";
                        OnError();
                    });
                }
            }, null);
        }

        private void UpfileCallback(IAsyncResult ar)
        {
            try
            {
                var req = (HttpWebRequest)ar.AsyncState;
                var resp = (HttpWebResponse)req.EndGetResponse(ar);
                using (var stream = new StreamReader(resp.GetResponseStream()))
                {
                    // The response body must be the absolute URL of the stored file; anything else
                    // fails to parse and ends in the catch below as an error.
                    var url = new Uri(stream.ReadToEnd());

                    Dispatcher.BeginInvoke(() =>
                    {
                        Status = ItemStatus.Done;
                        // Name is taken from the returned URL rather than from the local file
                        // name.
                        Name = System.IO.Path.GetFileName(url.ToString());
                        Url = url;
                        Text = null;
                        OnDone();
                    });
                }
            }
            catch
            {
                // Same handling as the send step: nothing after a cancel, otherwise Error is
                // reported on the UI thread.
                if (Status == Lib.ItemStatus.Canceled) return;
                Dispatcher.BeginInvoke(() =>
                {
                    Status = ItemStatus.Error;
                    Text = "上传失败";
                    OnError();
                });
            }
        }
    }
}
