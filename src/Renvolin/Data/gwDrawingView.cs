/*
 * Holds properties of a drawing view and classifies its orientation. Assigning MathTransform
 * compares its first nine entries against fixed matrices for the standard views and stores the
 * first match, or nonStandard, for NameRotation and GwNamedRotationString to report. Static
 * helpers turn rotation and view-type codes, passed as nullable longs, into display text.
 */
using System;
using System.IO;
using System.Linq;

namespace Renvolin.Data
{
    public class gwDrawingView
    {
        public string Name { get; internal set; }
        public int type_view { get; internal set; }
        private double[] mathtransform;
        public int annotationCount { get; internal set; }
        public string ReferencedDoc { get; internal set; }

        /// <summary>
        /// Setting the array reclassifies the orientation at once. The array needs at least nine
        /// entries: a null value makes Take throw, and a shorter one makes SimilarVector index past
        /// its end. Only assignment triggers this, so editing entries of the stored array later
        /// leaves NameRotation unchanged.
        /// </summary>
        public double[] MathTransform
        {
            get => mathtransform;
            set
            {
                mathtransform = value;
                ConvertMathTransformToNamedRotation();
            }
        }

        /// <summary>
        /// Each reference is a nine-entry orientation matrix compared entry by entry in this order;
        /// front is the identity.
        /// </summary>
        private readonly double[] front_vector = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        private readonly double[] back_vector = { -1, 0, 0, 0, 1, 0, 0, 0, -1 };
        private readonly double[] top_vector = { 1, 0, 0, 0, 0, 1, 0, -1, 0 };
        private readonly double[] bottom_vector = { 1, 0, 0, 0, 0, -1, 0, 1, 0 };
        private readonly double[] left_vector = { 0, 0, -1, 0, 1, 0, 1, 0, 0 };
        private readonly double[] right_vector = { 0, 0, 1, 0, 1, 0, -1, 0, 0 };
        private readonly double[] isometric_vector = { 0.707106781186546, -0.408204055911355, 0.577381545199984, 0, 0.81654081188575, 0.577287712085543, -0.707106781186549, -0.408204055911354, 0.577381545199982 };
        private readonly double[] trimetric_vector = { 0.884418121677421, -0.240365894683921, 0.400036026779314, 0, 0.857167300702134, 0.515038074910018, -0.466695388930062, -0.455509006804273, 0.758094294050287 };
        private readonly double[] dimetric_vector = { 0.935414346724141, -0.117851130142681, 0.333333333266778, 0, 0.942809041610104, 0.333333333254022, -0.353553390512166, -0.311804782167192, 0.881917103743329 };
        /// <summary>
        /// Largest allowed difference per entry. At this size a transform must match a reference
        /// almost exactly, so values rounded to a few decimals fall through to nonStandard.
        /// </summary>
        private readonly double tolerence = 0.000000000001;

        /// <summary>
        /// Keeps its default value until MathTransform is first assigned.
        /// </summary>
        private gwNamedRotations namedRotation_;

        public string GwNamedRotationString => ConvertNamedRotationToString(namedRotation_);

        public gwNamedRotations NameRotation
        {
            get => namedRotation_;
        }
            


