/*
 * Reads SOLIDWORKS files into SWFile objects through one hidden SOLIDWORKS session kept in a
 * static field. The constructor creates that session on first use.
 * ExtractSWFilePropertiesAndAnalyzeFile opens a document and reads mass properties for parts and
 * assemblies, summary information and, if enabled, the feature tree. It can then save an STL copy
 * and an isometric picture, and finally hands the document to FileComparison to score it against
 * the rubric items. CloseAllSWDocs and CloseSW end the work; after CloseSW, the next constructor
 * starts a new session.
 */
using System;
using System.IO;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorksBatchGUI
{
    /// <summary>
    /// The SOLIDWORKS driver: starts SOLIDWORKS, opens each file and reads what the grader needs
    /// into an SWFile (mass properties, summary information, features, the comparison against the
    /// rubric items). Follows Renvolin's SolidworksManager.
    /// </summary>
    internal class SWGrader
    {
        /// <summary>
        /// Shared by every SWGrader instance, so they all drive the same SOLIDWORKS session until
        /// CloseSW sets it back to null.
        /// </summary>
        public static SldWorks swApp;
        /// <summary>
        /// silent is passed as OpenDoc6's options argument, and rebuild as ActivateDoc3's rebuild
        /// argument.
        /// </summary>
        private static readonly int silent = 1;
        private static readonly int rebuild = 2;

        internal SWGrader(MainForm form)
        {
            if (swApp == null)
            {
                // The session runs hidden and without user control, so it can be driven
                // unattended.
                SldWorksClass swCls = new SldWorksClass();
                swCls.UserControl = false;
                swCls.Visible = false;
                swApp = swCls;
            }
            // Starts SOLIDWORKS if it is not running yet.
            swApp.GetBuildNumbers2(out string revision, out string date, out string id);
        }

        /// <summary>
        /// Fills the SWFile from its document. A file that does not open is marked as an error
        /// and kept; any other failure marks it and is thrown to the caller.
        /// </summary>
        internal void ExtractSWFilePropertiesAndAnalyzeFile(SWFile swFile)
        {
            // STL files make no SOLIDWORKS call at all and keep whatever data they already hold.
            if (swFile.isSTLfile)
            {
                return;
            }
            int errors = 0;
            int warnings = 0;
            try
            {
                // OpenDoc6 reports problems through the errors and warnings values it fills by
                // reference. The file's stored type tells SOLIDWORKS which kind of document to
                // open.
                ModelDoc2 swModelDoc2 = swApp.OpenDoc6(swFile.filePath, (int)swFile.type, silent, "", ref errors, ref warnings);
                // If the file is already open, the document is taken from activating that open
                // window instead.
                if (warnings == (int)swFileLoadWarning_e.swFileAlreadyOpen)
                {
                    swModelDoc2 = (ModelDoc2)swApp.ActivateDoc3(swFile.filePath, false, rebuild, ref errors);
                }
                // A non-zero error code or a missing document marks the file and returns before
                // the catch block, so this case is not rethrown. An error code of 0 with a null
                // document gets the plain could-not-open text; any other code goes through
                // DecodeErrorNumber.
                if (errors != 0 || swModelDoc2 == null)
                {
                    swFile.errorWhileReading = true;
                    swFile.errormessages.Add("SW error code " + (errors == 0 ? "Could not open the SOLIDWORKS file. " : DecodeErrorNumber(errors)));
                    return;
                }

                // Mass properties are read only for parts and assemblies; the second argument is
                // true only for an assembly.
                if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY)
                {
                    swFile.GetMassProperties(swModelDoc2, swFile.type == swDocumentTypes_e.swDocASSEMBLY);
                }
                GetMetaData(swModelDoc2, swFile);
                if (Configuration.ExportFeatureData)
                {
                    GetFileFeatures(swModelDoc2, swFile);
                }
                // The STL save reads swFile.volume, so it has to follow the mass-property step
                // above. The STL is also saved before the picture changes the view.
                SaveSWFileAsSTL(swModelDoc2, swFile);
                SaveScreenShot(swModelDoc2, swFile);
                FileComparison.CompareFileAgainstTargets(swModelDoc2, ref swFile, null);
            }
            catch (Exception e)
            {
                swFile.errorWhileReading = true;
                swFile.errormessages.Add(e.Message);
                // The file is marked before the rethrow, so the caller receives both the error
                // flags on the SWFile and the exception, with the original as its inner exception.
                throw new Exception(e.Message, e);
            }
        }

        private void GetMetaData(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            // Each summary field is copied as the raw string SOLIDWORKS returns, and the dates
            // stay strings here.
            swFile.swSumInfoTitle = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoTitle];
            swFile.swSumInfoSubject = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoSubject];
            swFile.swSumInfoAuthor = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoAuthor];
            swFile.swSumInfoKeywords = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoKeywords];
            swFile.swSumInfoComment = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoComment];
            swFile.swSumInfoSavedBy = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoSavedBy];
            swFile.swSumInfoCreateDate = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoCreateDate];
            swFile.swSumInfoSaveDate = swModelDoc2.SummaryInfo[(int)swSummInfoField_e.swSumInfoSaveDate];
        }

        /// <summary>
        /// The feature tree, with the constrained status of each sketch (0 for other features).
        /// </summary>
        private void GetFileFeatures(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            // Walks the feature tree from FirstFeature through GetNextFeature until null, adding
            // each feature in tree order.
            Feature swFeat = (Feature)swModelDoc2.FirstFeature();
            while (swFeat != null)
            {
                swFileFeature feature = new swFileFeature()
                {
                    Name = swFeat.Name,
                    Type = swFeat.GetTypeName2(),
                    CreatedBy = swFeat.CreatedBy,
                    DateCreated = swFeat.DateCreated,
                    DateModified = swFeat.DateModified
                };
                // Only a feature whose type name is ProfileFeature is cast to a Sketch to read its
                // constrained status.
                if (feature.Type == "ProfileFeature")
                {
                    feature.ConstrantStatus = ((Sketch)swFeat.GetSpecificFeature2()).GetConstrainedStatus();
                }
                swFile.listOfFeatures.Add(feature);
                swFeat = (Feature)swFeat.GetNextFeature();
            }
        }

        /// <summary>
        /// With SavePartFilesAsStL, a part or assembly is also saved as user_n.stl beside the file
        /// (or in the root folder).
        /// </summary>
        private void SaveSWFileAsSTL(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            // All three conditions must hold: the setting is on, the volume is positive, and the
            // file is a part or an assembly.
            if (Configuration.SavePartFilesAsStL && swFile.volume > 0 &&
                (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY))
            {
                // For example, user name abc and folder number 3 give abc_3.stl.
                swModelDoc2.SaveAs(ExportPath(swFile, swFile.userName + "_" + swFile.fileNumForFolder + ".stl"));
            }
        }

        /// <summary>
        /// With takeScreenShot, an isometric picture of the file is saved beside it (or in the root
        /// folder).
        /// </summary>
        private void SaveScreenShot(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (Configuration.takeScreenShot)
            {
                // The model is turned to the isometric view and zoomed to fit before saving, so
                // the picture shows the whole model.
                swModelDoc2.ShowNamedView2("", (int)swStandardViews_e.swIsometricView);
                swModelDoc2.ViewZoomtofit2();
                // For example, user abc, number 3 and file name X give abc_3-isometric-X.jpg.
                swModelDoc2.SaveAs(ExportPath(swFile, swFile.userName + "_" + swFile.fileNumForFolder + "-isometric-" + swFile.fileName + ".jpg"));
            }
        }

        private static string ExportPath(SWFile swFile, string fileName)
        {
            // With saveExportedFormatInRootFolder set, every export goes to rootPath; otherwise it
            // goes to the folder of the source file.
            string folder = Configuration.saveExportedFormatInRootFolder ? Configuration.rootPath : Path.GetDirectoryName(swFile.filePath);
            return Path.Combine(folder, fileName);
        }

        private static string DecodeErrorNumber(int errorcode)
        {
            // Codes outside these five cases come back as the bare number in text.
            switch ((swFileLoadError_e)errorcode)
            {
                case swFileLoadError_e.swFileNotFoundError: return "Unable to locate the file; the file is not loaded or the referenced file (that is, component) is suppressed.";
                case swFileLoadError_e.swFutureVersion: return "The document was saved in a future version of SOLIDWORKS";
                case swFileLoadError_e.swInvalidFileTypeError: return "File type argument is not valid";
                case swFileLoadError_e.swFileWithSameTitleAlreadyOpen: return "A document with the same name is already open";
                case swFileLoadError_e.swGenericError: return "Generic SOLIDWORKS Error: Another error was encountered";
                default: return errorcode.ToString();
            }
        }

        internal void CloseAllSWDocs()
        {
            try
            {
                // The true argument includes unsaved documents. Any failure is swallowed so that
                // closing never interrupts the caller.
                swApp.CloseAllDocuments(true);
            }
            catch (Exception) { }
        }

        internal static void CloseSW()
        {
            if (swApp != null)
            {
                // Setting the field to null after ExitApp lets the next SWGrader constructor start
                // a new session.
                swApp.ExitApp();
                swApp = null;
            }
        }
    }
}
