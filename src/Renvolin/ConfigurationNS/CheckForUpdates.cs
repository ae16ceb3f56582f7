/*
 * Checks a remote server for a newer build number and turns the reply into a notice for the user.
 * PerformUpdateCheck posts local build and licensing fields through QueryServerForUpdates, which
 * wraps the reply or a failure in a ServerReponse. ProcessServerReponse then parses the reply as
 * an integer, records it in Config, and builds a message only when it exceeds the local build.
 * Failures at either stage are reported and return fixed text instead of throwing.
 */
using System;
using System.Net;
using System.Text;
using System.Windows;
using Renvolin.Utilities;

namespace Renvolin.ConfigurationNS
{
    public class CheckForUpdates
    {
        bool serverError;
        bool queriedServer;
        int newversionNumber;
        /// <summary>
        /// GenerateURL appends this path to Config.targetServer, and the second constructor can
        /// replace it.
        /// </summary>
        readonly string apiAddress = @"/index.php/api/checkforupdates/checkversion";

        internal bool ServerError
        {
            get
            {
                return serverError;
            }

            set
            {
                serverError = value;
            }

        }

        public bool QueriedServer
        {
            get
            {
                return queriedServer;
            }

            set
            {
                queriedServer = value;
            }

        }

        public int NewversionNumber
        {
            get
            {
                return newversionNumber;
            }

            set
            {
                newversionNumber = value;
            }

        }



        public CheckForUpdates()
        {

        }

        public CheckForUpdates(string apiAddressForSever)
        {
            apiAddress = apiAddressForSever;

        }

        internal string PerformUpdateCheck()
        {

            // Returns an empty string when the server's version is not newer.
            return ProcessServerReponse(QueryServerForUpdates());
        }

      public string ProcessServerReponse(ServerReponse reponse)
        {
            string message = "";
            // On a request failure, the error text stored by QueryServerForUpdates becomes the
            // message and Config is left unchanged.
            if (reponse.ServerError)
            {
                return reponse.htmlResult;
            }



            try
            {
                newversionNumber = reponse.Response();
                // This is stored before the comparison, so Config holds the server's number even
                // when no message results.
                Config.newestGWVersionAvailable = this.newversionNumber;
                // A non-numeric Config.buildNumber also lands in the catch. For example, a reply
                // of "120" against build "118" yields the notice, while a reply of "118" leaves
                // the message empty.
                if (newversionNumber > Convert.ToInt32(Config.buildNumber))
                {
                    message = this.GenerateUpdateMessage(newversionNumber);

                }
            }
            catch (Exception ex)
            {
                ErrorReporting.ReportError(ex);

                message = "Unable to check for updates";
                return message;

            }

            return message;
        }

        private string GenerateUpdateMessage(int newversionNumber)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("------------------------------------");
            sb.AppendLine("A new version of Garterel is available. Version: "+ newversionNumber.ToString());
            sb.AppendLine("You can learn about the update and download the newest version here: ");
            sb.AppendLine(Config.targetServer+"/index.php/pages/view/download");

            sb.AppendLine("------------------------------------");

            return sb.ToString();
        }

        internal ServerReponse QueryServerForUpdates()
        {
            ServerReponse result = new ServerReponse();
            try
            {
                string url = this.GenerateURL();
                string parameters = this.GeneratePOSTparameters();
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // UploadString sends a POST with the form body and returns the response text.
                    // Network or HTTP error statuses throw and are handled below.
                    result.htmlResult = client.UploadString(url, parameters);
                }

            }
            catch (Exception ex)
            {
                ErrorReporting.ReportError(ex);

                result.htmlResult = "Unable to check for updates";
                result.ServerError = true;
            }
            return result;
        }

        private string GenerateURL()
        {
            return Config.targetServer + apiAddress;
        }

        private string GeneratePOSTparameters()
        {
            // Builds a form body with four fields, matching the form-urlencoded ContentType set in
            // QueryServerForUpdates.
            return "version=" + Config.buildNumber + "&secretkey=" + Config.secretkeycombined + "&registrationkey=" + Config.gw_license.Key+"&uniqueid="+Crypto.GetComputerUniqueIdentifer_V2();
        }





    }

    /// <summary>
    /// Holds one server reply: the raw body text and whether the request itself failed.
    /// </summary>
    public class ServerReponse
    {
        internal bool ServerError = false;
        internal string htmlResult = "";

        internal ServerReponse()
        {

        }

        internal ServerReponse(string html_string)
        {
            htmlResult = html_string;

        }


        public int ConvertResponseToInt()
        {
            // Empty text throws here. Convert.ToInt32 throws for non-numeric or out-of-range text,
            // and ProcessServerReponse catches both cases.
            if (htmlResult == "" || string.IsNullOrEmpty(htmlResult))
            {
                throw new Exception("Could not process the newest version server response.");
            }

            return Convert.ToInt32(htmlResult);

        }

        public int Response()
        {
            return this.ConvertResponseToInt();
        }

    }
}
