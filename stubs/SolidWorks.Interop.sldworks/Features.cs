// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): SolidWorks is a CAD host that
// cannot run here. The feature tree, sketches, selections, coordinate systems and drawing views
// of an open document, answered from its JSON description.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    /// <summary>
    /// One entry of a feature list (the tree or a feature's sub-features).
    /// </summary>
    public class Feature
    {
        private readonly ModelDoc2 doc;
        private readonly List<FeatureData> list;
        private readonly int index;

        private Feature(ModelDoc2 doc, List<FeatureData> list, int index)
        {
            this.doc = doc;
            this.list = list;
            this.index = index;
        }

        internal static Feature At(ModelDoc2 doc, List<FeatureData> list, int index)
        {
            return list != null && index < list.Count ? new Feature(doc, list, index) : null;
        }

        private FeatureData Data => list[index];

        public string Name => Data.Name;
        public string CreatedBy => Data.CreatedBy ?? "";
        public string DateCreated => Data.DateCreated ?? "";
        public string DateModified => Data.DateModified ?? "";

        public string GetTypeName2()
        {
            return Data.Type;
        }

        public string GetTypeName()
        {
            return Data.TypeName ?? Data.Type;
        }

        /// <summary>
        /// Suppressed in the active configuration: suppressed in the description or named in the
        /// configuration's "suppressed" list. Only the active configuration is described.
        /// </summary>
        public object IsSuppressed2(int config_opt, object config_names)
        {
            return new[] { Data.Suppressed || doc.active.Suppressed.Contains(Data.Name) };
        }

        public object GetNextFeature()
        {
            return At(doc, list, index + 1);
        }

        public Feature IGetFirstSubFeature()
        {
            return At(doc, Data.SubFeatures, 0);
        }

        public Feature IGetNextSubFeature()
        {
            return At(doc, list, index + 1);
        }

        public object GetSpecificFeature2()
        {
            if (Data.Sketch != null)
                return new Sketch(Data.Sketch);
            return Data.Sensor != null ? new Sensor(Data.Sensor) : null;
        }

        public string GetNameForSelection(out string type)
        {
            type = Data.Type == "CoordSys" ? "COORDSYS" : "BODYFEATURE";
            return Data.Name;
        }
    }

    public class Sketch
    {
        private readonly SketchData data;

        internal Sketch(SketchData data)
        {
            this.data = data;
        }

        public SketchRelationManager RelationManager => new SketchRelationManager(data.Relations);

        /// <summary>A swConstrainedStatus_e value: 2 under, 3 fully, 4 over defined.</summary>
        public int GetConstrainedStatus()
        {
            return data.Status;
        }

        public object GetSketchSegments()
        {
            return data.Segments == 0 ? null : Enumerable.Range(0, data.Segments).Select(i => (object)new SketchSegment()).ToArray();
        }
    }

    public class SketchRelationManager
    {
        private readonly int relations;

        internal SketchRelationManager(int relations)
        {
            this.relations = relations;
        }

        /// <summary>The description counts all relations only (swAll).</summary>
        public int GetRelationsCount(int filter)
        {
            return filter == (int)swSketchRelationFilterType_e.swAll ? relations : 0;
        }
    }

    /// <summary>A sketch segment; callers only count them.</summary>
    public class SketchSegment
    {
    }

    public class Sensor
    {
        private readonly SensorData data;

        internal Sensor(SensorData data)
        {
            this.data = data;
        }

        public int SensorType => data.Type;

        public void UpdateSensor()
        {
        }

        public bool GetSensorValue(out double value, out string units)
        {
            value = data.Value;
            units = data.Units;
            return true;
        }
    }

    /// <summary>
    /// 3D sketch points. The first Insert3DSketch opens a sketch, the next closes it and adds it
    /// to the feature tree; points can only be made while a sketch is open.
    /// </summary>
    public class SketchManager
    {
        private readonly ModelDoc2 doc;
        private bool sketchOpen;

        internal SketchManager(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public void Insert3DSketch(bool updateEditRebuild)
        {
            sketchOpen = !sketchOpen;
            if (!sketchOpen)
                doc.AddFeature("3DSketch", "3DProfileFeature");
        }

        public SketchPoint CreatePoint(double x, double y, double z)
        {
            return sketchOpen ? new SketchPoint(doc, new[] { x, y, z }) : null;
        }
    }

    public class SketchPoint
    {
        private readonly ModelDoc2 doc;
        private readonly double[] point;

        internal SketchPoint(ModelDoc2 doc, double[] point)
        {
            this.doc = doc;
            this.point = point;
        }

        /// <summary>Selects the point with the mark of data (0 without data).</summary>
        public bool Select4(bool append, SelectData data)
        {
            if (!append)
                doc.selection.Clear();
            doc.selection.Add(new KeyValuePair<int, double[]>(data?.Mark ?? 0, point));
            return true;
        }
    }

    public class SelectionMgr
    {
        public SelectData CreateSelectData()
        {
            return new SelectData();
        }
    }

    public class SelectData
    {
        public int Mark { get; set; }
    }

    public class FeatureManager
    {
        private readonly ModelDoc2 doc;

        internal FeatureManager(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Adds a coordinate system from the selected points: mark 1 the origin, mark 2 a point on
        /// the X axis, mark 4 a point giving the Y direction; Z completes a right-handed frame.
        /// Missing selections fall back to the model's origin and axes.
        /// </summary>
        public Feature InsertCoordinateSystem(bool xFlipped, bool yFlipped, bool zFlipped)
        {
            double[] origin = doc.Selected(1) ?? new double[3];
            double[] x = Vec.Unit(Vec.Sub(doc.Selected(2) ?? Vec.Add(origin, new double[] { 1, 0, 0 }), origin));
            double[] y = Vec.Sub(doc.Selected(4) ?? Vec.Add(origin, new double[] { 0, 1, 0 }), origin);
            y = Vec.Unit(Vec.Sub(y, Vec.Scale(x, Vec.Dot(y, x))));
            FeatureData feature = doc.AddFeature("Coordinate System", "CoordSys");
            doc.coordinateSystems[feature.Name] = new[] { origin, x, y, Vec.Cross(x, y) };
            return Feature.At(doc, doc.features, doc.features.Count - 1);
        }
    }

    /// <summary>
    /// A drawing view from the description's "views" list (the first, as in SolidWorks, the sheet).
    /// </summary>
    public class View
    {
        private readonly List<ViewData> list;
        private readonly int index;

        private View(List<ViewData> list, int index)
        {
            this.list = list;
            this.index = index;
        }

        internal static View At(List<ViewData> list, int index)
        {
            return list != null && index < list.Count ? new View(list, index) : null;
        }

        private ViewData Data => list[index];

        public string Name => Data.Name;
        /// <summary>A swDrawingViewTypes_e value.</summary>
        public int Type => Data.Type;
        public MathTransform ModelToViewTransform => new MathTransform(Data.Transform);

        public object GetNextView()
        {
            return At(list, index + 1);
        }

        public int GetAnnotationCount()
        {
            return Data.Annotations;
        }

        public string GetReferencedModelName()
        {
            return Data.Model ?? "";
        }
    }

    /// <summary>
    /// ArrayData: 16 doubles, the 3x3 rotation, the translation, the scale and three unused.
    /// </summary>
    public class MathTransform
    {
        private readonly double[] data = new double[16];

        internal MathTransform(double[] values)
        {
            values.CopyTo(data, 0);
            if (values.Length <= 12)
                data[12] = 1;
        }

        public object ArrayData => data.ToArray();
    }
}
