/*
 * In-memory licence: key, end date, messages and an error flag. The end date goes to the licence
 * file as MM/dd/yyyy in the invariant culture and is parsed back with the same culture. A licence
 * counts as a trial when its key is shorter than five characters or starts with "trial", and as
 * expired once the current time passes the end date. The two status methods turn this into text
 * for the user.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Renvolin.ConfigurationNS
{
    class LicenseV2
    {
        private readonly static string dateTimeFormatForLicense = "MM/dd/yyyy";

       public string  Key { get;internal set; } = "trial";
        public List<string> Messages { get; internal set; } = new List<string> ();



        readonly CultureInfo cultureInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// The default end date lies in the past, so a LicenseV2 whose date was never set reads as
        /// expired.
        /// </summary>
        public DateTime EndDate { get; private set; } = new DateTime(2000, 1, 1);

        public LicenseV2() { }
        public LicenseV2(string _key, string enddate_as_string)
        {
            this.Key = _key;
            this.SetEndDate_AsString(enddate_as_string);
        }

       

        public Boolean Errors { get; internal set; } = false;

        public Boolean Expired
        {
            get
            {
                bool expired = false;
                // Expired only when now is strictly later than EndDate. A date parsed from
                // MM/dd/yyyy is midnight, so the licence expires just after the start of its end
                // day.
                if (  DateTime.Compare( DateTime.Now,  EndDate  ) > 0  )
                {
                    expired = true;
                }
                return expired;
            }
        }

        public Boolean IsTrial
        {
            get {
                // The length test comes first, so Substring never sees a key shorter than five
                // characters; "abc" therefore counts as a trial. A null Key throws.
                return ( (Key.Length < 5) || Key.Substring(0,5) == "trial" );
            }
        }

        internal string GetEndDate_String()
        {
            return EndDate.ToString(dateTimeFormatForLicense, cultureInfo);
        }

        public void SetEndDate_AsString(string date)
        {
            // Invariant-culture parsing reads the MM/dd/yyyy text that GetEndDate_String writes.
            // Empty or malformed text throws FormatException, and null throws
            // ArgumentNullException.
            EndDate = DateTime.Parse(date, cultureInfo);
        }

        public void Set_EndDate_For_Trial_Version(DateTime t)
        {
            this.EndDate = t; 
        }

        
        public string Status_Short()
        {
            // Shows the date in the user's own short-date format, unlike the fixed format used in
            // the file.
            return (IsTrial ? "Trial " : "Full Version. ") + (Expired ? "Expired. " : "") +
                "End date: " + EndDate.ToString("d", CultureInfo.CurrentCulture);
        }

        public string Status_Long()
        {
            StringBuilder sb = new StringBuilder(Config.line);
            sb.AppendLine();

            if (Expired)
            {
                sb.AppendLine("Expired License. End date was " + Config.gw_license.GetEndDate_String() );
                sb.AppendLine();
                sb.AppendLine("You will not be able to analyze more files." );
                sb.AppendLine("");
                sb.AppendLine("Contact Contoso Software to update your license.");
                sb.AppendLine("help@contoso-software.example");
            }
            else
            {
                sb.AppendLine((IsTrial ? "Trial " : "Full  Version of Garterel. ") + "License end date is  " +
                    Config.gw_license.GetEndDate_String());
            }
            sb.AppendLine(Config.line);
            return sb.ToString() ;
        }

    }
}
