/*
 * Scores part and assembly files by how closely their shape matches rubric-item reference files,
 * comparing histograms of distances from random surface points to the centroid. The static
 * listOfFilesToCompare holds one instance per rubric item and ties the methods together:
 * CreateFileComparisonsBasedOnDBRubricItems fills it, SaveComparisonFilesAsSTLInTempDir validates
 * each entry and exports a temporary STL, and AnalyzeRubricItemStlFile builds the entry's
 * reference histogram and normalization factors. CompareFileAgainstTargets relies on all three
 * steps; it exports the graded model to STL in a frame at its center of mass, bins it with each
 * item's bin width and stores raw and normalized differences on the file.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.Utilities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Renvolin.DataProcessing
{
    class FileComparison
    {
        NormalizationFactors normalize;
        /// <summary>
        /// Reference histogram of the rubric STL, already divided back to the scale of
        /// comparison2NumPoints points; it has numberOfBinsForRndPointtoCentroidCompare + 2
        /// entries, the same length PutValuesIntoBins gives every compared sample.
        /// </summary>
        internal int[] histogram2;
        /// <summary>
        /// Bin width taken from the rubric item's own largest distance; graded files are binned
        /// with this same width, so their histograms are measured against the rubric item's size
        /// rather than their own.
        /// </summary>
        internal double binIncrementMethod2;
        internal double averageDistanceFromCentroidToSurface;
        Vector3 centroid;
        /// <summary>
        /// Temporary STL of the rubric item, written under appDataFolderPath by
        /// SaveComparisonFilesAsSTLInTempDir and read again by AnalyzeRubricItemStlFile and
        /// CalculateNormalizationFactorsMethod2.
        /// </summary>
        internal String pathToTargetStl;
        /// <summary>
        /// Rubric item source path as read from the database; SaveComparisonFilesAsSTLInTempDir
        /// trims spaces and surrounding double quotes from it in place.
        /// </summary>
        internal String filePath;
        internal String targetFileName;
        internal int IdRubricItem;
        internal int IdFile;
        public SWFile targetSWfile;
        /// <summary>
        /// Set when AnalyzeRubricItemStlFile fails, which can leave histogram2 and Normalize unset
        /// for this entry.
        /// </summary>
        public bool errorsWhileGeneratingComparisonData;

        internal String angleOutFile;
        /// <summary>
        /// Shared by all instances and callers; this class only appends to it or removes from it
        /// and never clears it.
        /// </summary>
        public static List<FileComparison> listOfFilesToCompare = new List<FileComparison>();

        public FileComparison() { 
        }

        /// <summary>
        /// Set by CalculateNormalizationFactorsMethod2; CompareFileAgainstTargets calls
        /// NormalizeRawScore on it, so a null here sends that comparison into its catch block.
        /// </summary>
        public NormalizationFactors Normalize
        {
            get
            {
                return normalize;
            }

            set
            {
                normalize = value;
            }
        }
        
        

        /// <summary>
        /// Validates every queued rubric item and exports each good one to STL, removing bad
        /// entries from listOfFilesToCompare and returning all error text, which is empty when
        /// there are none. It loops over a ToList copy so removals don't break the enumeration.
        /// errorFileIndex tracks the current entry's position in the live list: it advances only on
        /// success, because RemoveAt shifts the next entry into the same slot. Example: with
        /// entries A, B, C where B is missing, A gets temp0.stl, B is removed at index 1, and C,
        /// now at index 1, gets temp1.stl.
        /// </summary>
        internal static String SaveComparisonFilesAsSTLInTempDir(SolidworksManager grader)
        {
            StringBuilder errors = new StringBuilder();
            int errorFileIndex = 0;
            bool DoesErrorsExist = false;
            foreach (FileComparison comparisonFile in FileComparison.listOfFilesToCompare.ToList())
            {
                // Whitespace is trimmed first so quotes sitting inside outer spaces are also
                // stripped by the next line.
                comparisonFile.filePath = comparisonFile.filePath.Trim();
                comparisonFile.filePath = comparisonFile.filePath.Trim('"');
                if (File.Exists(comparisonFile.filePath)) {
                    SWFile targetFile = new SWFile();
                    targetFile.RemoveCommasFromFilePath(comparisonFile.filePath);

                    targetFile.extractFileName();
                    if (targetFile.GetFileType() == 1)
                    {
                        DoesErrorsExist = true;
                        errors.AppendLine("inValid file for comparison: code 1");
                        errors.AppendLine(comparisonFile.filePath);
                        FileComparison.listOfFilesToCompare.RemoveAt(errorFileIndex);
                    }
                    else if (targetFile.type != swDocumentTypes_e.swDocPART && targetFile.type != swDocumentTypes_e.swDocASSEMBLY )
                    {
                        DoesErrorsExist = true;
                        errors.AppendLine("inValid file for comparison: code 2");
                        errors.AppendLine(comparisonFile.filePath);
                        FileComparison.listOfFilesToCompare.RemoveAt(errorFileIndex);
                    }
                    else {
                        try
                        {
                            string tempFileName = "temp" + errorFileIndex + ".stl";
                            string tempFilePath = Path.Combine(Configuration.appDataFolderPath, tempFileName);
                            // With isRubricItem set and this path stored,
                            // CompareFileAgainstTargets, if reached for this file, saves the STL
                            // to this path and returns before any scoring.
                            targetFile.rubricItemStlPath = tempFilePath;
                            targetFile.isRubricItem = true;

                            grader.ExtractSWFilePropertiesAndAnalyzeFile(targetFile, "", null, true);
                            comparisonFile.targetSWfile = targetFile;
                            comparisonFile.pathToTargetStl = tempFilePath;
                            comparisonFile.targetFileName = Path.GetFileName(comparisonFile.filePath);
                            errorFileIndex++;
                        }
                        catch (Exception e)
                        {
                            DoesErrorsExist = true;
                            errors.AppendLine("Error Processing rubric item: code 3");
                            errors.AppendLine(comparisonFile.filePath);
                            errors.AppendLine(e.ToString());
                            FileComparison.listOfFilesToCompare.RemoveAt(errorFileIndex);
                            ErrorReporting.ReportError(e);
                        }
                    }
                    
                } else {
                    DoesErrorsExist = true;
                    errors.AppendLine("File does not exist: code 4");
                    errors.AppendLine(comparisonFile.filePath);
                    FileComparison.listOfFilesToCompare.RemoveAt(errorFileIndex);
                }
            }
            if (DoesErrorsExist) {

                string popupMessage = "WARNING: A problem exists with your rubric item file. Inconsistent grading is likely. ";
                popupMessage += "You should stop and fix the problems.";
                popupMessage += "Here are some details :" + errors.ToString();
                // Invoke runs the popup on the WPF application's dispatcher thread and blocks
                // until that call returns.
                System.Windows.Application.Current.Dispatcher.Invoke(MainWindow.ShowPopUpWindow, popupMessage);
                
            }
	
            return errors.ToString();
        }

        /// <summary>
        /// Builds this rubric item's reference histogram from pathToTargetStl, so it must run after
        /// SaveComparisonFilesAsSTLInTempDir. It samples ten times comparison2NumPoints surface
        /// points, sets the bin width from the largest distance, bins them and divides each count
        /// by ten, which smooths sampling noise while keeping counts on the scale of one
        /// comparison2NumPoints sample. Returns an empty string on success; on failure it reports
        /// the exception, sets errorsWhileGeneratingComparisonData and returns a message naming the
        /// file.
        /// </summary>
        internal String AnalyzeRubricItemStlFile(SolidworksManager grader)
        {
            try
            {
                STL rubricItemStlFile = new STL();
                rubricItemStlFile.Load(this.pathToTargetStl);
                centroid = rubricItemStlFile.center;

                //calculate the Coord arrays to be random points on the surface. 
                int multiplier = 10;
                int numPointsUsed = Configuration.comparison2NumPoints * multiplier;//to smooth out the histogram (quantization error) 
                rubricItemStlFile.CalculateCoordArraystoRndPoints(numPointsUsed);

                
                
                double[] rubricItemDistancesToCenterOfMass = rubricItemStlFile.distances;

                //calculate bins 
                averageDistanceFromCentroidToSurface = rubricItemDistancesToCenterOfMass.Average();
                double maxDistance = rubricItemDistancesToCenterOfMass.Max();
                // Example: a largest distance of 50 with a maxBinMultiplierMethod2 of 1.2 and 60
                // bins gives a width of 1.0.
                binIncrementMethod2 = maxDistance * Configuration.maxBinMultiplierMethod2 / Configuration.numberOfBinsForRndPointtoCentroidCompare;
                //count the number of points in each bin
                histogram2 = PutValuesIntoBins(rubricItemDistancesToCenterOfMass.ToList<double>(), binIncrementMethod2, Configuration.numberOfBinsForRndPointtoCentroidCompare + 1);
                // Math.Round uses banker's rounding here: a bin count of 137 becomes 14, while 25
                // becomes 2 because 2.5 rounds to even.
                histogram2 = histogram2.Select(d => (int)Math.Round((double)d / multiplier)).ToArray();

                //use the comparison file to get data on (1) self-comparison-Raw-score and its standard deviation 
                //and (2) self comparison to bounds ofthe bounding box raw score and standard deviation.

                CalculateNormalizationFactorsMethod2(numPointsUsed);

                return "";
            }
            catch (Exception e)
            {
                errorsWhileGeneratingComparisonData = true;
                ErrorReporting.ReportError(e);
                return "Error while generating comparison data: " + this.filePath;
            }

        }

        /// <summary>
        /// Exports the graded model to STL, or uses stlFile if given, samples comparison2NumPoints
        /// surface points and appends one RubricItemData per rubric item to
        /// swFile.rubricItemScores. Returns 1 when scoring ran or a rubric item's STL was saved,
        /// and 0 when comparison is off, the list is empty, the document is neither part nor
        /// assembly, or an exception occurs. On an exception the file gets an error flag and
        /// message; scores already added for earlier rubric items stay in the list. Every rubric
        /// item must already have histogram2, binIncrementMethod2 and Normalize set.
        /// </summary>
        internal static int CompareFileAgainstTargets(ModelDoc2 swModelDoc2, ref SWFile swFile, STL stlFile)
        {
            try
            {
                if (Configuration.DoFileComparision && FileComparison.listOfFilesToCompare.Count > 0)
                {
                    // Only do this process on Part and Assembly Documents
                    if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY)
                    {
                        //make temp location of import file
                        string importFileName = "temp_tobeGraded.stl";
                        string pathToImportFileDirectory = Path.Combine(Configuration.appDataFolderPath, importFileName);
                        if (swFile.isRubricItem == true)
                        {
                            // Rubric items are exported straight to the path chosen for them in
                            // SaveComparisonFilesAsSTLInTempDir instead of the shared graded-file
                            // name.
                            pathToImportFileDirectory = swFile.rubricItemStlPath;
                        }
                        if (File.Exists(pathToImportFileDirectory))
                        {
                            // Removing an earlier export means Load below reads only what this
                            // SaveAs writes, not an STL left over from a previous file.
                            File.Delete(pathToImportFileDirectory);
                        }


                        //create STL from the solidworks file at import temp file path
                        STL importStl = null;

                        // Without a supplied STL, the model first gets a coordinate system at its
                        // center of mass, because that method also sets the document's export
                        // coordinate system, which the SaveAs below then uses.
                        if (stlFile == null)
                        {
                            //make sure the origin to center is defined. 
                            AddAlignedCoordinateSystemToSWFile(swModelDoc2, swFile);

                            //create the STL from solidworks file 
                            SolidworksManager.swApp.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSTLComponentsIntoOneFile, true);
                            // These are application-wide SolidWorks preferences: all components go
                            // into one STL file at coarse tessellation, and they are not restored
                            // afterwards.
                            bool status = SolidworksManager.swApp.SetUserPreferenceIntegerValue((int)swUserPreferenceIntegerValue_e.swSTLQuality, (int)swSTLQuality_e.swSTLQuality_Coarse);
                            ModelDocExtension swModelDocExt;
                            swModelDocExt = swModelDoc2.Extension;
                            int longStatus = 0;
                            int longWarnings = 0;

                            //save as stl
                            swModelDocExt.SaveAs(pathToImportFileDirectory, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref longStatus, ref longWarnings);

                            // A rubric item only needs its STL on disk; its histogram is built
                            // later by AnalyzeRubricItemStlFile.
                            if (swFile.isRubricItem == true)
                            {
                                return 1;
                            }
                            //load stl file into object
                            importStl = new STL();
                            importStl.Load(pathToImportFileDirectory);

                        }

                        else
                        {
                            importStl = stlFile;
                        }

                        //calculate the Coord arrays to be random points on the surface. 
                        int allPointsCount = Configuration.comparison2NumPoints;
                        // Exactly comparison2NumPoints points are drawn, matching the scale
                        // histogram2 was divided down to, so the bin counts are comparable.
                        importStl.CalculateCoordArraystoRndPoints(allPointsCount);
                        double[] comparedDistancesToCenterOfMass = importStl.distances;
                        foreach (FileComparison fileComparison in FileComparison.listOfFilesToCompare)
                        {


                            RubricItemData scoreData = new RubricItemData();
                            scoreData.RubricItemID = fileComparison.IdRubricItem;

                            //only uses the distance to centroid as usual.
                            int totalDifference = fileComparison.UseDistancesToCalcTotalDifferencewithTarget(comparedDistancesToCenterOfMass, ref scoreData, false, false, false);


                            //calculate normalized score
                            double normalizedScore = fileComparison.Normalize.NormalizeRawScore(totalDifference);
                            scoreData.NormalizedD1Score = normalizedScore;

                            //add this file's error data so that it is stored in relation to the rubric item. 
                            swFile.rubricItemScores.Add(scoreData);
                        }

                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else { //do not compare
                    return 0;
                }
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
                swFile.errorWhileReading = true;
                swFile.errormessages.Add("Error while comparing to rubric item");
                return 0;
            }
        }

        /// <summary>
        /// Appends one FileComparison per rubric-item row from the database, carrying its file path
        /// and both ids; entries already in listOfFilesToCompare are kept, so calling it twice
        /// queues each item twice. The returned text is always empty, since nothing is written to
        /// sb.
        /// </summary>
        internal static String CreateFileComparisonsBasedOnDBRubricItems()
        {
            StringBuilder sb = new StringBuilder();

            List<RubricItemJoinFile> rubricItems = DBHelper.GetListOfRubricItemJoinFile();
            foreach (RubricItemJoinFile rubricItem in rubricItems)
            {
                FileComparison fileComparison = new FileComparison()
                {
                    filePath = rubricItem.FilePath,
                    IdRubricItem = (int)rubricItem.IdRubricItem,
                    IdFile = (int)rubricItem.File_Id
                };
                FileComparison.listOfFilesToCompare.Add(fileComparison);

            }
            return sb.ToString();
        }

        /// <summary>
        /// Puts the given distances into bins and sums the absolute differences 
        /// against the target histogram. 
        /// </summary>
        /// <param name="distances">the comparison set of distances</param>
        /// <returns>a total difference, which must be normalized. </returns>
        private int UseDistancesToCalcTotalDifferencewithTarget(double[] distances, ref RubricItemData scoreData, bool selftest = false, bool boundingBoxtest = false, bool scaledAnalysis = false)
        {
            // Both histograms come from PutValuesIntoBins with the same width and bin count, so
            // the arrays have equal length and the loop stays in range. Example: compared counts
            // [3,5,2] against target [4,5,0] give 1 + 0 + 2 = 3. The total goes to ScaledRawScore
            // when scaledAnalysis is set, otherwise to RawD1score.
            int[] comparedStlBins = PutValuesIntoBins(distances.ToList<double>(), binIncrementMethod2, Configuration.numberOfBinsForRndPointtoCentroidCompare + 1);
            int totalDifference = 0;
            for (int i = 0; i < comparedStlBins.Count(); i++)
            {
                int difference = Math.Abs(comparedStlBins[i] - histogram2[i]);
                totalDifference += difference;
            }
            if (!scaledAnalysis)
            {
                scoreData.RawD1score = totalDifference;
            }
            else
            {
                scoreData.ScaledRawScore = totalDifference;
            }
            return totalDifference;
        }
        /// <summary>
        /// Counts values by nearest multiple of binIncrement into an array of numOfBins + 1
        /// entries; values whose index would fall past the end are dropped. Example: width 2.0 and
        /// distance 5.1 give 2.55, rounded to bin 3; 5.0 gives 2.5, which Math.Round sends to the
        /// even bin 2. Bin 0 therefore holds only distances below half a width.
        /// </summary>
        private int[] PutValuesIntoBins(List<double> values, double binIncrement, int numOfBins)
        {
            int[] bins = new int[numOfBins + 1];
            foreach (double dist in values)
            {
                int newVal = (int)Math.Round(dist / binIncrement);
                if (newVal < numOfBins + 1)
                {
                    bins[newVal]++;

                }

            }
            return bins;
        }

        /// <summary>
        /// Records how large raw scores get from sampling noise alone and from a differently shaped
        /// STL, as reference points for NormalizeRawScore. It needs histogram2 and
        /// binIncrementMethod2 from AnalyzeRubricItemStlFile, and it stores everything in a fresh
        /// Normalize object, replacing any earlier one.
        /// </summary>
        internal void CalculateNormalizationFactorsMethod2(int numPointsUsed)
        {
            this.Normalize = new NormalizationFactors();

            {
                // selfAnalysis is the same object just stored in Normalize, so the lists filled
                // below belong to it.
                NormalizationFactors selfAnalysis = this.Normalize;




                //do self-analysis 30 times
                STL targetStl = new STL();
                targetStl.Load(this.pathToTargetStl);


                // Each trial draws a new random sample from the rubric item itself and scores it
                // against its own histogram, giving the spread of scores that a perfect match
                // produces.
                int promisingNumberofTrials = 30;


                //keep track of self raw scores from 30 samples, and KS test 
                for (int k = 0; k < promisingNumberofTrials; k++)
                {
                    //create Coord Arrays 
                    targetStl.CalculateCoordArraystoRndPoints(Configuration.comparison2NumPoints);

                    RubricItemData selfAnalysisScoreData = new RubricItemData();
                    int selfAnalysisDifference = this.UseDistancesToCalcTotalDifferencewithTarget(targetStl.distances, ref selfAnalysisScoreData, false, false, false);
                    selfAnalysis.selfAnalysisRawScores.Add(selfAnalysisScoreData.RawD1score);
                    selfAnalysis.KolmogorovSmirnovSelfScores.Add(selfAnalysisScoreData.KolSmirnTestScore);
                    //clear the compare points and distances arrays for next trial
                    targetStl.ClearPointsList();
                }



                // do self analysis of the bounding box 10 times after the 30 times. 
                STL boundingBoxTarget = targetStl.MakeBoundingBoxSTLBasedOnCurrent();
                // Scoring a box-shaped STL made from the same target against histogram2 adds raw
                // scores for a shape that differs from the rubric item, next to the self-match
                // scores above.
                int boundingBoxPromisingNumberofTrials = 10;

                //keep track of bounding box raw scores from 10 samples 
                for (int j = 0; j < boundingBoxPromisingNumberofTrials; j++)
                {
                    //create Coord Arrays 
                    boundingBoxTarget.CalculateCoordArraystoRndPoints(Configuration.comparison2NumPoints);

                    RubricItemData selfAnalysisScoreData = new RubricItemData();
                    int selfAnalysisDifference = this.UseDistancesToCalcTotalDifferencewithTarget(boundingBoxTarget.distances, ref selfAnalysisScoreData, false, false, false);
                    selfAnalysis.boundingBoxRawScores.Add(selfAnalysisScoreData.RawD1score);
                    //clear the compare points and distances arrays for next trial
                    boundingBoxTarget.ClearPointsList();
                }


                // calculate mean and stdev of self analysis self analysis+ the bounding box ones 
                selfAnalysis.CalculateNormalizationFactors();

                //calculate the error in KS test. 
                selfAnalysis.CalculateKolmogorovSmirnovError();
            }
        }

        internal string GetFileName()
        {
            return this.targetFileName;
        }

        /// <summary>
        /// Adds a 3D sketch and a coordinate-system feature to the open document, with its origin
        /// at the file's center of mass and its X and Y directions along the first two principal
        /// axes of inertia. It then makes that the document's export coordinate system and turns
        /// off shifting STL output to positive coordinates, so the STL saved afterwards by
        /// CompareFileAgainstTargets is expressed in this frame. The center of mass and principal
        /// axes are read from swFile, so they must already be filled.
        /// </summary>
        private static void AddAlignedCoordinateSystemToSWFile(ModelDoc2 swModelDoc2, SWFile swFile)
        {

            if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                StringBuilder debugOutput = new StringBuilder();

                // get reference to the sketch manager
                SketchManager swSketchManager = swModelDoc2.SketchManager;
                swSketchManager.Insert3DSketch(true);
                // With add-to-database on, CreatePoint places points at exact coordinates without
                // snapping to nearby geometry.
                swModelDoc2.SetAddToDB(true);


                //if this scale value ever needs to be changed, it will effect the line segment direction, but not the direction of the 
                // principle axis. So use this to check if you are having issues wioth odd principle axis after gettting a file with a particularily weird mass distribution. 
                double scale = .1;

                // create coord system comass
                SketchPoint origin = swSketchManager.CreatePoint(swFile.centerOfMassX, swFile.centerOfMassY, swFile.centerOfMassZ);
                if (Configuration.debugMode) {
                    debugOutput.AppendLine("CoMass = " + swFile.centerOfMassX.ToString() + " " + swFile.centerOfMassY.ToString() + " " + swFile.centerOfMassZ.ToString());
                }
                // draw an x,y, and z line from origin 
                List<SketchPoint> endPoints = new List<SketchPoint>();
                List<double[]> principleAxisMatrix = new List<double[]>() { swFile.principleAxisInertiaX, swFile.principleAxisInertiaY, swFile.principleAxisInertiaZ };
                for (int i = 0; i < 3; i++)
                {
                    // Each end point is the center of mass plus 0.1 of the axis vector; for
                    // example, center (0.02, 0, 0) and axis (1, 0, 0) give (0.12, 0, 0).
                    double endCoordX1 = swFile.centerOfMassX + principleAxisMatrix[i][0] * scale;
                    double endCoordY1 = swFile.centerOfMassY + principleAxisMatrix[i][1] * scale;
                    double endCoordZ1 = swFile.centerOfMassZ + principleAxisMatrix[i][2] * scale;
                    SketchPoint endLine = swSketchManager.CreatePoint(endCoordX1, endCoordY1, endCoordZ1);
                    endPoints.Add(endLine);
                    if (Configuration.debugMode)
                    {
                        debugOutput.AppendLine("End Point #  " + i.ToString() + " x " + endCoordX1.ToString() + " y " + endCoordY1.ToString() + " z " + endCoordZ1.ToString());
                    }
                }

                // Calling Insert3DSketch a second time closes the sketch opened above.
                swSketchManager.Insert3DSketch(true);

                // select the points...
                swModelDoc2.SetAddToDB(false);
                SelectionMgr swSelectionManager;
                swSelectionManager = (SelectionMgr)swModelDoc2.SelectionManager;

                // Clearing first makes sure only the points picked below feed
                // InsertCoordinateSystem.
                swModelDoc2.ClearSelection2(true);
                SelectData swSelData = swSelectionManager.CreateSelectData();


                swModelDoc2.SetAddToDB(true);

                bool boolstatus = false;
                List<int> idlist = new List<int>();
                // Marks tell InsertCoordinateSystem each selection's role: 1 for the origin, 2 for
                // the X axis and 4 for the Y axis. Only the first two end points are selected, so
                // the third one, drawn along the third principal axis, is not used.
                idlist.Add(2);
                idlist.Add(4);


                swSelData.Mark = 1;
                // Select4 with true appends to the current selection rather than replacing it, so
                // all three points stay selected together.
                boolstatus = origin.Select4(true, swSelData);
                if (!boolstatus) { debugOutput.AppendLine("point selection error"); }

                for (int i = 0; i < 2; i++)
                {
                    swSelData.Mark = idlist[i];
                    boolstatus = endPoints[i].Select4(true, swSelData);
                    if (!boolstatus) { debugOutput.AppendLine(" axis selection error " + i); }
                }

                Feature swFeatureAddCoordinateSystem = (Feature)swModelDoc2.FeatureManager.InsertCoordinateSystem(false, false, false);
                // The points are selected and the coordinate system made, so add-to-database mode
                // is turned off again.
                swModelDoc2.SetAddToDB(false);
                string name;
                string retval;
                name = swFeatureAddCoordinateSystem.GetNameForSelection(out retval);
                debugOutput.AppendLine("coordinate system name " + name);
                // In debug mode the modified document and the log are saved under RootPath, named
                // from the user name and file number.
                if (Configuration.debugMode) { 
                    string nameOfFile = swFile.userName + "_" + swFile.fileNumForFolder + ".sldprt";
                    string tempDirPath = Configuration.RootPath;
                    string path = Path.Combine(tempDirPath, nameOfFile);
                    ModelDocExtension swModelDocExt;
                    swModelDocExt = swModelDoc2.Extension;
                    int longstatus = 0;
                    int longwarnings = 0;
                    swModelDocExt.SaveAs(path, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref longstatus, ref longwarnings);

                    nameOfFile = swFile.userName + "_" + swFile.fileNumForFolder + "debug.txt";
                    tempDirPath = Configuration.RootPath;
                    path = Path.Combine(tempDirPath, nameOfFile);
                    File.WriteAllText(path, debugOutput.ToString());
                }
                 // Exports of this document now use the new coordinate system, looked up by its
                 // feature name.
                 swModelDoc2.Extension.SetUserPreferenceString(
                        (int)swUserPreferenceStringValue_e.swFileSaveAsCoordinateSystem,
                        (int)swUserPreferenceOption_e.swDetailingNoOptionSpecified,
                        name);
                // Application-wide toggle; without it, STL export would shift the mesh into
                // positive coordinates and move it away from the center-of-mass origin.
                SolidworksManager.swApp.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSTLDontTranslateToPositive, true);
            }
        }
    }
}
