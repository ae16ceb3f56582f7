/*
 * Represents one mesh triangle by three corner points and a normal, with helpers to measure its
 * area, order triangles by lowest Z and pick a point inside it. CalculateTrianglesArea fills area,
 * which stays 0 until it is called; runnningAreaTotal is not assigned in this class.
 * GetRandomPoint maps two numbers onto the triangle's edges. When the result falls outside, it
 * reflects or redraws them and returns the centroid as a last resort.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Renvolin.Data
{
    /// <summary>
    /// Implements IComparer on itself, so any instance, even one made with the empty constructor,
    /// can serve as the comparer passed to a sort.
    /// </summary>
    public class STLTriangle : IComparer<STLTriangle>
    {
        /// <summary>
        /// Kept for callers; no method here reads it, and area is computed from the corners alone.
        /// </summary>
        public Vector3 normal;
        public Vector3 p1;
        public Vector3 p2;
        public Vector3 p3;
        public double area;
        public double runnningAreaTotal;

        public STLTriangle() { }
        public STLTriangle(Vector3 p1l, Vector3 p2l, Vector3 p3l)
        {
            this.p1 = p1l;
            this.p2 = p2l;
            this.p3 = p3l;
        }

        // sort in z direction
        public int Compare(STLTriangle x, STLTriangle y)
        {
            // Null triangles sort before any non-null one and compare equal to each other.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            // Nothing breaks ties, so triangles with the same lowest Z compare equal whatever
            // their other corners are. Example: x with Z values 2, 5, 1 has minimum 1, and y with
            // 0, 3, 4 has minimum 0. The result is 1, so x sorts after y.
            double thisMinZ = Math.Min(x.p1.Z, Math.Min(x.p2.Z, x.p3.Z));
            double compareMinZ = Math.Min(y.p1.Z, Math.Min(y.p2.Z, y.p3.Z));

            if (thisMinZ < compareMinZ) return -1;
            if (thisMinZ > compareMinZ) return 1;
            return 0;
        }

        internal string PointsToString()
        {
            StringBuilder sb = new StringBuilder("P1 " + p1.CoordToString());
            sb.AppendLine();
            sb.Append("P2 " + p2.CoordToString());
            sb.AppendLine();
            sb.Append("P3 " + p3.CoordToString());
            return sb.ToString();
        }

        // Heron’s formula
        internal void CalculateTrianglesArea()
        {
            // A is the length from p1 to p2, B from p2 to p3, C from p3 to p1. Example: corners
            // (0,0,0), (3,0,0), (3,4,0) give A=3, B=4, C=5 and s=6. The area is then
            // sqrt(6·3·2·1)=6.
            double A = 0;
            double B = 0;
            double C = 0;

            try
            {
                A = Math.Sqrt
                    (
                        (p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y) + (p1.Z - p2.Z) * (p1.Z - p2.Z)
                    );


                B = Math.Sqrt
                    (
                        (p2.X - p3.X) * (p2.X - p3.X) + (p2.Y - p3.Y) * (p2.Y - p3.Y) + (p2.Z - p3.Z) * (p2.Z - p3.Z)
                    );

                C = Math.Sqrt
                    (
                        (p3.X - p1.X) * (p3.X - p1.X) + (p3.Y - p1.Y) * (p3.Y - p1.Y) + (p3.Z - p1.Z) * (p3.Z - p1.Z)
                    );

                double s = (A + B + C) / 2;
                area = Math.Sqrt(s * (s - A) * (s - B) * (s - C));
            }
            catch (Exception)
            {
                // Any exception, such as from a null corner, leaves the area at 0 instead of
                // propagating.
                area = 0.0;
            }

            // For a flat or nearly flat triangle, rounding can make the product under the root
            // slightly negative. Math.Sqrt then returns NaN rather than throwing, so this check
            // turns it into 0.
            if (double.IsNaN(area))
            {
                area = 0.0;
            }
        }

        /// <summary>
        /// Builds the candidate p1 + r1·u + r2·v, with u toward p3 and v toward p2, then recovers
        /// barycentric weights from the float-rounded point to test whether it lies inside. In
        /// exact arithmetic b1 equals nextDouble1 and b2 equals nextDouble2, so the test amounts to
        /// r1 ≥ 0, r2 ≥ 0 and r1 + r2 &lt; 1.
        /// </summary>
        internal Vector3 GetRandomPoint(double nextDouble1, double nextDouble2)
        {
            //https://math.stackexchange.com/questions/538458/triangle-point-picking-in-3d/538462#538462
            Vector3 u = Vector3.subtract(p3, p1);
            Vector3 v = Vector3.subtract(p2, p1);

            bool foundTriangle = false;
            int wrongCount = 0;

            int RandomErrorIndex = 0;
            int MaxRandomError = 3;
            Vector3 point = null;
            while (!foundTriangle)
            {
                point = new Vector3((float)(u.X * nextDouble1 + v.X * nextDouble2 + p1.X),
                                    (float)(u.Y * nextDouble1 + v.Y * nextDouble2 + p1.Y),
                                    (float)(u.Z * nextDouble1 + v.Z * nextDouble2 + p1.Z));
                Vector3 w = Vector3.subtract(point, p1);

                double uu = Vector3.dotproduct(u, u);
                double uv = Vector3.dotproduct(u, v);
                double uw = Vector3.dotproduct(u, w);
                double vv = Vector3.dotproduct(v, v);
                double vw = Vector3.dotproduct(v, w);

                // With collinear corners the denominator is 0 and b1 and b2 become infinite or
                // NaN. Every test then fails and the loop ends in the centroid fallback.
                double invDenom = 1 / (uu * vv - uv * uv);
                double b1 = (vv * uw - uv * vw) * invDenom;
                double b2 = (uu * vw - uv * uw) * invDenom;

                if ((b1 >= 0) && (b2 >= 0) && (b1 + b2 < 1))
                {
                    foundTriangle = true;
                }
                else
                {
                    // A candidate outside the triangle is retried in this order: first reflect r1,
                    // then also reflect r2, then draw a fresh pair. Example: r1 = 0.7 and r2 = 0.6
                    // sum to 1.3; reflecting r1 gives 0.3 + 0.6 = 0.9, which passes.
                    if (wrongCount == 0)
                    {
                        nextDouble1 = (1 - nextDouble1);
                        wrongCount++;
                    }
                    else if (wrongCount == 1)
                    {
                        nextDouble2 = (1 - nextDouble2);
                        wrongCount++;
                    }
                    else if (wrongCount == 2)
                    {
                        // A new Random is created on every redraw, independent of whatever
                        // produced the caller's numbers.
                        Random random = new Random();
                        nextDouble1 = random.NextDouble();
                        nextDouble2 = random.NextDouble();
                        wrongCount = 0;
                        // The first three visits here draw new pairs and raise RandomErrorIndex to
                        // 3, and the fourth returns the centroid, discarding the pair just drawn.
                        // So the caller's pair and three random pairs, each with its reflections,
                        // are tried before giving up.
                        if (RandomErrorIndex >= MaxRandomError)
                        {
                            // There are always floating point errors
                            double xInvg = p1.X + p2.X + p3.X;
                            double yInvg = p1.Y + p2.Y + p3.Y;
                            double zInvg = p1.Z + p2.Z + p3.Z;

                            point = new Vector3((float)(xInvg / 3), (float)(yInvg / 3), (float)(zInvg / 3));
                            return point;
                        }
                        RandomErrorIndex++;
                    }
                }
            }
            return point;
        }

    }
}
