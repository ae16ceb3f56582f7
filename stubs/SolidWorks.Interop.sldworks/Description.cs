// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): SolidWorks is a CAD host that
// cannot run here. The JSON description a stand-in document holds (see README), and the STL
// export of the geometry it describes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

// The data classes' fields are filled by Newtonsoft.Json.
#pragma warning disable CS0649

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// A description as one configuration sees it (field names match the JSON without case).
    /// </summary>
    internal class Description
    {
        public int Units;
        public MassData Mass = new MassData();
        public int Bodies;
        public int Interferences;
        public int ExplodedViews;
        public List<string> Suppressed = new List<string>();
        /// <summary>Axis-aligned boxes in metres, each a "min" and a "max" corner.</summary>
        public List<BoxData> Boxes = new List<BoxData>();
        /// <summary>A binary or text STL file in metres, relative to the description.</summary>
        public string Mesh;
        public List<ViewData> Views;
    }

    /// <summary>Mass properties in system units: kg, m, m^2, m^3, kg/m^3, kg*m^2.</summary>
    internal class MassData
    {
        public double Mass;
        public double Volume;
        public double Density;
        public double SurfaceArea;
        public double[] CenterOfMass = new double[3];
        public double[] PrincipalMoments = new double[3];
        public double[][] PrincipalAxes = { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 } };
    }

    internal class BoxData
    {
        public double[] Min;
        public double[] Max;
    }

    internal class FeatureData
    {
        public string Name;
        public string Type;
        /// <summary>GetTypeName, where it differs from the type (GetTypeName2).</summary>
        public string TypeName;
        public string CreatedBy;
        public string DateCreated;
        public string DateModified;
        public bool Suppressed;
        public SketchData Sketch;
        public SensorData Sensor;
        public List<FeatureData> SubFeatures;
    }

    internal class SketchData
    {
        public int Segments;
        public int Relations;
        /// <summary>swConstrainedStatus_e: 1 unknown, 2 under, 3 fully, 4 over defined.</summary>
        public int Status;
    }

    internal class SensorData
    {
        public int Type;
        public double Value;
        public string Units;
    }

    internal class ViewData
    {
        public string Name;
        public int Type;
        public int Annotations;
        public string Model;
        public double[] Transform = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
    }

    internal static class Geometry
    {
        /// <summary>
        /// The triangles (nine coordinates each) of the boxes and the referenced mesh.
        /// </summary>
        internal static List<double[]> Triangles(Description d)
        {
            var triangles = new List<double[]>();
            int[][] quads = { new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 } };
            foreach (BoxData box in d.Boxes)
            {
                // Corner i takes x, y, z from max where bits 0, 1, 2 of i are set.
                double[][] corner = Enumerable.Range(0, 8).Select(i => Enumerable.Range(0, 3)
                    .Select(k => ((i >> k) & 1) == 1 ? box.Max[k] : box.Min[k]).ToArray()).ToArray();
                double[] center = Vec.Scale(Vec.Add(box.Min, box.Max), 0.5);
                foreach (int[] q in quads)
                {
                    foreach (var t in new[] { new[] { q[0], q[1], q[2] }, new[] { q[0], q[2], q[3] } })
                    {
                        double[] a = corner[t[0]], b = corner[t[1]], c = corner[t[2]];
                        // Wound so the normal points away from the box's centre.
                        if (Vec.Dot(Normal(a, b, c), Vec.Sub(a, center)) < 0)
                            (b, c) = (c, b);
                        triangles.Add(a.Concat(b).Concat(c).ToArray());
                    }
                }
            }
            if (d.Mesh != null)
                triangles.AddRange(ReadStl(d.Mesh));
            return triangles;
        }

        private static IEnumerable<double[]> ReadStl(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            if (bytes.Length >= 84 && bytes.Length == 84 + 50 * (long)BitConverter.ToUInt32(bytes, 80))
            {
                return Enumerable.Range(0, (bytes.Length - 84) / 50).Select(t => Enumerable.Range(0, 9)
                    .Select(k => (double)BitConverter.ToSingle(bytes, 84 + 50 * t + 12 + 4 * k)).ToArray()).ToList();
            }
            double[] values = File.ReadLines(path).Select(line => line.Trim()).Where(line => line.StartsWith("vertex"))
                .SelectMany(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Skip(1))
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return Enumerable.Range(0, values.Length / 9).Select(t => values.Skip(9 * t).Take(9).ToArray()).ToList();
        }

        /// <summary>
        /// Writes a binary STL with the points given in frame (origin, X, Y, Z; the model's own
        /// frame when null), moved into positive space when translateToPositive is set.
        /// </summary>
        internal static void WriteStl(string path, List<double[]> triangles, double[][] frame, bool translateToPositive)
        {
            var points = triangles.Select(t => Enumerable.Range(0, 3).SelectMany(p =>
            {
                double[] v = t.Skip(3 * p).Take(3).ToArray();
                return frame == null ? v : new[] { 1, 2, 3 }.Select(axis => Vec.Dot(Vec.Sub(v, frame[0]), frame[axis]));
            }).ToArray()).ToList();
            if (translateToPositive)
            {
                double[] min = Enumerable.Range(0, 3).Select(k => points.Min(t => Math.Min(t[k], Math.Min(t[k + 3], t[k + 6])))).ToArray();
                points = points.Select(t => t.Select((v, i) => v - min[i % 3]).ToArray()).ToList();
            }

            using (var writer = new BinaryWriter(File.Create(path)))
            {
                byte[] header = new byte[80];
                Encoding.ASCII.GetBytes("binary STL written by the SolidWorks stand-in").CopyTo(header, 0);
                writer.Write(header);
                writer.Write((uint)points.Count);
                foreach (double[] t in points)
                {
                    double[] a = t.Take(3).ToArray(), b = t.Skip(3).Take(3).ToArray(), c = t.Skip(6).ToArray();
                    foreach (double v in Vec.Unit(Normal(a, b, c)).Concat(t))
                        writer.Write((float)v);
                    writer.Write((ushort)0);
                }
            }
        }

        private static double[] Normal(double[] a, double[] b, double[] c)
        {
            return Vec.Cross(Vec.Sub(b, a), Vec.Sub(c, a));
        }
    }

    internal static class Vec
    {
        internal static double[] Add(double[] a, double[] b) => a.Zip(b, (x, y) => x + y).ToArray();
        internal static double[] Sub(double[] a, double[] b) => a.Zip(b, (x, y) => x - y).ToArray();
        internal static double[] Scale(double[] a, double f) => a.Select(x => x * f).ToArray();
        internal static double Dot(double[] a, double[] b) => a.Zip(b, (x, y) => x * y).Sum();
        internal static double[] Cross(double[] a, double[] b) => new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        internal static double[] Unit(double[] a) => Scale(a, 1 / Math.Sqrt(Dot(a, a)));
    }
}
