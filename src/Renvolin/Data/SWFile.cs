/*
 * Holds what is known about one SOLIDWORKS file: path and names, mass properties, summary info,
 * features, drawing views, rubric scores and error messages. The full constructor checks in order
 * (comma-free path, existence, journal marker, supported type) and, if all pass, hands the object
 * to SolidworksManager.ExtractSWFilePropertiesAndAnalyzeFile to fill the rest. Each failed check
 * returns early with a message in errormessages and doNotAddToDB set. SWFileRU adds
 * per-rubric-item configuration settings on top of the path-only constructor.
 */
using Renvolin.ConfigurationNS;
using Renvolin.DataProcessing;
using Renvolin.Panels;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace Renvolin.Data
{
    public class SWFile
    {
        /// <summary>
        /// Only userName starts as an empty string; filePath and fileName start null.
        /// </summary>
        public string filePath, fileName, userName = "";
        public double volume, surfaceArea;
        /// <summary>
        /// Only centerOfMassX starts as NaN; the Y and Z components start at 0.
        /// </summary>
        public double centerOfMassX = double.NaN, centerOfMassY, centerOfMassZ;
        internal double principlemoment1, principlemoment2, principlemoment3;
        internal double[] principleAxisInertiaX, principleAxisInertiaY, principleAxisInertiaZ;

        public string ActiveConfiguration { get; internal set; }
        public swUnitSystem_e Units { get; set; }
        public string swSumInfoTitle, swSumInfoSubject, swSumInfoAuthor, swSumInfoKeywords, swSumInfoComment, swSumInfoSavedBy, swSumInfoCreateDate, swSumInfoSaveDate;
        public bool errorWhileReading, doNotAddToDB;
        public swDocumentTypes_e type;
        public List<gwFileFeature> listOfFeatures = new List<gwFileFeature>();
        public List<gwDrawingView> Drawingviews { get; set; } = new List<gwDrawingView>();
        public bool isSTLfile;
        public int TotalNumberOfFeatures { get; internal set; }
        public int NumberOfFeaturesAfterOrigin { get; internal set; }
        public int NumberOfExplodedAssemblyConfigs { get; internal set; }
        public int BodyCount { get; internal set; }
        public List<D1RubricItemData> rubricItemScores = new List<D1RubricItemData>();
        public Dictionary<int, double> D1score = new Dictionary<int, double>();
        public Dictionary<int, double> rawD1score = new Dictionary<int, double>();
        public Dictionary<int, double> ScaledD1score = new Dictionary<int, double>();
        public Dictionary<int, double> ScalingFactor = new Dictionary<int, double>();
        public List<String> errormessages = new List<string>();
        public double mass, density;
        internal int constraintStatus;
        internal int dataCollectionID=0;
        internal int hasInterference;
        public int fileNumInFolder = 1;

        public SWFile() { }
        /// <summary>
        /// Sets only the path, name and type, with no checks and no SOLIDWORKS call. An unsupported
        /// extension leaves the type swDocNONE.
        /// </summary>
        public SWFile(string path)
        {
            this.filePath = path;
            // Even this path-only constructor renames the file on disk when its name contains
            // commas.
            RemoveCommasFromFilePath(filePath);
            ExtractFileName();
            GetFileType();
        }
        /// <summary>
        /// A null or empty path throws; other failed checks return early and leave later fields
        /// unset, so a missing file leaves fileName null.
        /// </summary>
        internal SWFile(string filePath, SolidworksManager solidworksManager, string _userName, int _fileNumInFolder, int _dataCollectionID)
        {

            if (filePath==null || filePath==string.Empty)
            {
                throw new Exception("The filePath is null or empty in  SWFile constructor");
            }
            dataCollectionID = _dataCollectionID;
            fileNumInFolder = _fileNumInFolder;
            // Runs first because it sets filePath, which every later check reads.
            RemoveCommasFromFilePath(filePath);

            #region file and name
            if (CheckIfFileExists())
            {
                return;
            }

            // fileName must be set before the user name, journal and type checks, which all read
            // it.
            ExtractFileName();

            ExtractUserName(_userName);

            if (this.CheckIfJournalFile())
            {
                return;
            }
            #endregion

            #region Extract Part Info
            if (GetFileType_Wrapper())
            {
                return;
            }
            if (this == null)
            {
                throw new Exception("The swfile is null in  SWFile constructor");
            }
            if (solidworksManager == null)
            {
                throw new Exception("The solidworksManager is null in  SWFile constructor");
            }
            solidworksManager.ExtractSWFilePropertiesAndAnalyzeFile(this, "", null);
            #endregion

        }
        /// <summary>
        /// Returns true when the file is missing, telling the constructor to stop, after reporting
        /// the error and excluding the file from the database.
        /// </summary>
        private bool CheckIfFileExists()
        {
            if (!System.IO.File.Exists(this.filePath))
            {
                this.errormessages.Add("File Does not Exist. ");
                this.doNotAddToDB = true;
                Utilities.ErrorReporting.ReportError(new Exception("A file should exist for grading, but it does not: " + filePath));
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when the extension is not a part, assembly or drawing, after recording the error.
        /// </summary>
        private bool GetFileType_Wrapper()
        {
            int returnType = this.GetFileType();
            if (returnType == 1)
            {
                this.errormessages.Add("Not a SOLIDWORKS  file");
                this.doNotAddToDB = true;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Any '~' anywhere in the name counts, so "~$bracket.SLDPRT" is flagged.
        /// </summary>
        private bool CheckIfJournalFile()
        {
            if (this.fileName.IndexOf('~') != -1)
            {
                this.errormessages.Add("~ means the selected file is a journal file");
                this.doNotAddToDB = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// An explicit user name wins; a null or empty one is derived from the file name by
        /// AssignmentHelper.
        /// </summary>
        private void ExtractUserName(string _userName)
        {
            if (_userName == null || _userName == "")
            {
                this.userName = AssignmentHelper.ExtractUserName(this.fileName);
            }
            else
            {
                userName = _userName;
            }
        }
        public void ExtractFileName()
        {
            this.fileName = System.IO.Path.GetFileName(this.filePath);
        }

        /// <summary>
        /// Replaces commas in the file name only, not the directory, with underscores and moves the
        /// file, so "a,b.SLDPRT" becomes "a_b.SLDPRT". If the move throws an IOException, for
        /// example because the new name exists or the source is missing, it is reported and
        /// filePath keeps the original; other exception types propagate.
        /// </summary>
        internal void RemoveCommasFromFilePath(string filePath)
        {
            string fileName = System.IO.Path.GetFileName(filePath).Replace(',', '_');
            string newFullPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filePath), fileName);
            if (filePath != newFullPath)
            {
                try
                {
                    System.IO.File.Move(filePath, newFullPath);
                    this.filePath = newFullPath;
                }
                catch (System.IO.IOException e)
                {
                    Utilities.ErrorReporting.ReportError(e);
                    this.filePath = filePath;
                    return;
                }
            }
            else
            {
                this.filePath = filePath;
            }
        }
        /// <summary>
        /// Matching ignores case and surrounding spaces. Any other extension, .STL included,
        /// gives 1; otherwise the result is 0.
        /// </summary>
        public int GetFileType()
        {
            string fileExt = System.IO.Path.GetExtension(fileName.Trim()).ToUpper();
            this.type = swDocumentTypes_e.swDocNONE;
            // If the part selected is a SolidWorks part
            switch (fileExt)
            {
                case ".SLDPRT":
                    {
                        this.type = swDocumentTypes_e.swDocPART;
                        break;
                    }
                case ".SLDASM":
                    {
                        this.type = swDocumentTypes_e.swDocASSEMBLY;
                        break;
                    }
                case ".SLDDRW":
                    {
                        this.type = swDocumentTypes_e.swDocDRAWING;
                        break;
                    }
                default:
                    {
                        return 1;
                    }
            }
            return 0;
        }

        /// <summary>
        /// A missing directory gives an empty list; otherwise each extension enabled in Config is
        /// gathered and the combined list sorted, so parts, assemblies and drawings end up
        /// interleaved by path.
        /// </summary>
        public static List<String> GetSWFilesList(string targetDirectory, System.IO.SearchOption option)
        {
            List<string> fileList = new List<string>();
            if (!System.IO.Directory.Exists(targetDirectory))
            {
                return fileList;
            }

            if (Config.DoGradePartsFiles)
                fileList.AddRange(System.IO.Directory.GetFiles(targetDirectory, "*.SLDPRT", option).ToList());

            if (Config.DoGradeAssemblyFiles)
                fileList.AddRange(System.IO.Directory.GetFiles(targetDirectory, "*.SLDASM", option).ToList());

            if (Config.DoGradeDrawingFiles)
                fileList.AddRange(System.IO.Directory.GetFiles(targetDirectory, "*.SLDDRW", option).ToList());

            fileList.Sort();
            return fileList;
        }

        /// <summary>
        /// Returns 1 for .STL in any letter case and 0 otherwise; unlike GetFileType it does not
        /// trim the name.
        /// </summary>
        internal int CheckIfSTL()
        {
            string fileExt = System.IO.Path.GetExtension(fileName).ToUpper();
            if (fileExt == ".STL")
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Shallow copy: lists and dictionaries are shared with the original.
        /// </summary>
        internal SWFile Clone()
        {
            return (SWFile)this.MemberwiseClone();
        }

        /// <summary>
        /// Sums annotation counts over drawing views, skipping views whose type_view is 1, the same
        /// filter GetNumberOfViews_NoSheets uses.
        /// </summary>
        public int GetNumberOfAnnotationsCount()
        {
            int sum = 0;
            foreach (var view in Drawingviews)
            {
                if (view.type_view != 1)
                {
                    sum += view.annotationCount;
                }
            }
            return sum;
        }

        public int GetNumberOfViews_NoSheets()
        {
            int sum = 0;
            foreach (var view in Drawingviews)
            {
                if (view.type_view != 1)
                {
                    sum += 1; ;
                }
            }
            return sum;
        }

        /// <summary>
        /// Fresh score, feature and view lists keep additions off the original; the score
        /// dictionaries and errormessages stay shared.
        /// </summary>
        internal SWFile CloneAndClear()
        {
            SWFile clonedFile = this.Clone();
            clonedFile.rubricItemScores = new List<D1RubricItemData>();
            clonedFile.listOfFeatures = new List<gwFileFeature>();
            clonedFile.Drawingviews = new List<gwDrawingView>();
            return clonedFile;
        }
    }


    /// <summary>
    /// A path-only SWFile for a rubric item, carrying its own configuration choice.
    /// </summary>
    class SWFileRU : SWFile
    {
        internal string rubricItemStlPath;
        internal string configSWName_thisRuOnly;
        internal ConfigurationOptions_e configSWType_thisRuOnly;
        public bool isRubricItem = true;
        public SWFileRU(string filepath) : base(filepath) { }
        /// <summary>
        /// Runs the path-only constructor first; a null configuration name becomes empty and a null
        /// option becomes 1 before the cast to ConfigurationOptions_e.
        /// </summary>
        public SWFileRU(string filepath, string configurationNameToUseRU, long? configurationOptionTypeRU) : this(filepath)
        {
            if (configurationNameToUseRU == null)
                configurationNameToUseRU = "";
            if (configurationOptionTypeRU == null)
                configurationOptionTypeRU = 1;
            configSWName_thisRuOnly = configurationNameToUseRU;
            configSWType_thisRuOnly = (ConfigurationOptions_e)(int)configurationOptionTypeRU;
        }
    }
}
