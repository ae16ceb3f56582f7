/*
 * Holds a feature's name, type, creator and dates, and renders them as one comma-separated row
 * that starts with a comma.
 */
using System;

namespace Renvolin.Data
{
    public class swFileFeature
    {
        public string Name = "";
        public string Type = "";
        public string CreatedBy = "";
        public string DateCreated = "";
        public string DateModified = "";
        internal int ConstrantStatus = 0;

        public override string ToString()
        {
            string str = ",";
            // Commas in Name become spaces, so "a,b" gives "a b"; the other fields are written
            // unchanged.
            str += Name.Replace(',', ' ') + ",";
            str += Type + ",";
            str += CreatedBy + ",";
            str += DateCreated + ",";
            str += DateModified;



            return str;
        }

    }
}
