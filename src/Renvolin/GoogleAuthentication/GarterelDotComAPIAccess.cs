using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using Renvolin.ConfigurationNS;
using Renvolin.Utilities;

namespace Renvolin.GoogleAuthentication
{
    /// <summary>
    /// The product web site's API under Config.targetServer: an API token is had for the Google id
    /// token, then sent as a bearer token to test it and to upload the grades workbook for the
    /// site's mail merge.
    /// </summary>
    public static class GarterelDotComAPIAccess
    {
        private const string tokenAPI = "/index.php/api/googlelogin/gettoken";
        private const string testTokenAPI = "/index.php/api/googlelogin/testtoken";
        private const string uploadAPI = "/index.php/api/mailmerge/upload";
        private const string previewPage = "/index.php/mailmerge/preview/";

        /// <summary>
        /// Uploads the file; the site answers the id it keeps it under, which is kept in
        /// Config.GarterelDotCom_file_id_FromUpload. False when not signed in or on failure.
        /// </summary>
        public static bool UploadFileToGarterelDotCom(string path)
        {
            if (string.IsNullOrEmpty(Config.garterelAPI_token))
            {
                M.SendMessage("Not uploaded: log in with a Google account in the Rubric and Grading Manager first.");
                return false;
            }
            try
            {
                using (WebClient client = NewClient())
                {
                    string fileId = Encoding.UTF8.GetString(client.UploadFile(Config.targetServer + uploadAPI, path)).Trim();
                    if (fileId == "")
                    {
                        M.SendMessage("The upload was not accepted.");
                        return false;
                    }
                    Config.GarterelDotCom_file_id_FromUpload = fileId;
                    M.SendMessage("Uploaded " + path);
                    return true;
                }
            }
            catch (Exception er)
            {
                ErrorReporting.ReportError(er);
                return false;
            }
        }

        /// <summary>
        /// Opens the site's mail merge preview of the last upload when the setting asks for it.
        /// </summary>
        public static void MaybeLaunchWebBrowserWithMailMergePreview()
        {
            if (Config.AutoLaunchGarterelDotComMailMerge && !string.IsNullOrEmpty(Config.GarterelDotCom_file_id_FromUpload))
            {
                Process.Start(Config.targetServer + previewPage + Uri.EscapeDataString(Config.GarterelDotCom_file_id_FromUpload));
            }
        }

        /// <summary>
        /// Sets Config.validated_with_garterelAPI to whether the site accepts the API token.
        /// </summary>
        public static void Test_if_GarterelAPI_TokenIsValid()
        {
            try
            {
                using (WebClient client = NewClient())
                {
                    Config.validated_with_garterelAPI = client.UploadString(Config.targetServer + testTokenAPI, "").Trim() == "valid";
                }
            }
            catch (Exception er)
            {
                Config.validated_with_garterelAPI = false;
                ErrorReporting.ReportError(er);
            }
        }

        /// <summary>
        /// Gets an API token for the signed-in Google account (Config.id_token) and tests it.
        /// </summary>
        public static void Get_GarterelAPI_token()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    string token = client.UploadString(Config.targetServer + tokenAPI, "id_token=" + Uri.EscapeDataString(Config.id_token ?? "")).Trim();
                    Config.garterelAPI_token = token == "" ? null : token;
                }
            }
            catch (Exception er)
            {
                Config.garterelAPI_token = null;
                ErrorReporting.ReportError(er);
            }
            Test_if_GarterelAPI_TokenIsValid();
        }

        private static WebClient NewClient()
        {
            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.Authorization] = "Bearer " + Config.garterelAPI_token;
            return client;
        }
    }
}
