// Stand-in for the product's web site (https://vendor.example: the update check and the licence
// server), which cannot be had here. It answers the update check with the newest build number it
// was started with, and it refuses every licence key: it registers nothing and gives no end date.
// The site's API for Renvolin's web site mail merge is WebSiteAPI; it also serves the stand-in of
// Google's sign-in, GoogleSignIn.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WebServices
{
    public class WebServer
    {
        /// <summary>
        /// The answer to a licence request. The programs take only "123" as success.
        /// </summary>
        public const string Refusal = "Refused: this stand-in of the licence server registers no key.";

        private readonly HttpListener listener = new HttpListener();
        private readonly string newestBuildNumber;
        private readonly WebSiteAPI webSiteAPI;
        private readonly GoogleSignIn signIn;

        /// <summary>
        /// Uploads to the API are kept in uploadFolder (by default WebServicesUploads in the temporary
        /// folder); the sign-in signs in the user named by email, givenName and familyName.
        /// </summary>
        public WebServer(string newestBuildNumber, string uploadFolder = null, string email = "pat.lee@example.com", string givenName = "Pat", string familyName = "Lee")
        {
            this.newestBuildNumber = newestBuildNumber;
            signIn = new GoogleSignIn(email, givenName, familyName);
            webSiteAPI = new WebSiteAPI(uploadFolder ?? Path.Combine(Path.GetTempPath(), "WebServicesUploads"), signIn);
        }

        /// <summary>
        /// Serves http://localhost:port/ on a background thread until Stop.
        /// </summary>
        public void Start(int port)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                byte[] request;
                using (MemoryStream copy = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(copy);
                    request = copy.ToArray();
                }
                bool upload = (context.Request.ContentType ?? "").StartsWith("multipart/");
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + (upload ? request.Length + " bytes" : Encoding.UTF8.GetString(request)));
                context.Response.ContentType = "text/plain; charset=utf-8";
                string answer = Answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath)
                    ?? (context.Request.HttpMethod == "POST" ? webSiteAPI.Answer(context.Request.Url.AbsolutePath, context.Request, request) : null)
                    ?? signIn.Answer(context.Request, request, context.Response);
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                }
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not found");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The body for a request, or null when the site has no such page.
        /// </summary>
        private string Answer(string method, string path)
        {
            if (method != "POST")
            {
                return null;
            }
            switch (path)
            {
                case "/index.php/api/checkforupdates/checkversion":
                    return newestBuildNumber;
                case "/index.php/api/claimlicense/claim":
                case "/index.php/api/claimlicense/getlicenseEndddate":
                    return Refusal;
                default:
                    return null;
            }
        }
    }

    internal static class Program
    {
        /// <summary>
        /// WebServices.exe port newestBuildNumber [uploadFolder [email givenName familyName]]: serves
        /// until the process is ended. The sign-in's user is pat.lee@example.com, Pat Lee, unless given.
        /// </summary>
        private static int Main(string[] args)
        {
            if ((args.Length != 2 && args.Length != 3 && args.Length != 6) || !int.TryParse(args[0], out int port))
            {
                Console.WriteLine("Usage: WebServices.exe <port> <newestBuildNumber> [uploadFolder [email givenName familyName]]");
                return 1;
            }
            WebServer server = args.Length == 6 ? new WebServer(args[1], args[2], args[3], args[4], args[5]) : new WebServer(args[1], args.Length == 3 ? args[2] : null);
            server.Start(port);
            Console.WriteLine("Serving http://localhost:" + port + "/ (newest build " + args[1] + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
