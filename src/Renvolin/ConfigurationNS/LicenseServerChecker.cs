/*
 * Registers a product key with the licence web service. RegisterANewLicense posts the key, machine
 * identifier, secretkeycombined and build number as a form to Config.targetServer plus APIurl.
 * When the service accepts the key, RegisterComputer asks for the key's end date and saves the
 * licence through LicenseManager.UpdateLicenseFile, which also makes it the current licence.
 * RegistrationResults carries the success flag and the user message through these steps.
 */
using Renvolin.Data;
using System;
using System.Linq;

namespace Renvolin.ConfigurationNS
{
    /// <summary>
    /// Outcome of a registration step; it starts as successful with an empty message.
    /// </summary>
    class RegistrationResults
    {
        public bool    Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }
        public string  MessageForUser
        {
            get
            {
                return messageForUser;
            }
            set
            {
                messageForUser = value;
            }
        }
        /// <summary>
        /// Holds the raw reply text from the end-date request.
        /// </summary>
        public string DateAsText
        {
            get
            {
                return TempDataValue;
            }
            set
            {
                TempDataValue = value;
            }
        }

        private bool success = true;
        private string messageForUser = "";
        private string TempDataValue = "";

        /// <summary>
        /// The success flag is overwritten rather than combined, and messages are appended. A
        /// result of (true, "") given (false, "x") becomes (false, "x").
        /// </summary>
        internal void AddMoreResults(RegistrationResults re)
        {
            success = re.Success;
            messageForUser += re.messageForUser;
        }
    }


    class LicenseServerCheckr
    {
        /// <summary>
        /// Relative path appended to Config.targetServer by GenerateURL.
        /// </summary>
        public string APIurl = "/index.php/api/claimlicense/claim";

        /// <summary>
        /// Register a product license, and let the server know.
        /// </summary>
        /// <param name="key"></param>
        public RegistrationResults  RegisterANewLicense(string key)
        {
            RegistrationResults thisResult = new RegistrationResults();
            string ret = "";

            try
            {

                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // WebClient.UploadString sends a POST and returns the response body; HTTP and
                    // network failures throw and are caught below.
                    ret = client.UploadString(GenerateURL(), GeneratePostParameters(key));

                    // Only a reply that equals "123" after lowercasing continues to registration;
                    // any other reply, including an empty one, counts as failure.
                    if (ret.ToLower() == "123") //server successfully recorded license information.
                    {
                        thisResult.AddMoreResults(RegisterComputer(key));
                    }
                    else
                    {
                        thisResult.Success = false;

                        if (ret.ToLower().IndexOf("error") >= 0)
                        {
                            thisResult.MessageForUser = "Sever error. Contact support";
                        }
                        thisResult.MessageForUser = "License did not work. Contact support or try again: Include this message: " + ret;

                    }
                }
 
            }
            catch (Exception er)
            {
                // Also catches failures from RegisterComputer, including a failed end-date parse,
                // so the user sees one error message.
                thisResult.Success = false;
                thisResult.MessageForUser = "Error. Contact support: Include this message: " + er.Message;
                Utilities.ErrorReporting.ReportError(er);
            }
            return thisResult;
        }

        private string GeneratePostParameters(string key)
        {
            return "keyuniquevalue=" + key + "&whoclaimed=" + Utilities.Crypto.GetComputerUniqueIdentifer_V2() + "&" + "secretkey=" + Config.secretkeycombined
                    + "&version=" + Config.buildNumber;
        }

        private string GenerateURL()
        {
            return Config.targetServer + this.APIurl;
        }

        /// <summary>
        /// The licence is saved whatever the end-date step reports. If that request failed,
        /// DateAsText is empty, and DateTime.Parse in the LicenseV2 constructor throws;
        /// RegisterANewLicense's catch then turns this into a failure message.
        /// </summary>
        private RegistrationResults RegisterComputer(string keyuniquevalue)
        {
            RegistrationResults thisResult = GetlicenseEndDateFromServer(keyuniquevalue);
           
                LicenseManager.UpdateLicenseFile(new LicenseV2(keyuniquevalue, thisResult.DateAsText), true);
            return thisResult;
        }


        /// <summary>
        /// Gets the end date for the license
        /// throws exception if the key is not valid
        /// </summary>
        /// <param name="keyuniquevalue"></param>
        /// <returns></returns>
        private RegistrationResults GetlicenseEndDateFromServer(string keyuniquevalue)
        {
            // Request failures are caught here rather than thrown. Success becomes false and
            // DateAsText is left empty.
            RegistrationResults thisResult = new RegistrationResults();
            string talkbackValue = "";
            
            string targetURL = Config.targetServer + "/index.php/api/claimlicense/getlicenseEndddate"; //Normally use this

            // This form carries only the key and secretkeycombined, with no machine identifier or
            // build number.
            string data = "keyuniquevalue=" + keyuniquevalue + "&" + "secretkey=" + Config.secretkeycombined;
            try
            {

                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    talkbackValue = client.UploadString(targetURL, data);
                }
            }
            catch (System.Exception eio)
            {
                thisResult.Success = false;
                thisResult.MessageForUser = eio.Message + eio.Data;
                Utilities.ErrorReporting.ReportError(eio);
            }

            thisResult.DateAsText = talkbackValue; //Create the date from this string

            return thisResult;
        }
    }
}
