using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using alrevan.DBUtility;

namespace alrevan.Tests
{
    /// <summary>
    /// The site started the way the README starts it (scripts/start.sh), on free loopback ports,
    /// serving a copy of the web root with its own database. The test process reaches that database
    /// through |DataDirectory|, so the project's own code seeds it and signs users in.
    /// </summary>
    public class SignInHost : MarshalByRefObject
    {
        public Cookie Login(string userName, string url)
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "App_Data"));
            var response = new System.Web.HttpResponse(TextWriter.Null);
            var bll = new BLL.User();
            bll.Login(bll.GetByUserName(userName), new System.Web.HttpRequest("", url, ""), response);
            var ticket = response.Cookies[System.Web.Security.FormsAuthentication.FormsCookieName];
            return new Cookie(ticket.Name, ticket.Value);
        }
    }

    public class SiteFixture : IDisposable
    {
        public static readonly string Repo = FindRepo();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "alrevan-site-" + Guid.NewGuid().ToString("N"));
        public readonly Uri BaseUri;
        readonly Process process;

        static string FindRepo()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "alrevan.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public SiteFixture() : this("UPDATE alrevan_Setting SET WapDomain = 'wap.test', PicMaskEnabled = 1, PicMaskFile = '/upfile/mask.png';") { }

        /// <param name="settings">SQL run on the new database before the site reads its settings.</param>
        /// <param name="prepare">Changes the copied web root before the site starts.</param>
        protected SiteFixture(string settings, Action<string> prepare = null)
        {
            Copy(Path.Combine(Repo, "alrevan"), Root);
            if (prepare != null) prepare(Root);
            File.Delete(Path.Combine(Root, "App_Data", "alrevan.db"));
            Execute(File.ReadAllText(Path.Combine(Root, "App_Data", "alrevan.sql")) + settings);

            int port = FreePort();
            BaseUri = new Uri("http://127.0.0.1:" + port + "/");
            var start = new ProcessStartInfo("bash", Path.Combine(Repo, "scripts", "start.sh")) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            start.EnvironmentVariables["FCGI_PORT"] = FreePort().ToString();
            start.EnvironmentVariables["WEB_ROOT"] = Root;
            start.EnvironmentVariables["RUN_DIR"] = Root + "-run";
            start.EnvironmentVariables["NO_BUILD"] = "1";
            process = Process.Start(start);

            using (var client = new HttpClient())
                for (var until = DateTime.Now.AddSeconds(90); ; Thread.Sleep(500))
                {
                    try
                    {
                        if (client.GetAsync(new Uri(BaseUri, "API/Rss.ashx")).Result.StatusCode == HttpStatusCode.OK) break;
                    }
                    catch (AggregateException) { }
                    if (DateTime.Now > until || process.HasExited) throw new Exception("the site did not start");
                }
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (var dir in Directory.GetDirectories(from).Where(d => Path.GetFileName(d) != "upfile")) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        /// <summary>Points the test process's DbBase at this site's database.</summary>
        public void Use()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(Root, "App_Data"));
        }

        public void Execute(string sql, params object[] parameters)
        {
            Use();
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery(sql, parameters);
        }

        public object Scalar(string sql, params object[] parameters)
        {
            Use();
            using (IDb db = DbBase.GetDb())
                return db.ExecuteScalar(sql, parameters);
        }

        /// <summary>A client with its own cookies (and so its own session).</summary>
        public HttpClient Client(CookieContainer cookies = null)
        {
            return new HttpClient(new HttpClientHandler { CookieContainer = cookies ?? new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = BaseUri };
        }

        /// <summary>
        /// Signs the user in through BLL.User.Login, run in an application domain hosted on the
        /// site's root so that it reads the site's web.config (forms cookie name, machine key).
        /// </summary>
        public CookieContainer SignIn(string userName)
        {
            if (signIn == null)
            {
                File.Copy(typeof(SignInHost).Assembly.Location, Path.Combine(Root, "bin", "alrevan.Tests.dll"), true);
                signIn = (SignInHost)System.Web.Hosting.ApplicationHost.CreateApplicationHost(typeof(SignInHost), "/", Root);
            }
            var cookies = new CookieContainer();
            cookies.Add(BaseUri, signIn.Login(userName, BaseUri.ToString()));
            return cookies;
        }

        SignInHost signIn;

        /// <summary>
        /// Finds the session's captcha without reading the image: a job application with no name
        /// answers -1 for a wrong code and -2 for the right one, and stores nothing.
        /// </summary>
        public string SolveCaptcha(HttpClient client)
        {
            client.GetAsync("API/Authcode.ashx").Result.EnsureSuccessStatusCode();
            for (int i = 0; i < 6561; i++)
            {
                string code = string.Concat(new[] { i / 729, i / 81 % 9, i / 9 % 9, i % 9 }.Select(d => d + 1));
                if (!Post(client, "API/Job.ashx", "Action=TryPost&Ajax=1&JobID=0&Authcode=" + code).Contains("\"Code\":-1"))
                    return code;
            }
            throw new Exception("no captcha matched");
        }

        public string Post(HttpClient client, string path, string form)
        {
            return client.PostAsync(path, new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(20000);
            Directory.Delete(Root, true);
            Directory.Delete(Root + "-run", true);
        }
    }
}
