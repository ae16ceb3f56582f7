using System;
using System.Net;
using Renvolin.Utilities;

namespace SolidWorksBatchGUI
{
    /// <summary>
    /// Sends a registration key to the licence server (Configuration.targetServer), as Renvolin's
    /// LicenseServerChecker does. Only the server's success answer "123", followed by the end date it
    /// gives for the key, changes the licence file.
    /// </summary>
    internal static class LicenseServerChecker
    {
        /// <summary>
        /// Returns the message for the user.
        /// </summary>
        internal static string RegisterANewLicense(string key)
        {
            try
            {
                string answer = Post("/index.php/api/claimlicense/claim", "keyuniquevalue=" + Uri.EscapeDataString(key) +
                    "&whoclaimed=" + Crypto.GetComputerUniqueIdentifer_V2() + "&secretkey=" + Configuration.secretkeycombined +
                    "&version=" + Configuration.buildNumber);
                if (answer.Trim() != "123")
                {
                    return "License did not work. Contact support or try again: Include this message: " + answer;
                }
                string endDate = Post("/index.php/api/claimlicense/getlicenseEndddate", "keyuniquevalue=" + Uri.EscapeDataString(key) +
                    "&secretkey=" + Configuration.secretkeycombined);
                Configuration.GWLicense.SetLicenseEndDate(endDate.Trim());
                Configuration.GWLicense.UpdateLicenseString(key);
                Configuration.GWLicense.UpdateLicenseFile();
                Configuration.GWLicense.PreformLicenseChecks();
                return "Registration Successful";
            }
            catch (Exception e)
            {
                return "Error. Contact support: Include this message: " + e.Message;
            }
        }

        private static string Post(string apiAddress, string parameters)
        {
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return client.UploadString(Configuration.targetServer + apiAddress, parameters);
            }
        }
    }
}
