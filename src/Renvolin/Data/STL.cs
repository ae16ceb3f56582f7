/*
 * Loads a triangle mesh from binary or ASCII STL, keeps its axis-aligned bounding box and samples
 * random surface points for shape measures. Load fills listTriangleList, records the file's write
 * time for changedOnDisk, and calls UpdateBoundingBox, whose min and max fields feed getCenter,
 * CenterXY, copySTL and MakeBoundingBoxSTLBasedOnCurrent. CalculateCoordArraystoRndPoints is the
 * sampling path: it draws points with area-weighted probability into pointsList, converts each to
 * spherical coordinates about the origin, and publishes their radii in distances. pointsList keeps
 * growing across calls until ClearPointsList empties it.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static Renvolin.STLAlgorithms.GwPoleAxisClusterAndCOMOperations;

namespace Renvolin.Data
{
    public class STL : ThreeDModel
    {
        /// <summary>
        /// Stays "Unknown" until Load replaces it with the file name, extension included.
        /// </summary>
        public string name = "Unknown";
        public string filename = "";
        /// <summary>
        /// Load replaces this with a new list, while copySTL hands the same list object to the
        /// copy.
        /// </summary>
        public List<STLTriangle> listTriangleList;
        /// <summary>
        /// Sampled surface points, appended by GeneateRandomPoints and emptied only by
        /// ClearPointsList.
        /// </summary>
        private List<Vector3> pointsList = new List<Vector3>();
        private List<double> areaList = new List<double>();
        public Vector3 center;
        /// <summary>
        /// Last write time in ticks, captured by Load and resetModifiedDate and compared by
        /// changedOnDisk.
        /// </summary>
        private long lastModified;
        public STL() { }
        public bool outside = false;
        private double[] thetaAngles;

        /// <summary>
        /// Any read failure surfaces from this constructor as the wrapped exception thrown by Load.
        /// </summary>
        public STL(string rubricItemStlPath)
        {
            Load(rubricItemStlPath);
        }

        /// <summary>
        /// Radius of each sampled point, in pointsList order, set by
        /// CalculateCoordArraystoRndPoints.
        /// </summary>
        public double[] distances { get; private set; }
        /// <summary>
        /// Sum of all triangle areas, set by GeneateRandomPoints.
        /// </summary>
        public double totalSurfaceArea { get; private set; }
        public double[] ThetaAngles
        {
            get
            {
                return thetaAngles;
            }
            set
            {
                thetaAngles = value;
            }
        }

        /// <summary>
        /// The copy is placed past the original along y by the bounding-box height plus 5, so with
        /// yMin 0 and yMax 10 its Position.y is the original's plus 15. The triangle list is shared
        /// rather than duplicated, so editing triangles through either model changes both; the copy
        /// starts unselected with no sampled points.
        /// </summary>
        public STL copySTL()
        {
            STL copiedStl = new STL();
            copiedStl.filename = this.filename;
            copiedStl.name = this.name;
            copiedStl.lastModified = this.lastModified;
            copiedStl.listTriangleList = this.listTriangleList;
            copiedStl.Position.x = this.Position.x;
            copiedStl.Position.y = this.Position.y + 5 + this.yMax - this.yMin;
            copiedStl.Position.z = this.Position.z;
            copiedStl.Scale.x = this.Scale.x;
            copiedStl.Scale.y = this.Scale.y;
            copiedStl.Scale.z = this.Scale.z;
            copiedStl.Rotation.x = this.Rotation.x;
            copiedStl.Rotation.y = this.Rotation.y;
            copiedStl.Rotation.z = this.Rotation.z;
            copiedStl.Selected = false;
            return copiedStl;
        }



        /// <summary>
        /// Chooses a triangle with probability proportional to its area, then a point inside it.
        /// Each triangle first gets its area and the sum of all areas before it, so triangle i
        /// covers the interval from its runnningAreaTotal to that value plus its area.
        /// </summary>
        internal void GeneateRandomPoints(int numpointTouse)
        {
            ////https://cs.stackexchange.com/a/67755
            double runnningAreaTotal = 0;
            foreach (STLTriangle tri in this.listTriangleList)
            {
                tri.CalculateTrianglesArea();
                tri.runnningAreaTotal = runnningAreaTotal;
                runnningAreaTotal += tri.area;
            }
            totalSurfaceArea = runnningAreaTotal;

            Random rnd = new Random();

            for (int i = 0; i < numpointTouse; i++)
            {
                double randomNumber = rnd.NextDouble() * runnningAreaTotal;//generate random number between 0 and total area

                // With areas 2, 3 and 5 the start offsets are 0, 2 and 5 and the total is 10; a
                // draw of 4.2 first meets 5 at index 2, and the decrement below gives index 1, the
                // triangle covering 2 to 5. The first offset is 0, which no draw exceeds, so a
                // found index is at least 1.
                int index = this.listTriangleList.FindIndex(p => p.runnningAreaTotal > randomNumber); //find the first index of a triangle where its totalArea is greater than the generated random number
                // No offset exceeds a draw that falls in the last triangle's interval, so Count
                // steps back to the last index. With no triangles and a positive count, index ends
                // at -1 and ElementAt throws.
                if (index == -1)
                {//if no index found use the last one (worst case scenario)
                    index = this.listTriangleList.Count();
                }
                index--; //our comparison operation is greater than so go back one index to get correct answer
                Vector3 generatedpoint = (this.listTriangleList.ElementAt(index)).GetRandomPoint(rnd.NextDouble(), rnd.NextDouble());

                this.pointsList.Add(generatedpoint);
            }
        }


        /// <summary>
        /// True whenever the file's current write time differs from the one recorded by Load or
        /// resetModifiedDate, earlier or later.
        /// </summary>
        public bool changedOnDisk()
        {
            DateTime lastWriteTime = File.GetLastWriteTime(this.filename);
            return !(this.lastModified == lastWriteTime.Ticks);
        }

        /// <summary>
        /// Takes the current write time as the new baseline, so changedOnDisk returns false until
        /// the next write.
        /// </summary>
        public void resetModifiedDate()
        {
            DateTime lastWriteTime = File.GetLastWriteTime(this.filename);
            this.lastModified = lastWriteTime.Ticks;
        }

        /// <summary>
        /// Reads binary STL when the file size matches its declared triangle count and ASCII
        /// otherwise, then refreshes name and bounding box. Any failure, including one from
        /// LoadText, is rethrown as one Exception naming the file, with the cause as inner
        /// exception.
        /// </summary>
        public void Load(string file)
        {
            // A fresh list means a reload replaces the old triangles instead of adding to them.
            this.listTriangleList = new List<STLTriangle>();
            this.filename = file;
            FileStream stream = null;
            try
            {
                DateTime lastWriteTime = File.GetLastWriteTime(this.filename);
                this.lastModified = lastWriteTime.Ticks;
                stream = File.OpenRead(file);
                Byte[] header = new Byte[80];
                // Skips the 80-byte header; a file shorter than 84 bytes fails here or on the
                // count read and surfaces through the catch.
                ReadArray(stream, header);
                BinaryReader reader = new BinaryReader(stream);
                Int32 num_of_triangles = reader.ReadInt32();
                // Binary layout is an 84-byte preamble plus 50 bytes per triangle (twelve 4-byte
                // floats and a 2-byte attribute), so 2 triangles need exactly 184 bytes; any other
                // length is parsed as text.
                if (stream.Length != 84 + num_of_triangles * 50)
                {
                    // Closed first so the file is not held open while LoadText reads it again.
                    stream.Close();
                    LoadText(file);
                }
                else
                {
                    for (int i = 0; i < num_of_triangles; i++)
                    {
                        STLTriangle tri = new STLTriangle();
                        tri.normal = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                        tri.p1 = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                        tri.p2 = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                        tri.p3 = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                        // Rescaled to unit length; a zero normal gives NaN components, which this
                        // binary path keeps.
                        tri.normal = Vector3.Normalize(tri.normal);
                        listTriangleList.Add(tri);
                        reader.ReadUInt16(); // File attributes, should be zero
                    }

                    reader.Close();
                    stream.Close();
                }

                FileInfo fileInfo = new System.IO.FileInfo(file);
                name = fileInfo.Name;
                UpdateBoundingBox();
            }
            catch (Exception e)
            {
                throw new Exception("Could not read the STL file " + file, e);
            }
            finally
            {
                // Also runs when reading is interrupted by an exception; closing an already closed
                // stream has no effect.
                if (stream != null)
                    stream.Close();
            }
        }


        /// <summary>
        /// Coordinates are about the origin, not about center. r must come first because theta
        /// divides by it; theta = acos(Z/r) lies in [0, π] and phi = atan(Y/X) + π/2 lies in [0,
        /// π], so (1,1,z) and (-1,-1,z) share a phi. A point at the origin gets NaN theta, and X =
        /// Y = 0 gives NaN phi.
        /// </summary>
        internal void GetCoordinatesOfEachPoint()
        {

            double referenceAngle = Math.PI / 2;
            foreach (Vector3 pt in this.pointsList)
            {
                pt.r = Math.Sqrt(pt.X * pt.X + pt.Y * pt.Y + pt.Z * pt.Z);
                pt.phi = Math.Atan(pt.Y / pt.X) + referenceAngle;
                pt.theta = Math.Acos(pt.Z / pt.r);
            }
        }
        /// <summary>
        /// Runs the steps in dependency order: refresh center, append new samples, compute
        /// coordinates for every point in pointsList, then copy radii into distances. Points left
        /// from an earlier call without ClearPointsList appear again in distances.
        /// </summary>
        internal void CalculateCoordArraystoRndPoints(int numpointsToUse)
        {
            getCenter();
            GeneateRandomPoints(numpointsToUse);
            GetCoordinatesOfEachPoint();
            this.distances = pointsList.Select(o => o.r).ToArray();
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Shifts Position so the box's x and y midpoint lands on the target: with xMin 2, xMax 6
        /// and x 10, Position.x grows by 6. The box fields are unchanged, so repeating the call
        /// adds the offset again.
        /// </summary>
        public void CenterXY(float x, float y)
        {
            Position.x += x - 0.5f * (xMax + xMin);
            Position.y += y - 0.5f * (yMax + yMin);
        }

        /// <summary>
        /// Midpoint of the last UpdateBoundingBox result, also stored in center; Position plays no
        /// part.
        /// </summary>
        public override Vector3 getCenter()
        {
            center = new Vector3(0.5f * (this.xMin + xMax), 0.5f * (this.yMin + yMax), 0.5f * (this.zMin + zMax));
            return center;
        }

        /// <summary>
        /// With no triangles the minimums stay at float.MaxValue and the maximums at
        /// float.MinValue.
        /// </summary>
        public void UpdateBoundingBox()
        {
            this.xMin = this.yMin = this.zMin = float.MaxValue;
            this.xMax = this.yMax = this.zMax = float.MinValue;
            foreach (STLTriangle t in this.listTriangleList)
            {
                includePoint(ref t.p1);
                includePoint(ref t.p2);
                includePoint(ref t.p3);
            }
        }

        private void includePoint(ref Vector3 v)
        {
            float x = v.X; float y = v.Y; float z = v.Z;
            this.xMin = Math.Min(this.xMin, x);
            this.xMax = Math.Max(this.xMax, x);
            this.yMin = Math.Min(this.yMin, y);
            this.yMax = Math.Max(this.yMax, y);
            this.zMin = Math.Min(this.zMin, z);
            this.zMax = Math.Max(this.zMax, z);
        }


        /// <summary>
        /// Builds a new STL of 12 triangles, two per face, forming a box with one corner at the
        /// origin and this mesh's x, y and z extents: same size, not same location. The new model's
        /// bounding-box fields are not computed and its name stays "Unknown".
        /// </summary>
        internal STL MakeBoundingBoxSTLBasedOnCurrent()
        {
            
            UpdateBoundingBox();
            STL boundingbox = new STL();
            float height = this.zMax - this.zMin;
            float linglength = this.yMax - this.yMin;
            float width = this.xMax - this.xMin;
            Vector3 p0 = new Vector3(0, 0, 0), p1 = new Vector3(width, 0, 0), p2 = new Vector3(width, linglength, 0), p3 = new Vector3(0, linglength, 0),
                p4 = new Vector3(0, 0, height), p5 = new Vector3(width, 0, height), p6 = new Vector3(width, linglength, height), p7 = new Vector3(0, linglength, height);
            boundingbox.listTriangleList = new List<STLTriangle>{
            new STLTriangle( p0, p1, p2 ), new STLTriangle(p0, p3, p2),
            new STLTriangle( p4, p5, p6 ), new STLTriangle(p4, p7, p6),
            new STLTriangle( p0, p4, p1 ), new STLTriangle(p4, p5, p1),
            new STLTriangle( p3, p7, p2 ), new STLTriangle(p7, p6, p2),
            new STLTriangle( p0, p3, p7 ), new STLTriangle(p7, p4, p0),
            new STLTriangle( p1, p5, p6 ), new STLTriangle(p6, p2, p1)
            };

            return boundingbox;
        }

        internal void ClearPointsList()
        {
            this.pointsList.Clear();
        }

        /// <summary>
        /// Returns false for any NaN or infinite component, true otherwise.
        /// </summary>
        private bool AssertVector3NotNaN(Vector3 v)
        {
            if (float.IsNaN(v.X) || float.IsNaN(v.Y) || float.IsNaN(v.Z))
            {
                return false;
            }
            else if (float.IsInfinity(v.X) || float.IsInfinity(v.Y) || float.IsInfinity(v.Z))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the squared distance exceeds 1e-8, that is, points more than 1e-4 apart;
        /// points 0.00005 apart give 2.5e-9 and fail.
        /// </summary>
        private bool AssertMinDistance(Vector3 a, Vector3 b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            double dz = a.Z - b.Z;
            return dx * dx + dy * dy + dz * dz > 1e-8;
        }

        /// <summary>
        /// Finds keywords rather than tokenising: a facet's normal is the text between "normal" and
        /// "outer loop", and each vertex is the text after "vertex" up to the next "vertex" or
        /// "endloop". Triangles with a NaN or infinite value (a zero normal turns NaN when
        /// normalized) or with two vertices within 1e-4 are dropped silently. It appends, so Load
        /// must reset the list first.
        /// </summary>
        private void LoadText(string file)
        {
            string input = File.ReadAllText(file);
            int pos = 0;
            while ((pos = input.IndexOf("facet", pos)) > 0)
            {
                STLTriangle tri = new STLTriangle();
                int end = input.IndexOf("endfacet", pos + 5);
                // One facet with no closing "endfacet" aborts the whole load.
                if (end < 0)
                    throw new Exception("Format error");
                int fnstart = input.IndexOf("normal", pos) + 6;
                int vstart = input.IndexOf("outer loop", fnstart);
                String fn = input.Substring(fnstart, vstart - fnstart);
                tri.normal = ExtractVector(fn);
                tri.normal = Vector3.Normalize(tri.normal);
                vstart += 10;
                int vpos = input.IndexOf("vertex", vstart) + 6;
                int vend = input.IndexOf("vertex", vpos);
                String v1 = input.Substring(vpos, vend - vpos);
                tri.p1 = ExtractVector(v1);
                // Steps past "vertex" and one following character so the next search finds the
                // third keyword, not this one.
                vend += 7;
                vpos = input.IndexOf("vertex", vend);
                String v2 = input.Substring(vend, vpos - vend);
                tri.p2 = ExtractVector(v2);
                vpos += 7;
                vend = input.IndexOf("endloop", vpos);
                String v3 = input.Substring(vpos, vend - vpos);
                tri.p3 = ExtractVector(v3);
                // Jumps past the 8-character "endfacet" so the next search cannot match the
                // "facet" inside it.
                pos = end + 8;

                // assert that vectors are not NaN
                if (AssertVector3NotNaN(tri.normal) && AssertVector3NotNaN(tri.p1) &&
                    AssertVector3NotNaN(tri.p2) && AssertVector3NotNaN(tri.p3) &&
                    AssertMinDistance(tri.p1, tri.p2) && AssertMinDistance(tri.p1, tri.p3) &&
                    AssertMinDistance(tri.p2, tri.p3))
                {
                    listTriangleList.Add(tri);
                }
            }
        }

        /// <summary>
        /// Reads three space-separated floats in en-US format, so "1.5 -2 3e1" gives (1.5, -2, 30).
        /// Fewer than three tokens throws, while a token that does not parse is left as 0 because
        /// the TryParse results are ignored.
        /// </summary>
        private Vector3 ExtractVector(string s)
        {
            CultureInfo invariantCulture = new CultureInfo("en-US");
            Vector3 v = new Vector3();
            s = s.Trim();
            int pos = s.IndexOf(' ');
            if (pos < 0)
                throw new Exception("Format error");
            float.TryParse(s.Substring(0, pos), System.Globalization.NumberStyles.Float, invariantCulture, out v.X);
            s = s.Substring(pos).Trim();
            pos = s.IndexOf(' ');
            if (pos < 0)
                throw new Exception("Format error");
            float.TryParse(s.Substring(0, pos), System.Globalization.NumberStyles.Float, invariantCulture, out v.Y);
            s = s.Substring(pos).Trim();
            float.TryParse(s, System.Globalization.NumberStyles.Float, invariantCulture, out v.Z);
            return v;
        }


        /// <summary>
        /// Calls Read repeatedly because a stream may return fewer bytes than asked; throws
        /// EndOfStreamException if the stream ends before the array is full.
        /// </summary>
        public void ReadArray(System.IO.Stream stream, byte[] data)
    {
        int offset = 0;
        int remaining = data.Length;
        while (remaining > 0)
        {
            int read = stream.Read(data, offset, remaining);
            if (read <= 0)
                throw new EndOfStreamException
                    (String.Format("End of stream reached with {0} bytes left to read", remaining));
            remaining -= read;
            offset += read;
        }
    }



}
}
