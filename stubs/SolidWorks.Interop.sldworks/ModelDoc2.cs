// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): SolidWorks is a CAD host that
// cannot run here. The open document and what it answers from its JSON description.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface PartDoc
    {
        object GetBodies2(int bodyType, bool visibleOnly);
    }

    public interface AssemblyDoc
    {
        InterferenceDetectionMgr InterferenceDetectionManager { get; }
        int GetExplodedViewCount2(string configName);
    }

    public interface DrawingDoc
    {
        object GetFirstView();
    }

    public class ModelDoc2 : PartDoc, AssemblyDoc, DrawingDoc
    {
        private readonly SldWorks app;
        private readonly string path;
        internal readonly JObject description;
        internal readonly swDocumentTypes_e docType;
        private readonly string[] configurationNames;
        internal string activeConfiguration;
        /// <summary>The description as the active configuration sees it.</summary>
        internal Description active;
        /// <summary>The feature tree: the description's, plus the sketches and coordinate systems added while open.</summary>
        internal readonly List<FeatureData> features;
        internal readonly List<KeyValuePair<int, double[]>> selection = new List<KeyValuePair<int, double[]>>();
        /// <summary>Coordinate systems added while open, by name: origin, X, Y and Z axis.</summary>
        internal readonly Dictionary<string, double[][]> coordinateSystems = new Dictionary<string, double[][]>();
        private readonly Dictionary<int, string> stringPreferences = new Dictionary<int, string>();

        internal ModelDoc2(SldWorks app, string path, JObject description)
        {
            this.app = app;
            this.path = path;
            this.description = description;
            docType = (swDocumentTypes_e)Enum.Parse(typeof(swDocumentTypes_e), "swDoc" + (string)description["type"], true);
            // A referenced mesh is kept by full path, so that a copy saved elsewhere still finds it.
            foreach (JObject part in new[] { description }.Concat(description["configurations"]?.OfType<JObject>() ?? Enumerable.Empty<JObject>()))
            {
                if (part["mesh"] != null)
                    part["mesh"] = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), (string)part["mesh"]));
            }
            // A drawing view names its model by full path, as SolidWorks does; the description gives it
            // relative to the drawing.
            foreach (JObject view in description["views"]?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                if (view["model"] != null)
                    view["model"] = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), (string)view["model"]));
            }
            configurationNames = description["configurations"]?.Select(c => (string)c["name"]).ToArray() ?? new[] { "Default" };
            features = description["features"]?.ToObject<List<FeatureData>>() ?? new List<FeatureData>();
            if (!ShowConfiguration2((string)description["activeConfiguration"] ?? configurationNames[0]))
                ShowConfiguration2(configurationNames[0]);
            Extension = new ModelDocExtension(this);
            SketchManager = new SketchManager(this);
            FeatureManager = new FeatureManager(this);
            ConfigurationManager = new ConfigurationManager(this);
        }

        /// <summary>
        /// The description with the fields of the named configuration laid over it.
        /// </summary>
        internal Description DescriptionFor(string configName)
        {
            var merged = (JObject)description.DeepClone();
            var config = description["configurations"]?.FirstOrDefault(c => string.Equals((string)c["name"], configName, StringComparison.OrdinalIgnoreCase));
            if (config != null)
                merged.Merge(config, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            return merged.ToObject<Description>();
        }

        public SummaryInfoFields SummaryInfo => new SummaryInfoFields(description["summary"] as JObject, path);
        public ModelDocExtension Extension { get; }
        public SketchManager SketchManager { get; }
        public FeatureManager FeatureManager { get; }
        public ConfigurationManager ConfigurationManager { get; }
        /// <summary>
        /// Each read gives a new manager that holds no selections, because the stub keeps them in
        /// the document's own selection list. In SolidWorks the selection manager is the place
        /// where the selections are kept and queried.
        /// </summary>
        public object SelectionManager => new SelectionMgr();

        /// <summary>
        /// Nothing is rebuilt and the result is always true, whereas SolidWorks rebuilds the model
        /// and reports false when the rebuild fails.
        /// </summary>
        public bool ForceRebuild3(bool topOnly)
        {
            return true;
        }

        public object GetConfigurationNames()
        {
            return configurationNames.ToArray();
        }

        /// <summary>
        /// Makes the named configuration active (names compared without case); false when there is none.
        /// </summary>
        public bool ShowConfiguration2(string configurationName)
        {
            string name = configurationNames.FirstOrDefault(n => string.Equals(n, configurationName, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return false;
            activeConfiguration = name;
            active = DescriptionFor(name);
            return true;
        }

        public object FirstFeature()
        {
            return Feature.At(this, features, 0);
        }

        /// <summary>
        /// An empty body in this stub. In SolidWorks this call switches whether sketch entities are
        /// written straight to the database, which skips snapping and inferencing.
        /// </summary>
        public void SetAddToDB(bool addToDB)
        {
        }

        public void ClearSelection2(bool all)
        {
            selection.Clear();
        }

        internal double[] Selected(int mark)
        {
            return selection.LastOrDefault(s => s.Key == mark).Value;
        }

        internal FeatureData AddFeature(string baseName, string type)
        {
            var feature = new FeatureData { Name = baseName + (features.Count(f => f.Type == type) + 1), Type = type };
            features.Add(feature);
            return feature;
        }

        // The view and the zoom only matter to a picture, and the pictures written here are blank.
        public void ShowNamedView2(string viewName, int viewId)
        {
        }

        public void ViewZoomtofit2()
        {
        }

        public bool SaveAs(string newName)
        {
            return Save(newName, out int errors);
        }

        /// <summary>
        /// Saves by extension: .stl a binary mesh of the geometry in the save-as coordinate system,
        /// .jpg a blank picture, .sldprt/.sldasm/.slddrw the description with the features added.
        /// </summary>
        internal bool Save(string newName, out int errors)
        {
            errors = 0;
            string extension = Path.GetExtension(newName).ToLowerInvariant();
            if (extension == ".stl")
            {
                List<double[]> triangles = Geometry.Triangles(active);
                if (triangles.Count == 0)
                {
                    errors = 1;
                    return false;
                }
                stringPreferences.TryGetValue((int)swUserPreferenceStringValue_e.swFileSaveAsCoordinateSystem, out string frameName);
                coordinateSystems.TryGetValue(frameName ?? "", out double[][] frame);
                app.toggles.TryGetValue((int)swUserPreferenceToggle_e.swSTLDontTranslateToPositive, out bool dontTranslate);
                Geometry.WriteStl(newName, triangles, frame, !dontTranslate);
            }
            else if (extension == ".jpg")
            {
                using (var image = new Bitmap(320, 240))
                {
                    using (var graphics = Graphics.FromImage(image))
                        graphics.Clear(Color.White);
                    image.Save(newName, ImageFormat.Jpeg);
                }
            }
            else if (extension == ".sldprt" || extension == ".sldasm" || extension == ".slddrw")
            {
                var copy = (JObject)description.DeepClone();
                copy["type"] = extension == ".sldprt" ? "part" : extension == ".sldasm" ? "assembly" : "drawing";
                copy["activeConfiguration"] = activeConfiguration;
                copy["features"] = JArray.FromObject(features, JsonSerializer.Create(new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore
                }));
                File.WriteAllText(newName, copy.ToString());
            }
            else
            {
                errors = 1;
                return false;
            }
            return true;
        }

        internal void SetStringPreference(int preference, string value)
        {
            stringPreferences[preference] = value;
        }

        /// <summary>
        /// Solid bodies as the description counts them; no other kind of body is described.
        /// </summary>
        public object GetBodies2(int bodyType, bool visibleOnly)
        {
            // visibleOnly is ignored here, so hidden bodies count too, while SolidWorks leaves
            // hidden bodies out when it is true.
            int count = bodyType == (int)swBodyType_e.swSolidBody ? active.Bodies : 0;
            return count == 0 ? null : Enumerable.Range(0, count).Select(i => (object)new Body2()).ToArray();
        }

        public InterferenceDetectionMgr InterferenceDetectionManager => new InterferenceDetectionMgr(active.Interferences);

        public int GetExplodedViewCount2(string configName)
        {
            return DescriptionFor(configName).ExplodedViews;
        }

        public object GetFirstView()
        {
            return View.At(active.Views, 0);
        }
    }

    /// <summary>
    /// ModelDoc2.SummaryInfo[field]: the description's "summary" entry named after the field
    /// (swSumInfoTitle -> "title"). A missing date is the file's own date.
    /// </summary>
    public class SummaryInfoFields
    {
        private readonly JObject summary;
        private readonly string path;

        internal SummaryInfoFields(JObject summary, string path)
        {
            this.summary = summary;
            this.path = path;
        }

        public string this[int field]
        {
            get
            {
                if (!Enum.IsDefined(typeof(swSummInfoField_e), field))
                    return "";
                string name = ((swSummInfoField_e)field).ToString().Substring("swSumInfo".Length);
                string value = (string)summary?.GetValue(name, StringComparison.OrdinalIgnoreCase);
                if (value == null && name.EndsWith("Date"))
                    value = (name == "CreateDate" ? File.GetCreationTime(path) : File.GetLastWriteTime(path)).ToString("yyyy-MM-dd HH:mm:ss");
                return value ?? "";
            }
        }
    }

    public class ModelDocExtension
    {
        private readonly ModelDoc2 doc;

        internal ModelDocExtension(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public MassProperty CreateMassProperty()
        {
            return new MassProperty(doc.active.Mass, doc.active.Units);
        }

        /// <summary>
        /// The document's unit system (swUnitSystem_e) from the description; no other option is described.
        /// </summary>
        public int GetUserPreferenceInteger(int userPreference, int userPreferenceOption)
        {
            return userPreference == (int)swUserPreferenceIntegerValue_e.swUnitSystem ? doc.active.Units : 0;
        }

        public bool SetUserPreferenceString(int userPreference, int userPreferenceOption, string value)
        {
            doc.SetStringPreference(userPreference, value);
            return true;
        }

        public bool SaveAs(string name, int version, int options, object exportData, ref int errors, ref int warnings)
        {
            // version, options and exportData are ignored, warnings is always 0, and any failure
            // gives errors 1. SolidWorks fills errors and warnings with swFileSaveError_e and
            // swFileSaveWarning_e flags.
            warnings = 0;
            return doc.Save(name, out errors);
        }
    }

    /// <summary>
    /// Mass properties of the active configuration. The description holds them in system units
    /// (kg, m); with UseSystemUnits off they are given in the document's units (custom as MKS).
    /// </summary>
    public class MassProperty
    {
        private readonly MassData data;
        private readonly double lengthUnit;
        private readonly double massUnit;

        internal MassProperty(MassData data, int units)
        {
            this.data = data;
            lengthUnit = units == (int)swUnitSystem_e.swUnitSystem_CGS ? 100 : units == (int)swUnitSystem_e.swUnitSystem_MMGS ? 1000
                : units == (int)swUnitSystem_e.swUnitSystem_IPS ? 1 / 0.0254 : 1;
            massUnit = units == (int)swUnitSystem_e.swUnitSystem_CGS || units == (int)swUnitSystem_e.swUnitSystem_MMGS ? 1000
                : units == (int)swUnitSystem_e.swUnitSystem_IPS ? 1 / 0.45359237 : 1;
        }

        public bool UseSystemUnits { get; set; } = true;

        private double Length(int power) => UseSystemUnits ? 1 : Math.Pow(lengthUnit, power);
        private double MassUnit => UseSystemUnits ? 1 : massUnit;
        private static double[] Scaled(double[] values, double factor) => values.Select(v => v * factor).ToArray();

        public double Mass => data.Mass * MassUnit;
        public double Volume => data.Volume * Length(3);
        public double Density => data.Density * MassUnit / Length(3);
        public double SurfaceArea => data.SurfaceArea * Length(2);
        public object CenterOfMass => Scaled(data.CenterOfMass, Length(1));
        public object PrincipleMomentsOfInertia => Scaled(data.PrincipalMoments, MassUnit * Length(2));

        public object get_PrincipleAxesOfInertia(int axis)
        {
            return Scaled(data.PrincipalAxes[axis], 1);
        }
    }

    public class ConfigurationManager
    {
        private readonly ModelDoc2 doc;

        internal ConfigurationManager(ModelDoc2 doc)
        {
            this.doc = doc;
        }

        public Configuration ActiveConfiguration => new Configuration(doc.activeConfiguration);
    }

    public class Configuration
    {
        internal Configuration(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class InterferenceDetectionMgr
    {
        private readonly int count;

        internal InterferenceDetectionMgr(int count)
        {
            this.count = count;
        }

        public int GetInterferenceCount()
        {
            return count;
        }

        /// <summary>
        /// An empty body here. In SolidWorks, Done ends the interference detection session that the
        /// manager opened.
        /// </summary>
        public void Done()
        {
        }
    }

    /// <summary>A solid body; callers only count them.</summary>
    public class Body2
    {
    }
}
