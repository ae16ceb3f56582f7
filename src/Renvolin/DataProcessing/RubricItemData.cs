/*
 * Carries one file's result for one rubric item: the item id, raw and normalized histogram
 * differences, and fields for scaled and test scores.
 */
using Renvolin.Database;

namespace Renvolin.DataProcessing
{
    public class RubricItemData
    {
        internal int RubricItemID;
        internal int KolSmirnTestScore;
        internal int RawD1score;
        internal int ScaledRawScore;
        internal double NormalizedD1Score;
        internal double ScaledNormalizedScore;
        internal double ScalingFactor;

        public RubricItemData() { 

        }
    }
}