        /// <summary>
        /// Checks run top to bottom and the first reference within tolerance wins. Entries after
        /// the ninth, if any, are ignored.
        /// </summary>
        private void ConvertMathTransformToNamedRotation()
        {
            var m2 = mathtransform.Take(9).ToArray();
            if (SimilarVector(m2, front_vector))
            {
                namedRotation_ = gwNamedRotations.front;
            }
            else if (SimilarVector(m2, back_vector))
            {
                namedRotation_ = gwNamedRotations.back;
            }
            else if (SimilarVector(m2, top_vector))
            {
                namedRotation_ = gwNamedRotations.top;
            }
            else if (SimilarVector(m2, bottom_vector))
            {
                namedRotation_ = gwNamedRotations.bottom;
            }
            else if (SimilarVector(m2, left_vector))
            {
                namedRotation_ = gwNamedRotations.left;
            }
            else if (SimilarVector(m2, right_vector))
            {
                namedRotation_ = gwNamedRotations.right;
            }
            else if (SimilarVector(m2, isometric_vector))
            {
                namedRotation_ = gwNamedRotations.isometric;
            }
            else if (SimilarVector(m2, trimetric_vector))
            {
                namedRotation_ = gwNamedRotations.trimetric;
            }
            else if (SimilarVector(m2, dimetric_vector))
            {
                namedRotation_ = gwNamedRotations.dimetric;
            }
            else
            {
                namedRotation_ = gwNamedRotations.nonStandard;
            }
        }


        /// <summary>
        /// Display name for each named rotation. Any value outside the listed cases, such as one
        /// cast from an unknown integer, gives "Error or Unknown".
        /// </summary>
        public static string ConvertNamedRotationToString(gwNamedRotations namedRotation_)
        {

            switch (namedRotation_)
            {
                case gwNamedRotations.top:
                    return "Top";
                case gwNamedRotations.bottom:
                    return "Bottom";
                case gwNamedRotations.left:
                    return "Left";
                case gwNamedRotations.right:
                    return "Right";
                case gwNamedRotations.front:
                    return "Front";
                case gwNamedRotations.back:
                    return "Back";
                case gwNamedRotations.isometric:
                    return "Isometric";
                case gwNamedRotations.dimetric:
                    return "Dimetric";
                case gwNamedRotations.trimetric:
                    return "Trimetric";
                case gwNamedRotations.nonStandard:
                    return "NonStandard";
                default:
                    return "Error or Unknown";
            }
        }


        /// <summary>
        /// Null and 0 both give an empty string. Any other value is cast to int, then to the enum,
        /// and named by the overload above.
        /// </summary>
        public static string ConvertNamedRotationToString(long? namedRotation)
        {
            if (namedRotation == null)
            {
                return "";
            }
            return namedRotation == 0 ? "" : ConvertNamedRotationToString((gwNamedRotations)(int)namedRotation.Value);
        }

        /// <summary>
        /// Codes 1 through 10 map to view-type names and 0 maps to an empty string. Null or any
        /// other code gives "Unknown or Error".
        /// </summary>
        public static string ConvertDrawingViewTypeToString(long? type_view)
        {
            if (type_view != null)
            {
                switch (type_view)
                {
                    // These match to the enum as.NET/com interop wraps it as a int64, so we have no compilation error
                    case 10:
                        return "Alternate Position View";
                    case 5:
                        return "Auxiliary View";
                    case 9:
                        return "Detached View";
                    case 3:
                        return "Detail View";
                    case 7:
                        return "Named View";
                    case 4:
                        return "Projected View";
                    case 8:
                        return "Relative View";
                    case 2:
                        return "Section View";
                    case 1:
                        return "Drawing Sheet";
                    case 6:
                        return "Drawing Standard View";
                    case 0:
                        return "";
                }
            }
            return "Unknown or Error";
        }
        /// <summary>
        /// True only when all nine entries differ by no more than the tolerance; both arrays must
        /// have at least nine entries.
        /// </summary>
        private bool SimilarVector(double[] m2, double[] v)
        {
            for (int i = 0; i < 9; i++)
            {
                if (Math.Abs(m2[i] - v[i]) > tolerence) return false;
            }
            return true;
        }


        /// <summary>
        /// Returns only the file name part: "models/bracket.part" gives "bracket.part". An empty
        /// ReferencedDoc gives "", while null passes the check and Path.GetFileName returns null.
        /// </summary>
        public string GetReferencedPartFileName()
        {
            if (ReferencedDoc != string.Empty) return Path.GetFileName(ReferencedDoc);
            return "";
        }
    }

}
