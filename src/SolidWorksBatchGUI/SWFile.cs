/*
 * Represents one SOLIDWORKS or STL file being graded, with its path, name, mass properties,
 * summary info, features, scores and error state. The constructor renames the file to remove
 * commas, derives the file name and user name, and rejects journal files and unknown extensions.
 * Files that pass both checks go to the grader's ExtractSWFilePropertiesAndAnalyzeFile.
 * GetMassProperties reads mass and inertia data from an open model and throws when the volume is
 * zero.
 */
namespace SolidWorksBatchGUI
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using global::SolidWorks.Interop.swconst;
    using global::SolidWorks.Interop.sldworks;
    using SolidWorksBatchGUI.Grading;

    public class SWFile : Assignment
    {
        public string filePath;
        public string fileName;

        public double mass;
        public double volume;
        public double density;
        public double surfaceArea;

        public double centerOfMassX;
        public double centerOfMassY;
        public double centerOfMassZ;

        internal double principlemoment1;
        internal double principlemoment2;
        internal double principlemoment3;

        internal double[] principleAxisInertiaX;
        internal double[] principleAxisInertiaY;
        internal double[] principleAxisInertiaZ;

        public string swSumInfoTitle;
        public string swSumInfoSubject;
        public string swSumInfoAuthor;
        public string swSumInfoKeywords;
        public string swSumInfoComment;
        public string swSumInfoSavedBy;
        public string swSumInfoCreateDate;
        public string swSumInfoSaveDate;

        public List<swFileFeature> listOfFeatures = new List<swFileFeature>();
        public List<RubricItemData> rubricItemScores = new List<RubricItemData>();

        public Dictionary<int, double> D1score = new Dictionary<int, double>();
        public Dictionary<int, double> rawD1score = new Dictionary<int, double>();
        public Dictionary<int, double> ScaledD1score = new Dictionary<int, double>();
        public Dictionary<int, double> ScalingFactor = new Dictionary<int, double>();

        /// <summary>
        /// Collects readable reasons a file was skipped or failed; the constructor's early returns
        /// set doNotAddToDB with a message, while the zero-volume check in GetMassProperties sets
        /// errorWhileReading.
        /// </summary>
        public List<string> errormessages = new List<string>();
        public bool errorWhileReading = false;
        public bool doNotAddToDB = false;

        public int fileNumForFolder = 1;


        public swDocumentTypes_e type = swDocumentTypes_e.swDocNONE;
        public bool isSTLfile = false;
        public SWFile() {

        }

        /// <summary>
        /// The steps run in a fixed order: the path must be renamed before extractFileName reads
        /// it, and the journal and extension checks return early so the grader is only called for
        /// files that pass both.
        /// </summary>
        internal SWFile(string filePath, SWGrader grader, string username, int fileNumForFolder_arg)
        {
            this.fileNumForFolder = fileNumForFolder_arg;
            this.RemoveCommasFromFilePath(filePath);
            this.extractFileName();

            if (username == null || username == "")
            {
                this.userName = extractUserName(this.fileName);
            }
            else { this.userName = username; }

            // A '~' anywhere in the file name, not just at the start, marks it as a journal file.
            if (fileName.IndexOf('~') != -1)
            {
                errormessages.Add("~ means the selected file is a journal file");
                doNotAddToDB = true;
                return;
            }
            if (this.GetFileType() == SWFileType.Invalid)
            {
                errormessages.Add("Not a SOLIDWORKS  file");
                doNotAddToDB = true;
                return;
            }
            grader.ExtractSWFilePropertiesAndAnalyzeFile(this);

        }
        public void extractFileName()
        {
            this.fileName = Path.GetFileName(filePath);
        }
        /// <summary>
        /// Replaces commas in the file name (not the folder) with underscores and renames the file
        /// on disk, e.g. C:\a\part,1.SLDPRT becomes C:\a\part_1.SLDPRT. If the move throws an
        /// IOException, the error is written to the console and the original path is kept.
        /// </summary>
        internal void RemoveCommasFromFilePath(string filePath)
        {
            string folder = System.IO.Path.GetDirectoryName(filePath);
            string fileNameAndExt = System.IO.Path.GetFileName(filePath);
            string fileNameAndExt_noCommas = fileNameAndExt.Replace(',', '_');
            string filePath_noCommas = System.IO.Path.Combine(folder, fileNameAndExt_noCommas);
            if (filePath != filePath_noCommas)
            {
                try
                {
                    System.IO.File.Move(filePath, filePath_noCommas);
                    this.filePath = filePath_noCommas;
                }
                catch (IOException iox) { Console.WriteLine(iox.ToString()); this.filePath = filePath; }
            }
            else { this.filePath = filePath; }
        }
        /// <summary>
        /// Compares the upper-cased extension, so part.sldprt maps to swDocPART; returns 0 for the
        /// three SOLIDWORKS extensions and for .STL (which sets isSTLfile and leaves type at
        /// swDocNONE), and SWFileType.Invalid for anything else, including no extension.
        /// </summary>
        public int GetFileType()
        {
            string fileExtension = Path.GetExtension(fileName).ToUpper();
            if (fileExtension == ".SLDPRT") type = swDocumentTypes_e.swDocPART;
            else if (fileExtension == ".SLDASM") type = swDocumentTypes_e.swDocASSEMBLY;
            else if (fileExtension == ".SLDDRW") type = swDocumentTypes_e.swDocDRAWING;
            else if (fileExtension == ".STL")
            {
                isSTLfile = true;
            }
            else { Console.WriteLine("Not a valid extension type: " + fileExtension); return SWFileType.Invalid; }
            return 0;
        }
        /// <summary>
        /// Each enabled Configuration flag adds files of one extension: parts replace the empty
        /// list, then assemblies and drawings are appended, and the list is sorted so all types
        /// interleave in path order. STL files are not searched for.
        /// </summary>
        public static List<string> GetSWFilesList(string targetDirectory, System.IO.SearchOption option)
        {
            List<string> swFiles = new List<string>();

            if (Configuration.doGradePartsFiles == true) 
                swFiles = Directory.GetFiles(targetDirectory, "*.SLDPRT", option).ToList();

            if (Configuration.doGradeAssemblyFiles == true) 
            { 
                List<string> asmFiles = Directory.GetFiles
                (targetDirectory, "*.SLDASM", option).ToList(); swFiles.AddRange(asmFiles);    
            }

            if(Configuration.doGradeDrawingFiles == true)
            {
                List<string> drwFiles = Directory.GetFiles
                (targetDirectory, "*.SLDDRW", option).ToList(); swFiles.AddRange(drwFiles);    
            }
            
            swFiles.Sort();

            return swFiles;
        }

        /// <summary>
        /// Returns 1 for an .STL extension in any letter case and 0 otherwise, without touching
        /// type or isSTLfile.
        /// </summary>
        internal int CheckIfSTL()
        {
            string fileExtension = Path.GetExtension(fileName).ToUpper();
            if (fileExtension == ".STL")
                return 1;
            return 0;
        }

        internal void GetMassProperties(ModelDoc2 swModelDoc2prt, bool isAssembly)
        {
            swModelDoc2prt.ForceRebuild3(false);
            MassProperty swMassProp2 = swModelDoc2prt.Extension.CreateMassProperty();
            // With usedocumentUnits set, values come back in the document's units; otherwise in
            // system units.
            if (Configuration.usedocumentUnits == true)
            {
                swMassProp2.UseSystemUnits = false;
            }
            else { swMassProp2.UseSystemUnits = true; }
            mass = swMassProp2.Mass;
            volume = swMassProp2.Volume;
            // A zero volume stops the read: the message is recorded, errorWhileReading is set and
            // an ArgumentException is thrown, so density and all later fields keep their earlier
            // values.
            if (volume == 0)
            {
                string message = "SOLIDWORKS part or assembly file has no volume";
                errormessages.Add(message);
                errorWhileReading = true;
                throw new ArgumentException(message, "Volume"); }
            density = swMassProp2.Density;
            surfaceArea = swMassProp2.SurfaceArea;
            // The API returns arrays as objects; the center of mass is taken as an X, Y, Z triple
            // by index.
            double[] centerOfMass = (double[])swMassProp2.CenterOfMass;
            centerOfMassX = centerOfMass[0];
            centerOfMassY = centerOfMass[1];
            centerOfMassZ = centerOfMass[2];
            double[] principlemoments = (double[])swMassProp2.PrincipleMomentsOfInertia;
            principlemoment1 = principlemoments[0];
            principlemoment2 = principlemoments[1];
            principlemoment3 = principlemoments[2];
            principleAxisInertiaX = (double[])swMassProp2.get_PrincipleAxesOfInertia(0);
            principleAxisInertiaY = (double[])swMassProp2.get_PrincipleAxesOfInertia(1);
            principleAxisInertiaZ = (double[])swMassProp2.get_PrincipleAxesOfInertia(2);
        }

    }
    public class swFileFeature
    {
        public string Name = "";
        public string Type = "";
        public string CreatedBy = "";
        public string DateCreated = "";
        public string DateModified = "";
        internal int ConstrantStatus;
        /// <summary>
        /// Builds a row that begins with a comma; only Name has its commas swapped for spaces, so a
        /// Name of Boss,1 with Type Extrusion yields ",Boss 1,Extrusion,...". ConstrantStatus is
        /// not included.
        /// </summary>
        public override string ToString()
        {
            string row = ",";
            row = row + this.Name.Replace(',', ' ') + ",";
            row = row + this.Type + ",";
            row = row + this.CreatedBy + ",";
            row = row + this.DateCreated + ",";
            row += this.DateModified;
            return row;
        }


    }
}
