/*
 * Records one feature's name, type, author and dates with its sketch counts, and formats them as a
 * comma-separated row.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Renvolin.Data
{
    public class gwFileFeature
    {
        public string Name = "", Type = "", CreatedBy = "", DateCreated = "", DateModified = "";
        internal int ConstrantStatus = 0;

        public gwFileFeature(string name, string type)
        {
            this.Name = name;
            this.Type = type;
        }
        public int NumberSketchSegments { get; internal set; }
        public int NumberOfRelationsInSketch { get; internal set; }

        /// <summary>
        /// Starts with a comma; commas in Name become spaces so it stays one field, while other
        /// fields are written unchanged.
        /// </summary>
        public override string ToString()
        {
            return "," + Name.Replace(',', ' ') + "," + Type + "," + CreatedBy + "," + DateCreated + "," + DateModified;
        }

        internal void AddMetadata(string createdBy, string dateCreated, string dateModified)
        {
            this.CreatedBy = createdBy;
            this.DateCreated = dateCreated;
            this.DateModified = dateModified;
        }
    }
}
