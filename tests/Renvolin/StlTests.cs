/*
 * Writes a cube as binary STL and as text STL, then checks the triangle count, bounding box,
 * centre and sampled surface distances that the STL class reads from them. It also checks that
 * text files cut off mid-facet are refused. Cube builds the 12 triangles, and WriteBinary and
 * WriteText encode them in a per-test temp folder that Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Renvolin.Data;
using Xunit;

namespace Tests.Renvolin
{
    public class StlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "stl_" + Guid.NewGuid().ToString("N"));

        public StlTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        // The 12 triangles of a cube from (0,0,0) to (size,size,size).
        private static List<float[][]> Cube(float size)
        {
            // Corner i takes its x, y and z from bits 0, 1 and 2 of i, so i = 6 (binary 110) gives
            // (0, size, size).
            float[][] c = Enumerable.Range(0, 8).Select(i => new[] { (i & 1) * size, ((i >> 1) & 1) * size, ((i >> 2) & 1) * size }).ToArray();
            // Each face lists its four corners in order around it, and both of its triangles share
            // the diagonal from its first to its third corner.
            int[][] faces = { new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 } };
            var triangles = new List<float[][]>();
            foreach (int[] f in faces)
            {
                triangles.Add(new[] { c[f[0]], c[f[1]], c[f[2]] });
                triangles.Add(new[] { c[f[0]], c[f[2]], c[f[3]] });
            }
            return triangles;
        }

        private string WriteBinary(List<float[][]> triangles)
        {
            string path = Path.Combine(dir, "cube.stl");
            using (var w = new BinaryWriter(System.IO.File.Create(path)))
            {
                // Binary STL starts with an 80-byte header and a 4-byte facet count, then 50 bytes
                // per facet (normal, three vertices, 2-byte attribute), so 12 facets make 84 + 600
                // = 684 bytes.
                w.Write(new byte[80]);
                w.Write(triangles.Count);
                foreach (float[][] t in triangles)
                {
                    // Every normal is written as (0, 0, 1); the assertions look only at values
                    // derived from the vertices.
                    w.Write(0f); w.Write(0f); w.Write(1f);
                    foreach (float[] p in t) { w.Write(p[0]); w.Write(p[1]); w.Write(p[2]); }
                    w.Write((ushort)0);
                }
            }
            return path;
        }

        private string WriteText(List<float[][]> triangles)
        {
            var sb = new StringBuilder("solid cube\n");
            foreach (float[][] t in triangles)
            {
                sb.Append("facet normal 0 0 1\nouter loop\n");
                // The invariant culture keeps the decimal point a dot whatever the machine's
                // locale.
                foreach (float[] p in t) sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "vertex {0} {1} {2}\n", p[0], p[1], p[2]);
                sb.Append("endloop\nendfacet\n");
            }
            sb.Append("endsolid cube\n");
            string path = Path.Combine(dir, "cube_text.stl");
            System.IO.File.WriteAllText(path, sb.ToString());
            return path;
        }

        [Fact]
        public void BinaryCubeGivesItsBoxCentreAndSurfaceDistances()
        {
            var stl = new STL(WriteBinary(Cube(1f)));

            Assert.Equal(12, stl.listTriangleList.Count);
            // The box comes from the vertices: a size-1 cube spans 0 to 1 on each axis, and its
            // centre is the midpoint 0.5.
            Assert.Equal(new[] { 0f, 1f, 0f, 1f, 0f, 1f }, new[] { stl.xMin, stl.xMax, stl.yMin, stl.yMax, stl.zMin, stl.zMax });
            Vector3 centre = stl.getCenter();
            Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, new[] { centre.X, centre.Y, centre.Z });

            // Sampled surface points are measured from the origin: a unit cube's lie within sqrt(3) of it.
            stl.CalculateCoordArraystoRndPoints(200);
            Assert.Equal(200, stl.distances.Length);
            // The 1e-6 absorbs float rounding of the far corner's distance.
            Assert.All(stl.distances, d => Assert.InRange(d, 0, Math.Sqrt(3) + 1e-6));
        }

        [Fact]
        public void TextCubeIsReadLikeTheBinaryOne()
        {
            var stl = new STL(WriteText(Cube(2f)));

            Assert.Equal(12, stl.listTriangleList.Count);
            Assert.Equal(new[] { 0f, 2f, 0f, 2f, 0f, 2f }, new[] { stl.xMin, stl.xMax, stl.yMin, stl.yMax, stl.zMin, stl.zMax });
        }

        [Fact]
        public void TruncatedTextFileFailsToLoad()
        {
            string path = WriteText(Cube(2f));
            string text = System.IO.File.ReadAllText(path);

            // Cut before a facet's endloop, and between the last facet's endloop and endfacet.
            System.IO.File.WriteAllText(path, text.Substring(0, text.IndexOf("endloop", text.Length / 2)));
            Assert.ThrowsAny<Exception>(() => new STL(path));
            System.IO.File.WriteAllText(path, text.Substring(0, text.LastIndexOf("endfacet")));
            Assert.ThrowsAny<Exception>(() => new STL(path));
        }
    }
}
