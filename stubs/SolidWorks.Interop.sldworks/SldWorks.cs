// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): SolidWorks is a CAD host that
// cannot run here. A "document" is a JSON description with the usual extension (see README);
// every member answers from the opened description.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// The application: the open documents (by full path) and the system options set on it.
    /// </summary>
    public class SldWorks
    {
        private readonly Dictionary<string, ModelDoc2> openDocs = new Dictionary<string, ModelDoc2>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<int, bool> toggles = new Dictionary<int, bool>();

        public ModelDoc2 OpenDoc6(string fileName, int type, int options, string configuration, ref int errors, ref int warnings)
        {
            errors = 0;
            warnings = 0;
            string path = Path.GetFullPath(fileName);
            if (openDocs.TryGetValue(path, out ModelDoc2 open))
            {
                warnings = (int)swFileLoadWarning_e.swFileAlreadyOpen;
                return open;
            }
            if (!File.Exists(path))
            {
                errors = (int)swFileLoadError_e.swFileNotFoundError;
                return null;
            }

            ModelDoc2 doc;
            try
            {
                doc = new ModelDoc2(this, path, JObject.Parse(File.ReadAllText(path)));
            }
            catch (Exception)
            {
                errors = (int)swFileLoadError_e.swGenericError;
                return null;
            }
            // A description may say that it cannot be opened (e.g. saved by a future version).
            errors = (int?)doc.description["openError"] ?? 0;
            if (errors == 0 && (int)doc.docType != type)
                errors = (int)swFileLoadError_e.swInvalidFileTypeError;
            if (errors != 0)
                return null;

            if (!string.IsNullOrEmpty(configuration))
                doc.ShowConfiguration2(configuration);
            openDocs[path] = doc;
            return doc;
        }

        /// <summary>
        /// Finds an open document by its path or its file name; null with errors 1 when none is open.
        /// </summary>
        public object ActivateDoc3(string name, bool useUserPreferences, int option, ref int errors)
        {
            errors = 0;
            foreach (var pair in openDocs)
            {
                if (pair.Key.Equals(Path.GetFullPath(name), StringComparison.OrdinalIgnoreCase)
                    || Path.GetFileName(pair.Key).Equals(name, StringComparison.OrdinalIgnoreCase))
                    return pair.Value;
            }
            errors = 1;
            return null;
        }

        public void GetBuildNumbers2(out string baseVersion, out string currentVersion, out string hotFixes)
        {
            baseVersion = currentVersion = "stand-in";
            hotFixes = "";
        }

        /// <summary>
        /// Closes every document; unsaved changes (added sketches, coordinate systems) are dropped.
        /// </summary>
        public bool CloseAllDocuments(bool includeUnsaved)
        {
            openDocs.Clear();
            return true;
        }

        public void ExitApp()
        {
            openDocs.Clear();
        }

        public void SetUserPreferenceToggle(int userPreferenceValue, bool onFlag)
        {
            toggles[userPreferenceValue] = onFlag;
        }

        /// <summary>
        /// Accepted and not kept: the only integer options set are the STL quality, and the meshes
        /// written here are exact at any quality.
        /// </summary>
        public bool SetUserPreferenceIntegerValue(int userPreferenceValue, int value)
        {
            return true;
        }
    }

    public class SldWorksClass : SldWorks
    {
        public bool UserControl { get; set; }
        public bool Visible { get; set; }
    }
}
