using System;
using System.Net;
using System.Text;
using Renvolin.Utilities;

namespace SolidWorksBatchGUI
{
    /// <summary>
    /// Asks the update server (Configuration.targetServer) for the newest released build number,
    /// as Renvolin's CheckForUpdates does, and returns the text for the status box: a notice when
    /// a newer build exists, an empty string when this build is the newest.
    /// </summary>
    public class CheckForUpdates
    {
        readonly string apiAddress = @"/index.php/api/checkforupdates/checkversion";

        /// <summary>
        /// Network and parsing failures end as a readable message rather than an exception.
        /// </summary>
        public string QueryServerForUpdates()
        {
            string htmlResult;
            try
            {
                string parameters = "version=" + Configuration.buildNumber + "&secretkey=" + Configuration.secretkeycombined +
                    "&registrationkey=" + Configuration.GWLicense.GetLicenseText() + "&uniqueid=" + Crypto.GetComputerUniqueIdentifer_V2();
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    htmlResult = client.UploadString(Configuration.targetServer + apiAddress, parameters);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Update check: " + ex.Message);
                return "Unable to check for updates";
            }

            try
            {
                int newversionNumber = Convert.ToInt32(htmlResult.Trim());
                if (newversionNumber > Convert.ToInt32(Configuration.buildNumber))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("------------------------------------");
                    sb.AppendLine("A new version of Garterel is available. Version: " + newversionNumber);
                    sb.AppendLine("You can learn about the update and download the newest version here: ");
                    sb.AppendLine(Configuration.targetServer + "/index.php/pages/view/download");
                    sb.AppendLine("------------------------------------");
                    return sb.ToString();
                }
                return "";
            }
            catch (Exception)
            {
                return "Unable to check for updates";
            }
        }
    }
}
