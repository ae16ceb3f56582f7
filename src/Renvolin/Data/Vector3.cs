/*
 * Defines a mutable float 3D point whose spherical fields r, phi and theta are filled by STL for
 * sampled points, with small static vector helpers and a plain Coord3D holder.
 */
using System;

namespace Renvolin.Data
{
    public class Vector3
    {
        public Vector3(float x_l, float y_l, float z_l)
        {
            this.X = x_l;
            this.Y = y_l;
            this.Z = z_l;
        }
        public Vector3()
        {
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
        }

        public float X;
        public float Y;
        public float Z;
        internal double r;
        internal double phi;
        internal double theta;

        /// <summary>
        /// Divides each component by the length; a zero vector gives NaN components.
        /// </summary>
        internal static Vector3 Normalize(Vector3 normal)
        {
            double n = Math.Sqrt(normal.X * normal.X + normal.Y * normal.Y + normal.Z * normal.Z);
            return new Vector3
            {
                X = (float)(normal.X / n),
                Y = (float)(normal.Y / n),
                Z = (float)(normal.Z / n)
            };
        }

        /// <summary>
        /// Formats with the current culture, unlike the en-US parsing in STL.
        /// </summary>
        internal string CoordToString()
        {
            return this.X.ToString() + " " + this.Y.ToString() + " " + this.Z.ToString();
        }

        internal static Vector3 subtract(Vector3 p3, Vector3 p1)
        {
            return new Vector3(p3.X - p1.X, p3.Y - p1.Y, p3.Z - p1.Z);
        }

        /// <summary>
        /// Determinant of the X and Y parts only, Z ignored: (1,0) with (0,1) gives 1, swapped
        /// gives -1.
        /// </summary>
        internal static double detColumn(Vector3 u, Vector3 v)
        {
            return u.X * v.Y - u.Y * v.X;
        }

        internal static double dotproduct(Vector3 v1, Vector3 v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
        }
    }

    public class Coord3D
    {
        public float x;
        public float y;
        public float z;

        public Coord3D()
        {
        }

        public Coord3D(float _x, float _y, float _z)
        {
            this.x = _x;
            this.y = _y;
            this.z = _z;
        }
    }
}
