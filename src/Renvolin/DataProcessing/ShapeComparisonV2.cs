/*
 * Compares shapes by the distribution of distances from random surface points. For one rubric item
 * answer file, AnalyzeRU checks that the file exists, has SOLIDWORKS properties extracted and an
 * STL exported, then builds a reference distance histogram and normalization factors from that
 * STL. Prepared instances are placed in the shared static listOfFilesToCompare.
 * CompareFileAgainstTargets then exports each student file to a temporary STL, samples it once and
 * scores it against every instance in that list. Each score is a raw sum of per-bin differences,
 * which the target's NormalizationFactors map to a 0–100 value.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.Utilities;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using static Renvolin.ConfigurationNS.Config;

namespace Renvolin.DataProcessing
{
    class ShapeComparisonV2
    {
        internal RubricItemJoinFile ru;

        private readonly SolidworksManager grader;

        private readonly string filePath; //this variable should NEVER be altered
        private int idRubricItem;
        private int idFile;
        internal readonly string fileName;

        internal SWFileRU correctAnswer;

        private double avgDistanceFromCenterToSurfacesRU;
        internal double binIncrementMethod2;
        internal int[] histogramRU;

        internal NormalizationFactors norm;

        private readonly int count;

        /// <summary>
        /// The path is trimmed of surrounding whitespace and then of surrounding double quotes, so
        /// ' "a.sldprt" ' becomes a.sldprt. The counter makes each rubric item's STL file name
        /// distinct.
        /// </summary>
        public ShapeComparisonV2(RubricItemJoinFile _ru, SolidworksManager _grader, int _counter)
        {
            ru = _ru;

            grader = _grader;

            count = _counter;

            filePath = CleanFilePath(ru.FilePath);

            fileName = Path.GetFileName(filePath);
        }

        /// <summary>
        /// The order matters: the ids and file checks must pass before SOLIDWORKS is asked to
        /// analyze the file.
        /// </summary>
        internal void AnalyzeRU()
        {
            GetRuBasicData();
            CheckIfValidFile();
            AnalyzeRUProperties();
        }

        private void GetRuBasicData()
        {
            if (ru == null)
            {
                throw new Exception("The Rubric Item has not been set for this comparison");
            }

            idRubricItem = (int)ru.IdRubricItem;

            idFile = (int)ru.File_Id;
        }

        private string CleanFilePath(string filePath)
        {
            return filePath.Trim().Trim('"');
        }

        internal void AnalyzeRUProperties()
        {
            if (grader == null)
            {
                throw new Exception("The SOLIDWORKS manager is not set");
            }
            correctAnswer = new SWFileRU(filePath, ru.ConfigurationNameToUseRU, ru.ConfigurationOptionTypeRU);
            if (correctAnswer == null)
            {
                throw new Exception("SWFileRU is not properly initialized");
            }

            // The STL path must be set before the analysis call, because CompareFileAgainstTargets
            // writes an SWFileRU's STL to exactly this path, and ExtactD1DataFromRUStlFile reads
            // it back.
            SetSTLfilePathRU(correctAnswer);
            string yesconfig = SetConfig();
            if (yesconfig == null)
            {
                throw new Exception("Configuration is not set");
            }

            grader.ExtractSWFilePropertiesAndAnalyzeFile(correctAnswer, yesconfig, null);

            ExtactD1DataFromRUStlFile();
        }

        private string SetConfig()
        {
            string config;
            switch (correctAnswer.configSWType_thisRuOnly)
            {
                case ConfigurationOptions_e.ignoreUseCurrentConfig:
                    config = "";
                    break;
                case ConfigurationOptions_e.useDefaultConfigOnly:
                    config = "default";
                    break;
                case ConfigurationOptions_e.gradeASpecificNamedConfigurationOnly:
                    config = correctAnswer.configSWName_thisRuOnly;
                    break;
                default:
                    config = "";
                    break;
            }
            return config;
        }

        private void SetSTLfilePathRU(SWFileRU correctAnswer)
        {
            // The file name is ru_<counter>_.stl in the app data folder. With counter 2, for
            // example, it is ru_2_.stl.
            correctAnswer.rubricItemStlPath = Path.Combine(Config.appDataFolderPath, "ru_" + count + "_.stl");
        }

        private void CheckIfValidFile()
        {
            if (!File.Exists(filePath))
            {
                throw new Exception("The rubric item correct answer file does not exist on this computer. File path: " + filePath);
            }

            string ext = Path.GetExtension(filePath).ToLower();

            if (ext != ".sldprt" && ext != ".sldasm")
            {
                throw new Exception("The rubric item correct answer file is not a SOLIDWORKS part or assemby. It has the wrong file extension. File path: " + filePath);
            }
        }

        /// <summary>
        /// The reference uses ten times as many sample points as a student comparison. Its bin
        /// counts are then divided by 10 and rounded, so they are on the scale of a normal sample.
        /// For example, 253 points in a bin become 25. The bin increment must be computed before
        /// binning, and histogramRU must exist before normalization, because the self and
        /// bounding-box analyses compare against it.
        /// </summary>
        internal void ExtactD1DataFromRUStlFile()
        {
            int mul = 10;
            int numPoints = Config.comparison2NumPoints * mul;

            STL tempRuSTL = new STL(correctAnswer.rubricItemStlPath);

            tempRuSTL.CalculateCoordArraystoRndPoints(numPoints);
            CalculateAvgDistanceToSurface(tempRuSTL);
            CalculateBinIncrementSize(tempRuSTL);
            histogramRU = PutDistancesIntoBins(tempRuSTL,mul);
            norm = CalculateNormalizationFactorsMethod2(numPoints);
        }

        internal NormalizationFactors CalculateNormalizationFactorsMethod2(int numPointsUsed)
        {
            norm = new NormalizationFactors();

            STL requiredItemSTL = new STL(correctAnswer.rubricItemStlPath);

            norm.selfAnalysisRawScores.AddRange(PerformSelfAnalysis(requiredItemSTL));

            norm.boundingBoxRawScores.AddRange(PerformBoundingBoxAnalysis(requiredItemSTL));
            
            norm.CalculateNormalizationFactors();

            return norm;
        }

        private IEnumerable<int> PerformBoundingBoxAnalysis(STL selfSTL)
        {
            List<int> raws = new List<int>();

            // Thirty fresh samples of a box built from the answer's STL score a clearly different
            // shape against the reference. Their average becomes the normalization scale.
            STL bbSTL = selfSTL.MakeBoundingBoxSTLBasedOnCurrent();

            for (int i=0; i< NormalizationFactors.numOfBoundingBoxAnalysis;i++)
            {
                bbSTL.CalculateCoordArraystoRndPoints(Config.comparison2NumPoints);

                raws.Add(CompareDistancesWithHistogram(bbSTL.distances, histogramRU));

                bbSTL.ClearPointsList();
            }
            return raws;
        }

        /// <summary>
        /// Thirty fresh samples of the answer itself measure the sampling noise against its own
        /// histogram. Their average becomes the zero offset. The points are cleared after each
        /// sample so that the next sample starts from an empty list.
        /// </summary>
        private IEnumerable<int> PerformSelfAnalysis(STL selfSTL)
        {
            List<int> raws = new List<int>();

            for (int i = 0; i < NormalizationFactors.numOfSelfAnalysis; i++)
            {
                selfSTL.CalculateCoordArraystoRndPoints(Config.comparison2NumPoints);

                raws.Add(CompareDistancesWithHistogram(selfSTL.distances, histogramRU));

                selfSTL.ClearPointsList();
            }
            return raws;
        }

        /// <summary>
        /// The sample is binned with this answer's increment and bin count, so it lines up bin by
        /// bin with the reference histogram.
        /// </summary>
        internal int CompareDistancesWithHistogram(double[] distances1, int[] histogram)
        {
            int[] histogram2 = PutValuesIntoBins(distances1.ToList(), binIncrementMethod2, Config.numberOfBinsForRndPointtoCentroidCompare+1);

            int rawScore = CalcDistributionDiff(histogram, histogram2);
            
            return rawScore;
        }

        /// <summary>
        /// The raw score is the sum of absolute per-bin differences. For example, [3,5,2] against
        /// [4,3,2] gives 1 + 2 + 0 = 3, so 0 means identical distributions.
        /// </summary>
        private static int CalcDistributionDiff(int[] histogram1,int[] histogram2)
        {
            if (histogram2.Count() != histogram1.Count())
            {
                throw new Exception("Histograms must have the same number of bins");
            }

            int sum = 0;

            for (int i = 0; i < histogram2.Count(); i++)
            {
                sum += Math.Abs(histogram1[i] - histogram2[i]);
            }

            return sum;
        }

        /// <summary>
        /// Static and shared by every comparison. Each student file receives one score per entry,
        /// in the order of this list.
        /// </summary>
        internal static List<ShapeComparisonV2> listOfFilesToCompare = new List<ShapeComparisonV2>();

        internal static void CompareFileAgainstTargets(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            // A file with zero volume gets an empty score for every target, and nothing is
            // exported.
            if (swFile.volume == 0)
            {
                AssignZeroForAllShapes(swFile);
                return;
            }

            try
            {
                // A rubric item file is only exported to its STL here. Scoring happens only for
                // student parts and assemblies, and only when at least one target has been
                // prepared.
                if (swFile is SWFileRU test)
                {
                    SolidworksManager.SaveFileComparisonSTL(test.rubricItemStlPath, swModelDoc2, swFile);
                }
                else
                {
                    if (listOfFilesToCompare.Count > 0)
                    {
                        if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY)
                        {
                            string filePathSTL = GenerateTempSTLFilePath();
                            SolidworksManager.SaveFileComparisonSTL(filePathSTL, swModelDoc2, swFile);
                            STL testSTL = new STL(filePathSTL);

                            testSTL.CalculateCoordArraystoRndPoints(Config.comparison2NumPoints);

                            foreach (ShapeComparisonV2 f in listOfFilesToCompare)
                            {
                                swFile.rubricItemScores.Add(CompareSTLFileWithRubricItem(f, testSTL));
                            }
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                ErrorReporting.ReportError(ex);
                swFile.errorWhileReading = true;
                swFile.errormessages.Add("Error while comparing to rubric item");
                throw new Exception("Error comparing student file to rubric item shapes");
            }
        }

        private static void AssignZeroForAllShapes(SWFile swFile)
        {
            foreach (ShapeComparisonV2 f in listOfFilesToCompare)
            {
                swFile.rubricItemScores.Add(D1RubricItemData.FillEmpty(f.ru.IdRubricItem));
            }
        }

        private static D1RubricItemData CompareSTLFileWithRubricItem(ShapeComparisonV2 f, STL testSTL)
        {
            D1RubricItemData bestScoreData = new D1RubricItemData()
            {
                RubricItemID = f.ru.IdRubricItem,
                RawD1score = f.CompareDistancesWithHistogram(testSTL.distances, f.histogramRU)
            };

            bestScoreData.NormalizedD1Score = f.norm.NormalizeRawScore(bestScoreData.RawD1score);

            return bestScoreData;
        }

        /// <summary>
        /// A single fixed temporary file name is reused for every student file, and any previous
        /// copy is deleted before it is returned.
        /// </summary>
        private static string GenerateTempSTLFilePath()
        {
            string baseFileName = "temp_tobeGraded.stl";

            string filePathSTL = Path.Combine(Config.appDataFolderPath, baseFileName);

            if (File.Exists(filePathSTL))
            {
                File.Delete(filePathSTL);
            }

            return filePathSTL;
        }

        private int[] PutDistancesIntoBins(STL testSTL, int multiplier=1)
        {
            int[] binScores = PutValuesIntoBins(testSTL.distances.ToList(), binIncrementMethod2, Config.numberOfBinsForRndPointtoCentroidCompare + 1);
            if(multiplier!=1)
            {
                binScores = binScores.Select(d => (int)Math.Round((double)d / multiplier)).ToArray();
            }
            return binScores;
        }

        /// <summary>
        /// Each value goes to the nearest multiple of the increment. For example, with increment
        /// 0.5, a distance of 1.3 gives round(2.6) = 3, and 1.25 gives 2, because Math.Round rounds
        /// halves to even. The array has numOfBins + 1 entries, and larger indices are dropped.
        /// Callers pass the configured bin count + 1, so their arrays hold that count + 2 bins.
        /// </summary>
        private int[] PutValuesIntoBins(List<double> values, double binIncrement, int numOfBins)
        {
            int[] binScores = new int[numOfBins + 1]; 

            foreach (double currentDistance in values)
            {
                int binAssignment = (int)Math.Round(currentDistance / binIncrement);

                if (binAssignment < numOfBins + 1)
                {
                    binScores[binAssignment]++;
                }
            }
            return binScores;
        }

        private void CalculateAvgDistanceToSurface(STL testSTL)
        {
            avgDistanceFromCenterToSurfacesRU = testSTL.distances.Average();
        }


        /// <summary>
        /// The increment is the largest distance times the configured multiplier, spread over the
        /// configured bin count. For example, 50 × 1.2 / 100 = 0.6.
        /// </summary>
        private void CalculateBinIncrementSize(STL testSTL)
        {
            double maxDistance = testSTL.distances.Max();

            binIncrementMethod2 = (maxDistance * Config.maxBinMultiplierMethod2 / Config.numberOfBinsForRndPointtoCentroidCompare);
        }
    }
}
