/*
 * Turns a raw score into a 0 to 100 scale calibrated from two sample sets. The average
 * self-analysis score becomes the zero point, and the average bounding-box score becomes the span.
 * CalculateNormalizationFactors must run on non-empty lists before the scale is calibrated; until
 * then the shift is 0 and the span is 2000. It also derives estimatedAccuracy from the spread of
 * the self-analysis scores.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SolidWorksBatchGUI
{
    // normalizedScore = 100 * (1 - (rawScore - phaseShiftRawScore) / upperBoundsRawScore), clamped to 0..100.
    public class NormalizationFactors
    {
        // Their average becomes phaseShiftRawScore.
        public List<int> selfAnalysisRawScores = new List<int>();

        // Their average becomes upperBoundsRawScore.
        public List<int> boundingBoxRawScores = new List<int>();

        public int upperBoundsRawScore = 2000;
        public int phaseShiftRawScore;


        public double estimatedAccuracy; //_+ percent deviation allowed.
        public int KolmogorovSmirnovTestError;
        public List<int> KolmogorovSmirnovSelfScores = new List<int>();
        public List<int> KolmogorovSmirnovBoundingBoxScores = new List<int>();

        /// <summary>
        /// Example: shift 200, span 2000, raw 700 gives 500 / 2000 = 0.25, so the result is 75. A
        /// raw score below the shift is clamped to 100, and one past shift plus span is clamped to
        /// 0.
        /// </summary>
        public double NormalizeRawScore( int rawScoreInput)
        {
            int adjusted = rawScoreInput - phaseShiftRawScore;
            double fracton = adjusted * 1.00f / upperBoundsRawScore;
            double normalized = 1 - fracton;
            if (normalized > 1.0)
            {
                normalized = 1.0;
            }
            else if (normalized < 0)
            {
                normalized = 0.0;
            }

            return  normalized * 100.0;
        }
        
        public void CalculateNormalizationFactors()
        {
            // Average throws InvalidOperationException on an empty list, and Math.Floor truncates
            // both factors toward lower integers.
            phaseShiftRawScore = (int)Math.Floor(selfAnalysisRawScores.Average());
            upperBoundsRawScore = (int)Math.Floor(boundingBoxRawScores.Average());

            // error( rawScore ) = ( rawScore - phaseShift )/ upperBounds 
            List<double> selfAnalysisScoreInError = selfAnalysisRawScores.Select<int, double>( i => i).ToList();
            // Gives each self score's normalized error; x is a double, so this is floating-point
            // division.
            List<double> selfAnalysisScoreInNormalizedError = selfAnalysisScoreInError.Select(x => ((x-phaseShiftRawScore)/upperBoundsRawScore)).ToList();

            double average = selfAnalysisScoreInNormalizedError.Average();
            double sum = selfAnalysisScoreInNormalizedError.Sum(val => (val - average) * (val - average));

            // Population standard deviation, divided by the count rather than count minus one.
            double err = Math.Sqrt(sum / selfAnalysisScoreInNormalizedError.Count);

            // Three deviations as a percentage. Example: self scores 100 and 110 with span 1000
            // give errors -0.005 and 0.005, a deviation of 0.005, and an estimatedAccuracy of 1.5.
            double CI = 100 * err * 3;
            estimatedAccuracy = CI;
            Console.WriteLine("Error version 2 with std " + CI);
        }
        internal void CalculateKolmogorovSmirnovError()
        {

        }
    }
}
