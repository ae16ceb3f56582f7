/*
 * Builds a list of comparison targets from rubric items in the database and turns each target
 * SolidWorks part or assembly into an STL exported in a frame aligned to its center of mass and
 * principal axes. Each target is then reduced to a histogram of distances from the mesh centroid
 * to random surface points. A graded file is scored by binning its own distances with the target's
 * bin width and summing the per-bin differences. The static target list, the SolidWorks
 * application in SWGrader.swApp and temp files in the app data folder are shared by all steps. A
 * target needs AnalyzeRubricItemStlFile to have run before CompareFileAgainstTargets can score
 * against it, because that step fills histogram2, binIncrementMethod2 and Normalize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorksBatchGUI.ERRLogger;
using SolidWorksBatchGUI.Exporter;
using SolidWorksBatchGUI.Grading;
using SolidWorksBatchGUI.SqliteEF;
using File = System.IO.File;

namespace SolidWorksBatchGUI {
    /// <summary>
    /// Each instance is one comparison target tied to a rubric item and a file id, holding the data
    /// needed to score other files against it.
    /// </summary>
    public class FileComparison {
        NormalizationFactors normalize;
        public NormalizationFactors Normalize {
            get { return normalize; }
            set { normalize = value; }
        }
        /// <summary>
        /// Shared by every static method here. Entries that fail validation or export are removed
        /// from it, so later entries move down one position.
        /// </summary>
        public static List<FileComparison> listOfFilesToCompare = new List<FileComparison>();

        /// <summary>
        /// Target bin counts, scaled back to a sample of comparison2NumPoints points so they can be
        /// compared bin by bin with a graded file's histogram.
        /// </summary>
        internal int[] histogram2;
        /// <summary>
        /// Bin width from the target's largest distance. Graded files are binned with this same
        /// width, so both histograms share bin edges.
        /// </summary>
        internal double binIncrementMethod2;
        internal double averageDistanceFromCentroidToSurface;
        Vector3 centroid;
        internal string pathToTargetStl;
        internal string filePath;
        internal string targetFileName;
        internal int IdRubricItem, IdFile;

        public int KolmogorovSmirnovScore;

        public SWFile targetSWfile;
        public bool errorsWhileGeneratingComparisonData;
        int[] histgram_theta_angles;
        internal string angleOutFile;

        double stdDistanceFromCentroid;
        double standardErrorOfMean;
        string meanAnalysisFile;
        internal static string SaveComparisonFilesAsSTLInTempDir(SWGrader grader) {
            var returnErr = new StringBuilder();

            int i = 0;
            // The loop walks a snapshot because the live list is edited. i is the position in the
            // live list and only advances on success, so after RemoveAt(i) the next entry already
            // sits at i. Example: with [A, B, C] where B fails, A gets i=0, B is removed at 1, and
            // C is then processed at 1 and written as temp1.
            foreach (var fileComp in listOfFilesToCompare.ToList()) {
                fileComp.filePath = fileComp.filePath.Trim();
                // Spaces are trimmed first and then quotes, so a quoted path with surrounding
                // spaces still resolves.
                fileComp.filePath = fileComp.filePath.Trim(new char[] { '"' });
                if (File.Exists(fileComp.filePath)) {
                    var s = new SWFile();
                    s.RemoveCommasFromFilePath(fileComp.filePath);
                    s.extractFileName();

                    if (s.GetFileType() == SWFileType.Invalid) {
                        returnErr.Append("inValid file for comparison");
                        returnErr.Append(fileComp.filePath);
                        listOfFilesToCompare.RemoveAt(i);

                    } else { //file type is so it is a solidworks file, so compare it.

                        // Any other SolidWorks document type is dropped. The continue skips the
                        // i++ because the entry has already been removed.
                        if (s.type == swDocumentTypes_e.swDocPART || s.type == swDocumentTypes_e.swDocASSEMBLY) {
                            Console.WriteLine("Comparison File is a part or assembly");
                        } else {
                            returnErr.Append("inValid file for comparison");
                            returnErr.Append(fileComp.filePath);
                            listOfFilesToCompare.RemoveAt(i);
                            continue;
                        }

                        int openDocsError = 0;
                        int openDocsWarning = 0;
                        try {
                            ModelDoc2 swModelDoc;
                                                 //create STL for comparison with rubric items

                            ModelDoc2 swCompareModeldoc;
                            //if using a sldasm need to convert to part.
                            string pathToTargetStl;
                            // The assembly is saved under a .sldprt name in the app data folder
                            // and closed, so that the OpenDoc6 call below, which asks for a part,
                            // opens that copy.
                            if (s.type == swDocumentTypes_e.swDocASSEMBLY) {
                                swModelDoc = SWGrader.swApp.OpenDoc6(fileComp.filePath, (int)swDocumentTypes_e.swDocASSEMBLY, (int)swOpenDocOptions_e.swOpenDocOptions_Silent, "", ref openDocsError, ref openDocsWarning);
                                var filenameloop = "temp" + i + ".sldprt";
                                var tempPathToCompareFile = Path.Combine(Configuration.appDataFolderPath, filenameloop);
                                swModelDoc.SaveAs(tempPathToCompareFile);
                                SWGrader.swApp.CloseAllDocuments(true);
                                pathToTargetStl = tempPathToCompareFile;
                            } else {
                                pathToTargetStl = fileComp.filePath;
                            }
                            swCompareModeldoc = SWGrader.swApp.OpenDoc6(pathToTargetStl, (int)swDocumentTypes_e.swDocPART,
                                (int)swOpenDocOptions_e.swOpenDocOptions_Silent, "", ref openDocsError, ref openDocsWarning);//insuring that we saved the correct file b4 saving as stl ("filename.STL").
                            string filename = "temp" + i + ".stl";
                            var tempPathToCompareStlFile = Path.Combine(Configuration.appDataFolderPath, filename);
                            // STL quality is a global application preference, so it must be set
                            // before the SaveAs that writes the STL.
                            bool optionResult = SWGrader.swApp.SetUserPreferenceIntegerValue((int)swUserPreferenceIntegerValue_e.swSTLQuality, (int)swSTLQuality_e.swSTLQuality_Fine);

                            //calc mass properties of part, which are used to align its coordinate system.
                            bool isAssembly = false;
                            // A separate SWFile holds the opened part's mass properties.
                            // AddAlignedCoordinateSystemToSWFile reads its center of mass and
                            // principal axes, so GetMassProperties has to run first.
                            var swfile = new SWFile();
                            swfile.type = swDocumentTypes_e.swDocPART;
                            swfile.GetMassProperties(swCompareModeldoc, isAssembly);
                            AddAlignedCoordinateSystemToSWFile(swCompareModeldoc, swfile);

                            // The .stl extension makes this an STL export, written in the
                            // coordinate system that the previous call selected.
                            swCompareModeldoc.SaveAs(tempPathToCompareStlFile);

                            SWGrader.swApp.CloseAllDocuments(true);

                            try {
                                // Grader failures are only logged. The target stays in the list
                                // with s as its file.
                                grader.ExtractSWFilePropertiesAndAnalyzeFile(s);
                            } catch (Exception ex) {
                                Console.WriteLine("error running grader on target comparison file");
                                Console.WriteLine(ex.Message);
                            }

                            fileComp.targetSWfile = s;
                            fileComp.pathToTargetStl = tempPathToCompareStlFile;
                            fileComp.targetFileName = Path.GetFileName(fileComp.filePath); ;

                            i++;
                        } catch (Exception e) {
                            //error while opening the file in solidworks.
                            Console.WriteLine(e.ToString());
                            returnErr.Append("Error Opening file in SW");
                            //file will be removed from list of files to compare.
                            returnErr.Append(fileComp.filePath);
                            // The file is dropped from the comparison and the index stays where it
                            // is. Any exception thrown in the try block lands here, including
                            // failures from the save steps. Documents it left open are closed.
                            grader.CloseAllSWDocs();
                            listOfFilesToCompare.RemoveAt(i);
                        }

                    }

                } else {
                    //file does not exist, so remove it from comparison.
                    returnErr.Append("File does not exist");
                    returnErr.Append(fileComp.filePath);
                    listOfFilesToCompare.RemoveAt(i);
                }
            }
            return returnErr.ToString();
        }

        /// <summary>
        /// Returns an empty string on success. Otherwise it returns an error text and sets
        /// errorsWhileGeneratingComparisonData.
        /// </summary>
        internal string AnalyzeRubricItemStlFile(SWGrader grader) {
            try {
                STL stlFile = new STL();

                stlFile.Load(pathToTargetStl);

                centroid = stlFile.center;
                //multiplier will be ten for this method. so the numpoints will be 10 * numpoints configuration.
                var multiplier = 10;
                // The target is sampled at ten times the configured count to get a smoother
                // histogram. For example, 1000 configured points gives 10000 sampled points here.
                var numPoints = Configuration.comparison2NumPoints * multiplier;

                stlFile.CalculateCoordArraystoRndPoints(numPoints);

                double[] distances = stlFile.distances;
                averageDistanceFromCentroidToSurface = distances.Average();

                double maxdist = distances.Max();

                // Example: with a largest distance of 50, a multiplier of 1.2 and 60 bins, each
                // bin is 1.0 wide.
                binIncrementMethod2 = maxdist * Configuration.maxBinMultiplierMethod2 / Configuration.numberOfBinsForRndPointtoCentroidCompare;
                //in all the analysis above the numpoints was multiplied by 10, now we divide the bin counts by the multiplier to scale them back.
                histogram2 = PutValuesIntoBins(distances.ToList(), binIncrementMethod2, Configuration.numberOfBinsForRndPointtoCentroidCompare + 1);
                // Math.Round rounds halves to even. A bin of 347 becomes 35, while 345 gives 34.5,
                // which rounds to 34.
                histogram2 = histogram2.Select(d => (int)Math.Round(d / (double)multiplier)).ToArray();
                // Must follow the histogram step, because the self-tests score samples against
                // histogram2.
                CalculateNormalizationFactorsMethod2(numPoints);

                return "";
            } catch (Exception e) {
                errorsWhileGeneratingComparisonData = true;
                Console.WriteLine(e.ToString());
                return "Error while generating comparison data: " + filePath;
            }
        }

        /// <summary>
        /// Example: with a mean distance of 10, a value of 13 gives 9.
        /// </summary>
        double SquaredDeviationFromMeanDistance(double val) {
            return (val - averageDistanceFromCentroidToSurface) * (val - averageDistanceFromCentroidToSurface);
        }

        /// <summary>
        /// Appends one RubricItemData per target to swFile.rubricItemScores.
        /// </summary>
        internal static int CompareFileAgainstTargets(ModelDoc2 swModelDoc2, ref SWFile swFile, STL stlFile) {
            /*            modifies the swfile by adding feature scores to rubric item scores

            	1: ran comparison, success

            	0 : doesn't do comparison, or failed during comparison.        */
            try {
                // Scoring runs only when comparison is enabled, at least one target exists and the
                // pre-analysis stage is over.
                if (Configuration.DoFileComparision && listOfFilesToCompare.Count > 0 && !Configuration.preAnalysisStage) {

                    if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY) {
                        #region compare the part that is being graded to the list of target comparison files

                        string filename = "temp_tobeGraded.stl";
                        var stlpath = Path.Combine(Configuration.appDataFolderPath, filename);
                        // The old temp file is removed so that a failed export cannot leave the
                        // previous graded file's STL to be loaded.
                        if (File.Exists(stlpath)) {
                            File.Delete(stlpath);
                        }

                        STL stlFile2 = null;
                        // A caller-supplied STL skips both the alignment and the export. Without
                        // one, swFile must already hold mass properties, because the alignment
                        // reads them.
                        if (stlFile == null) {
                            AddAlignedCoordinateSystemToSWFile(swModelDoc2, swFile);

                            // Merging components into one STL file lets an assembly load as a
                            // single mesh.
                            SWGrader.swApp.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSTLComponentsIntoOneFile, true);
                            bool optionResult = SWGrader.swApp.SetUserPreferenceIntegerValue((int)swUserPreferenceIntegerValue_e.swSTLQuality, (int)swSTLQuality_e.swSTLQuality_Fine);
                            swModelDoc2.SaveAs(stlpath);
                            stlFile2 = new STL();
                            stlFile2.Load(stlpath);
                        } else {
                            stlFile2 = stlFile;
                        }

                        // Only comparison2NumPoints points are sampled here, not ten times as
                        // many, to match the scaled target histograms.
                        stlFile2.CalculateCoordArraystoRndPoints(Configuration.comparison2NumPoints);

                        double[] distances2 = stlFile2.distances;
                        foreach (var targetFile in listOfFilesToCompare) {
                            var scoreData = new RubricItemData();

                            scoreData.RubricItemID = targetFile.IdRubricItem;

                            // Each target bins the same distances with its own bin width, so one
                            // graded file produces a different histogram for each target.
                            int totalDif2 = targetFile.UseDistancesToCalcTotalDifferencewithTarget(distances2, ref scoreData);

                            // Normalize is set only by CalculateNormalizationFactorsMethod2. If it
                            // is null, the call throws, the catch returns 0, and any scores
                            // already added for earlier targets stay in the list.
                            double normalizedFeatureScore2 = targetFile.Normalize.NormalizeRawScore(totalDif2);

                            scoreData.NormalizedD1Score = normalizedFeatureScore2;

                            swFile.rubricItemScores.Add(scoreData);
                        }
                        #endregion compare the part that is being graded to the list of target comparison files
                        return 1;

                    }
                    return 0;
                }
                //comparison is turned off.
                return 0;
            } catch {
                // Any exception during comparison marks the file as errored and returns 0 rather
                // than propagating.
                swFile.errorWhileReading = true;
                swFile.errormessages.Add("Error while comparing to rubric item");
                return 0;
            }
        }
        internal string UpdateDBwithPreAnalysisInfo() {
            return DbHelperEF.UpdateRubricItemWithFileComparisonData(this);
        }

        /// <summary>
        /// The list is built from the database first, and then each entry is exported and analyzed.
        /// Error texts from both steps are joined in order.
        /// </summary>
        internal static string MakeListOfFileComparisonsBasedOnDBRubricItems(SWGrader grader) {
            var returnError = new StringBuilder();
            //p=1 make a list of file comparisons based on the rubric items in the db
            string returnVal = CreateFileComparisonsBasedOnDBRubricItems();
            returnError.Append(returnVal);

            //p=1 save comparison stl/swParts locally in temp directory and analyze them with the grader.
            string result = SaveComparisonFilesAsSTLInTempDir(grader);
            returnError.Append(result);

            return returnError.ToString();
        }

        private static string CreateFileComparisonsBasedOnDBRubricItems() {
            var returnErr = new StringBuilder();
            List<RubricItemJoinFile> listOfFiles = DbHelperEF.GetListOfRubricItemJoinFile();

            // Entries are appended to whatever the static list already holds.
            foreach (var item in listOfFiles) {

                FileComparison fc1 = new FileComparison() {
                    filePath = item.FilePath,
                    IdRubricItem = (int)item.IdRubricItem,
                    IdFile = (int)item.File_Id
                };
                listOfFilesToCompare.Add(fc1);

                // This setting is global. Once it is set, later items no longer match, so only the
                // first such item logs the message.
                if (item.CheckFullyDefinedSketches == 1 && !Configuration.ExportFeatureData) {
                    string error = "Turning on Feature Analysis since a rubric item asks to check for full defined sketches";
                    Console.WriteLine(error);
                    returnErr.AppendLine(error);
                    Configuration.ExportFeatureData = true;
                }
            }

            return returnErr.ToString();
        }

        /// <summary>
        /// Builds a histogram from the given distances using this target's bin width and returns
        /// the sum of absolute per-bin differences against histogram2. Example: [3,5,2] against
        /// [4,5,0] gives 1 + 0 + 2 = 3.
        /// </summary>
        int UseDistancesToCalcTotalDifferencewithTarget(double[] distances, ref RubricItemData scoreData, bool selftest = false, bool boundingBoxtest = false, bool scaledAnalysis = false) {
            //input working file point dist, return score representing total difference between working file and this parts comparison file.
            int[] histogram1 = PutValuesIntoBins(distances.ToList(), binIncrementMethod2, Configuration.numberOfBinsForRndPointtoCentroidCompare + 1);

            int totalDif = 0;
            // Both histograms come from the same bin-count argument, so they have equal lengths.
            int numberOfItemsInHistogram = histogram1.Count();
            for (int i = 0; i < numberOfItemsInHistogram; i++) {
                int dif = Math.Abs(histogram1[i] - histogram2[i]);
                totalDif += dif;
            }
            // The same total goes into either the raw field or the scaled field, depending on the
            // flag.
            if (!scaledAnalysis) {
                scoreData.RawD1score = totalDif;
            } else {
                scoreData.ScaledRawScore = totalDif;
            }

            return totalDif;
        }

        /// <summary>
        /// The result has numOfBins + 1 slots, indexed from 0 to numOfBins.
        /// </summary>
        int[] PutValuesIntoBins(List<double> values, double binIncrement, int numOfBins) {
            int[] bins = new int[numOfBins + 1];
            //p=1 calculate number of items in each bin

            foreach (var value in values) {
                // Values are rounded to the nearest bin, so bin 0 covers only half a width.
                // Example: with a width of 1.0, 2.6 goes to bin 3 and 0.4 goes to bin 0.
                int binNum = (int)Math.Round(value / binIncrement);
                // Values at or beyond numOfBins + 0.5 widths are dropped rather than counted.
                if (binNum < numOfBins + 1) {
                    bins[binNum] = bins[binNum] + 1;
                }
            }
            return bins;
        }

        /// <summary>
        /// The target STL is reloaded so that fresh samples can be scored against this target's own
        /// histogram.
        /// </summary>
        internal void CalculateNormalizationFactorsMethod2(int numPointsUsed) {
            Normalize = new NormalizationFactors();

            STL stlFile = new STL();

            stlFile.Load(pathToTargetStl);

            int numberOfSelfTestRepeats = 30;

            //using randompoints for self scoring in this version.
            for (int i = 0; i < numberOfSelfTestRepeats; i++) {

                // Each of the 30 runs draws a fresh sample of the normal size. Scoring it against
                // histogram2 measures the sampling noise of an identical shape.
                stlFile.CalculateCoordArraystoRndPoints(Configuration.comparison2NumPoints);

                RubricItemData scoreData = new RubricItemData();

                UseDistancesToCalcTotalDifferencewithTarget(stlFile.distances, ref scoreData);
                Normalize.selfAnalysisRawScores.Add(scoreData.RawD1score);
                Normalize.KolmogorovSmirnovSelfScores.Add(scoreData.KolSmirnTestScore);
                // The point list is cleared between runs so that each score comes from a single
                // sample.
                stlFile.ClearPointsList();
            }
            //p=1 calculate bounding box scores using method2
            STL stlBB = stlFile.MakeBoundingBoxSTLBasedOnCurrent();

            int numberOfSelfTestRepeatsForBoundingBox = 10;

            for (int i = 0; i < numberOfSelfTestRepeatsForBoundingBox; i++) {
                stlBB.CalculateCoordArraystoRndPoints(Configuration.comparison2NumPoints);
                RubricItemData scoreData = new RubricItemData();

                UseDistancesToCalcTotalDifferencewithTarget(stlBB.distances, ref scoreData);
                Normalize.boundingBoxRawScores.Add(scoreData.RawD1score);
                stlBB.ClearPointsList();
            }

            // These run only after both the self-test and bounding-box score lists are filled.
            Normalize.CalculateNormalizationFactors();
            Normalize.CalculateKolmogorovSmirnovError();
        }

        internal string GetFileName() {
            return targetFileName;
        }

        /// <summary>
        /// Adds a 3D sketch and a coordinate system at the center of mass, oriented by the
        /// principal axes, and makes that system the save-as frame. It runs only for parts and
        /// assemblies.
        /// </summary>
        private static void AddAlignedCoordinateSystemToSWFile(ModelDoc2 swModelDoc2, SWFile swFile) {
            if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY) {
                #region create a coordinate system of the solidworks part aligned to its principal axes.

                /*1: create a sketch point at the center of mass and points along the principal axes of inertia
                        2. select the center point and two axis points
                        3. make a new coordinate system based on these points
                        4. use it as the coordinate system for saving as stl
                */

                var debugOutput = new StringBuilder();

                SketchManager swSketchManager = swModelDoc2.SketchManager;

                swSketchManager.Insert3DSketch(true);
                // SetAddToDB(true) adds sketch points directly to the model, without snapping or
                // inference moving them.
                swModelDoc2.SetAddToDB(true);

                // Each axis endpoint lies at 0.1 times the axis vector from the center. Example: a
                // center of mass at (0.02,0,0) with an X axis of (1,0,0) gives an endpoint at
                // (0.12,0,0).
                double vectorScale = 0.1;

                SketchPoint CoMassPoint = swSketchManager.CreatePoint(swFile.centerOfMassX, swFile.centerOfMassY, swFile.centerOfMassZ);
                if (Configuration.debugMode) {
                    debugOutput.AppendLine("CoMass = " + swFile.centerOfMassX + " " + swFile.centerOfMassY + " " + swFile.centerOfMassZ);
                }
                //make three other points that represent the 3 principle axis inertias.
                List<SketchPoint> PrincipleAxisInertiaPoints = new List<SketchPoint>();
                List<double[]> allPrinAxisInertias = new List<double[]> { swFile.principleAxisInertiaX, swFile.principleAxisInertiaY, swFile.principleAxisInertiaZ };

                for (int i = 0; i < 3; i++) {
                    var endPointx = swFile.centerOfMassX + allPrinAxisInertias[i][0] * vectorScale;
                    var endPointy = swFile.centerOfMassY + allPrinAxisInertias[i][1] * vectorScale;
                    var endPointz = swFile.centerOfMassZ + allPrinAxisInertias[i][2] * vectorScale;
                    SketchPoint newPoint = swSketchManager.CreatePoint(endPointx, endPointy, endPointz);

                    PrincipleAxisInertiaPoints.Add(newPoint);

                    if (Configuration.debugMode) {
                        debugOutput.AppendLine("End Point #  " + i + " x " + endPointx + " y " + endPointy + " z " + endPointz);
                    }
                }
                // The second Insert3DSketch call closes the sketch that the first one opened.
                swSketchManager.Insert3DSketch(true);

                //select the points with marks.
                swModelDoc2.SetAddToDB(false);
                SelectionMgr swSelectionMgr = (SelectionMgr)swModelDoc2.SelectionManager;
                // Existing selections are cleared so that only the marked points feed the
                // coordinate system.
                swModelDoc2.ClearSelection2(true);
                SelectData swSelectData = swSelectionMgr.CreateSelectData();
                swModelDoc2.SetAddToDB(true);

                bool boolstatus = false;

                // Mark 1 selects the origin, and marks 2 and 4 select the X and Y direction
                // points. Only the first two axis points are selected, so Z follows from X and Y.
                List<int> xyzMarks = new List<int> { 2, 4 };

                swSelectData.Mark = 1;
                // Select sketch point
                boolstatus = CoMassPoint.Select4(true, swSelectData);

                // A failed selection is only logged, and the coordinate system is still inserted
                // with whatever is selected.
                if (boolstatus == false) {
                    Console.WriteLine("point selection error");
                    debugOutput.AppendLine("point selection error");

                }

                for (int i = 0; i < 2; i++) {
                    swSelectData.Mark = xyzMarks[i];
                    // Select sketch point
                    boolstatus = PrincipleAxisInertiaPoints[i].Select4(true, swSelectData);
                    if (boolstatus == false) {
                        Console.WriteLine(" axis selection error " + i);
                        debugOutput.AppendLine(" axis selection error " + i);
                    }

                }
                var nextCoordSys = swModelDoc2.FeatureManager.InsertCoordinateSystem(false, false, false);

                // Get updated name in case SOLIDWORKS appended a number to make the name unique 
                string coordsysName = nextCoordSys.GetNameForSelection(out string name);
                Console.WriteLine("coordinate system name " + coordsysName);
                debugOutput.AppendLine("coordinate system name " + coordsysName);

                // Debug output goes to the root path, named by user and folder number. Selection
                // errors are collected in every run but written to disk only here.
                if (Configuration.debugMode) {
                    var debugPartFileName = swFile.userName + "_" + swFile.fileNumForFolder + ".sldprt";
                    var debugPartPath = Path.Combine(Configuration.rootPath, debugPartFileName);
                    bool status = swModelDoc2.SaveAs(debugPartPath);

                    var debugTextFileName = swFile.userName + "_" + swFile.fileNumForFolder + "debug.txt";
                    var debugTextPath = Path.Combine(Configuration.rootPath, debugTextFileName);
                    File.WriteAllText(debugTextPath, debugOutput.ToString());
                }
                // Later SaveAs exports use this coordinate system.
                swModelDoc2.Extension.SetUserPreferenceString((int)swUserPreferenceStringValue_e.swFileSaveAsCoordinateSystem, (int)swUserPreferenceOption_e.swDetailingNoOptionSpecified, coordsysName);
                // Keeping STL coordinates untranslated leaves the center of mass at the origin
                // rather than shifting the mesh into positive space.
                SWGrader.swApp.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSTLDontTranslateToPositive, true);
                #endregion
            }
        }
    }
}
