/*
 * Runs the program's licence registration, update check, Google sign-in and upload against a local
 * WebServer on a free loopback port. The constructor picks the port and points the program folder,
 * the app data folder and Config.targetServer at the temp folder and the server. Dispose restores
 * the saved server and user-info addresses, resets licence, login, upload and version state, and
 * deletes the folder. Each test starts the server with the newest build number it should report
 * and stops it in a finally block, so a failed assertion does not leave the port bound.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using Newtonsoft.Json.Linq;
using Renvolin.ConfigurationNS;
using Renvolin.GoogleAuthentication;
using WebServices;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// Renvolin against the local stand-in of the product's web site (Config.targetServer set to it):
    /// licence registration, the update check, the Google sign-in (with its stand-in's addresses) and the
    /// upload for the web site's mail merge.
    /// </summary>
    [Collection("static state")]
    public class WebSiteTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, so no two runs share licence, token or upload files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "web_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value the
        /// constructor replaces, and Dispose puts it back.
        /// </summary>
        private readonly string savedServer = Config.targetServer;
        private readonly string savedUserInfo = Config.googleUserInfoAddress;
        private readonly int port;

        public WebSiteTests()
        {
            Directory.CreateDirectory(dir);
            Config.programDataFolderPath = dir;
            Config.appDataFolderPath = dir;
            // Port 0 lets the operating system choose a free port; the listener is stopped at once
            // so the server can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Config.targetServer = "http://localhost:" + port;
        }

        public void Dispose()
        {
            Config.targetServer = savedServer;
            Config.googleUserInfoAddress = savedUserInfo;
            Config.gw_license = new LicenseV2();
            GoogleAndGWDotComAuthenication.ClearAllLoginFields_FullyLogOut();
            Config.GarterelDotCom_file_id_FromUpload = null;
            Config.newestGWVersionAvailable = -1;
            Directory.Delete(dir, true);
        }

        private WebServer StartServer(string newestBuild)
        {
            // The first argument is the build number the update check reports as newest; uploads
            // land in the uploads subfolder, where the sign-in test looks for them.
            WebServer server = new WebServer(newestBuild, Path.Combine(dir, "uploads"));
            server.Start(port);
            return server;
        }

        [Fact]
        public void RegisterANewLicense_ShowsTheRefusalAndLeavesTheLicenceFile()
        {
            // Creates the trial licence file in the temp folder; its bytes are kept to show that
            // the refused registration does not rewrite it.
            LicenseManager.ProcessLicenseInformationOnStartUp();
            string licensePath = Path.Combine(dir, "licenseV2.Gw");
            byte[] trial = System.IO.File.ReadAllBytes(licensePath);
            WebServer server = StartServer("434");
            try
            {
                RegistrationResults result = new LicenseServerCheckr().RegisterANewLicense("ABCD-1234");

                Assert.False(result.Success);
                // EndsWith because the user message may carry text of its own before the server's
                // refusal.
                Assert.EndsWith(WebServer.Refusal, result.MessageForUser);
                Assert.Equal(trial, System.IO.File.ReadAllBytes(licensePath));
                Assert.True(Config.gw_license.IsTrial);
            }
            finally
            {
                server.Stop();
            }
        }

        [Theory]
        [InlineData("500", "A new version of Garterel is available. Version: 500")]
        [InlineData("434", "")]
        public void CheckForUpdates_TellsOfANewerBuildOnly(string newestBuild, string notice)
        {
            WebServer server = StartServer(newestBuild);
            try
            {
                string message = new CheckForUpdates().PerformUpdateCheck();

                // With a newer build (500 against 434) the notice is on the message's second line;
                // with none, the first line is empty. TrimEnd drops the carriage return of a \r\n
                // line end.
                Assert.Equal(notice, message.Split('\n')[notice == "" ? 0 : 1].TrimEnd('\r'));
                // The reported build number is stored even when it is not newer.
                Assert.Equal(int.Parse(newestBuild), Config.newestGWVersionAvailable);
            }
            finally
            {
                server.Stop();
            }
            // Once the server is stopped, the check returns its fixed failure message.
            Assert.Equal("Unable to check for updates", new CheckForUpdates().PerformUpdateCheck());
        }

        [Fact]
        public void GoogleSignIn_WithAKeptRefreshToken_GetsProfileAndSiteToken_Uploads_UntilLogout()
        {
            string workbook = Path.Combine(dir, "data_GARTEREL.xlsx");
            System.IO.File.WriteAllBytes(workbook, new byte[] { 80, 75, 3, 4, 0, 13, 10, 45, 45, 255 });
            // The sign-in reads its client settings from client_secret.json beside the test
            // assembly; the token and auth addresses in it point at the local server.
            string secrets = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "client_secret.json");
            // Profile requests go to the local server too; Dispose restores the address.
            Config.googleUserInfoAddress = Config.targetServer + "/v1/userinfo";
            WebServer server = StartServer("434");
            try
            {
                System.IO.File.WriteAllText(secrets, "{\"installed\":{\"client_id\":\"renvolin\",\"client_secret\":\"s\",\"auth_uri\":\"" + Config.targetServer
                    + "/o/oauth2/auth\",\"token_uri\":\"" + Config.targetServer + "/token\"}}");
                // No browser runs here: the sign-in page's code is exchanged once, and the refresh token kept as the program keeps it.
                HttpWebRequest page = (HttpWebRequest)WebRequest.Create(Config.targetServer + "/o/oauth2/auth?redirect_uri=http://localhost/");
                // Without following the redirect, the Location header holds the authorization code
                // that a browser would carry to the redirect URI.
                page.AllowAutoRedirect = false;
                string code;
                using (WebResponse redirect = page.GetResponse())
                {
                    code = Regex.Match(redirect.Headers["Location"], "code=([^&]+)").Groups[1].Value;
                }
                // Exchanges the code once at the token endpoint; the refresh_token from the
                // response is the one the program must later reuse.
                JObject tokens = JObject.Parse(new WebClient().UploadString(Config.targetServer + "/token", "grant_type=authorization_code&code=" + code));
                string store = Path.Combine(dir, "GoogleLogin");
                // With true as the second argument, FileDataStore treats store as a full path
                // rather than a folder under the user's application data.
                new FileDataStore(store, true).StoreAsync("user", new TokenResponse { RefreshToken = (string)tokens["refresh_token"] }).Wait();

                ManualResetEvent done = new ManualResetEvent(false);
                // The sign-in reports completion through the callback; the test waits up to 30 s
                // on the event before reading the results.
                new GoogleAndGWDotComAuthenication().AuthenticateWithSevers_And_GetUserProfile(false, (sender, e) => done.Set());
                Assert.True(done.WaitOne(30000));

                Assert.NotNull(Config.google_access_token);
                Assert.NotNull(Config.id_token);
                Assert.Equal((string)tokens["refresh_token"], Config.refresh_token);
                Assert.Equal("pat.lee@example.com", Config.google_email_address);
                Assert.Equal("Pat", (string)Config.user_info_google["given_name"]);
                Assert.Equal("Lee", (string)Config.user_info_google["family_name"]);
                // Once signed in, the upload succeeds, and the server keeps the file as the
                // returned id, an underscore and the original name.
                Assert.True(GoogleAndGWDotComAuthenication.DetermineIfFullyAuthenticated());
                Assert.True(GarterelDotComAPIAccess.UploadFileToGarterelDotCom(workbook));
                string stored = Path.Combine(dir, "uploads", Config.GarterelDotCom_file_id_FromUpload + "_data_GARTEREL.xlsx");
                Assert.Equal(System.IO.File.ReadAllBytes(workbook), System.IO.File.ReadAllBytes(stored));

                // Logging out must clear every token and profile field and empty the kept token
                // store; after that, a further upload fails.
                GoogleAndGWDotComAuthenication.ClearAllLoginFields_FullyLogOut();
                Assert.Null(Config.google_access_token);
                Assert.Null(Config.id_token);
                Assert.Null(Config.refresh_token);
                Assert.Null(Config.user_info_google);
                Assert.Null(Config.google_email_address);
                Assert.False(GoogleAndGWDotComAuthenication.DetermineIfFullyAuthenticated());
                Assert.Empty(Directory.GetFiles(store));
                Assert.False(GarterelDotComAPIAccess.UploadFileToGarterelDotCom(workbook));
            }
            finally
            {
                server.Stop();
                // Deleted here because it sits beside the test assembly, outside the temp folder
                // Dispose removes.
                System.IO.File.Delete(secrets);
            }
        }
    }
}
