/*
 * Turns raw histogram-difference scores into a 0–100 similarity. CalculateNormalizationFactors
 * must run after both raw score lists are filled. It takes the average self-comparison score as
 * the zero offset and the average bounding-box score as the scale. NormalizeRawScore then maps a
 * raw score onto that range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvolin.DataProcessing
{
    public class NormalizationFactors
    {
        internal static readonly int numOfSelfAnalysis = 30;
        internal static readonly int numOfBoundingBoxAnalysis = 30;

        public List<int> selfAnalysisRawScores =new List<int>();
        public List<int> boundingBoxRawScores = new List<int>();
        
        public int phaseShiftRawScore;
        /// <summary>
        /// This scale of 2000 only applies until CalculateNormalizationFactors overwrites it.
        /// </summary>
        public int upperBoundsRawScore = 2000;
        public double estimatedAccuracy;

        public List<int> KolmogorovSmirnovSelfScores = new List<int>();
        public List<int> KolmogorovSmirnovBoundingBoxScores = new List<int>();
        public int KolmogorovSmirnovTestError;

        /// <summary>
        /// Computes 100 × clamp(1 − (raw − offset) / scale, 0, 1). With offset 100 and scale 2000,
        /// a raw score of 600 gives 75. A raw score of 50 is clamped to 100, and a raw score of
        /// 2500 is clamped to 0.
        /// </summary>
        public double NormalizeRawScore(int rawScoreInput)
        {
            double c = (rawScoreInput - phaseShiftRawScore) * 1.0f / upperBoundsRawScore;

            return 100 * Math.Max(Math.Min(1 - c, 1), 0);
        }

        public void CalculateNormalizationFactors()
        {
            // Both averages are floored to ints, and each average throws if its list is empty.
            phaseShiftRawScore = (int)Math.Floor(selfAnalysisRawScores.Average());
            upperBoundsRawScore = (int)Math.Floor(boundingBoxRawScores.Average());
            
            List<double> Normalized =
            (from a in selfAnalysisRawScores select a).ToList().Select(i => i * 1.0).ToList()
            .Select(x => (x- phaseShiftRawScore) / upperBoundsRawScore).ToList();

            double average = Normalized.Average();
            // The spread uses the population standard deviation of the self scores after
            // normalizing them, before clamping. The estimated accuracy is three of those
            // deviations expressed in percent.
            double standardDeviation = Math.Sqrt((Normalized.Select(val => (val - average) * (val - average)).Sum() / Normalized.Count));
            double accuracy = (100 * standardDeviation) * 3;

            estimatedAccuracy = accuracy;
        }
    }
}
