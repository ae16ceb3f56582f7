using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Renvolin.ConfigurationNS;
using Renvolin.GoogleAuthentication;
using WebServices;
using Xunit;

namespace Tests.Renvolin
{
    /// <summary>
    /// Renvolin against the local stand-in of the product's web site (Config.targetServer set to it):
    /// licence registration, the update check and the upload for the web site's mail merge.
    /// </summary>
    [Collection("static state")]
    public class WebSiteTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "web_" + Guid.NewGuid().ToString("N"));
        private readonly string savedServer = Config.targetServer;
        private readonly int port;

        public WebSiteTests()
        {
            Directory.CreateDirectory(dir);
            Config.programDataFolderPath = dir;
            Config.appDataFolderPath = dir;
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Config.targetServer = "http://localhost:" + port;
        }

        public void Dispose()
        {
            Config.targetServer = savedServer;
            Config.gw_license = new LicenseV2();
            GoogleAndGWDotComAuthenication.ClearAllLoginFields_FullyLogOut();
            Config.GarterelDotCom_file_id_FromUpload = null;
            Config.newestGWVersionAvailable = -1;
            Directory.Delete(dir, true);
        }

        private WebServer StartServer(string newestBuild)
        {
            WebServer server = new WebServer(newestBuild, Path.Combine(dir, "uploads"));
            server.Start(port);
            return server;
        }

        [Fact]
        public void RegisterANewLicense_ShowsTheRefusalAndLeavesTheLicenceFile()
        {
            LicenseManager.ProcessLicenseInformationOnStartUp();
            string licensePath = Path.Combine(dir, "licenseV2.Gw");
            byte[] trial = System.IO.File.ReadAllBytes(licensePath);
            WebServer server = StartServer("434");
            try
            {
                RegistrationResults result = new LicenseServerCheckr().RegisterANewLicense("ABCD-1234");

                Assert.False(result.Success);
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

                Assert.Equal(notice, message.Split('\n')[notice == "" ? 0 : 1].TrimEnd('\r'));
                Assert.Equal(int.Parse(newestBuild), Config.newestGWVersionAvailable);
            }
            finally
            {
                server.Stop();
            }
            Assert.Equal("Unable to check for updates", new CheckForUpdates().PerformUpdateCheck());
        }

        [Fact]
        public void Upload_NeedsTheSiteToken_AndKeepsTheFileId()
        {
            string workbook = Path.Combine(dir, "data_GARTEREL.xlsx");
            System.IO.File.WriteAllBytes(workbook, new byte[] { 80, 75, 3, 4, 0, 13, 10, 45, 45, 255 });
            WebServer server = StartServer("434");
            try
            {
                Assert.False(GarterelDotComAPIAccess.UploadFileToGarterelDotCom(workbook));

                Config.id_token = "id token from the Google sign-in";
                GarterelDotComAPIAccess.Get_GarterelAPI_token();
                Assert.True(Config.validated_with_garterelAPI);
                Assert.True(GarterelDotComAPIAccess.UploadFileToGarterelDotCom(workbook));

                string stored = Path.Combine(dir, "uploads", Config.GarterelDotCom_file_id_FromUpload + "_data_GARTEREL.xlsx");
                Assert.Equal(System.IO.File.ReadAllBytes(workbook), System.IO.File.ReadAllBytes(stored));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
