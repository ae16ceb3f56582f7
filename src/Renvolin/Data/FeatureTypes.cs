/*
 * Provides a fixed catalogue of feature type entries, each pairing a group label such as "Body" or
 * "Sheet Metal" with a type name and an integer number. CreateList builds the catalogue once into
 * the shared static list. It hands back that same instance on every later call, so all callers see
 * one collection and any edits made to it. Entries are grouped by label, numbers mostly run in
 * listed order, and NameAndGroup gives label and name as one display string.
 */
using System.Collections.Generic;

namespace Renvolin.Data
{
    /// <summary>
    /// One catalogue entry. The constructor does no validation, so any group, name or number is
    /// accepted, including null strings.
    /// </summary>
    public class FeatureTypes
    {
        /// <summary>
        /// Group label the entry is filed under. In this class it is written only by the
        /// constructor and read back through NameAndGroup, which has no way to change it.
        /// </summary>
        internal string group;
        /// <summary>
        /// Backing store shared by Name and NameAndGroup. Both setters write here, so changing
        /// either property changes what the other returns.
        /// </summary>
        private string name;

        /// <summary>
        /// Identifier of the entry. In the built catalogue every number differs, but names can
        /// repeat: SMBaseFlange is listed under Sheet Metal with both 154 and 171. So the number,
        /// not the name, tells entries apart.
        /// </summary>
        internal int number;

        /// <summary>
        /// Shared catalogue, null until CreateList first runs. Because the field is public and
        /// static, any code can read, replace or modify it. CreateList then returns whatever
        /// non-null list the field holds and does not rebuild it.
        /// </summary>
        public static List<FeatureTypes> list;

        /// <summary>
        /// Stores the three values as given. The name goes through the Name setter, which is a
        /// plain assignment, so the effect is the same as writing the field directly.
        /// </summary>
        public FeatureTypes(string g, string n, int num)
        {
            group = g;
            Name = n;
            number = num;
        }


        /// <summary>
        /// Plain read/write wrapper over name, with no checks or normalisation.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public string NameAndGroup
        {
            get
            {
                // Built from the current fields on every read, so a later change to Name shows up
                // at once. A null group or name is treated as empty by string concatenation.
                // Example: group "Body" and name "Fillet" give "Body Fillet".
                return group + " " + name;
            }
            // The setter ignores group and stores the whole value as the name. Assigning "Body
            // Fillet" to an entry in group "Body" therefore makes the getter return "Body Body
            // Fillet".
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Returns the catalogue, building it on the first call only. Later calls skip construction
        /// and return the existing instance. Sorting, adding or removing through any returned
        /// reference therefore affects every other caller. Entries stay in the order written,
        /// grouped alphabetically by label from Assembly to Weldment.
        /// </summary>
        public static List<FeatureTypes> CreateList()
        {
            // The null check is the only guard, so an emptied or altered list is handed back as it
            // is. List position does not match number: ReferencePattern (400) sits between 23 and
            // 24, so SmartComponentFeature at index 25 has number 24. ConfigTableFolder (501) then
            // widens the offset to two for every later entry.
            if (list == null)
                list = new List<FeatureTypes>
            {
              new FeatureTypes("Assembly", "ExplodeLineProfileFeature", 0),
              new FeatureTypes("Assembly", "InContextFeatHolder", 1),
              new FeatureTypes("Assembly", "MagneticGroundPlane", 2),
              new FeatureTypes("Assembly", "MateCamTangent", 3),
              new FeatureTypes("Assembly", "MateCoincident", 4),
              new FeatureTypes("Assembly", "MateConcentric", 5),
              new FeatureTypes("Assembly", "MateDistanceDim", 6),
              new FeatureTypes("Assembly", "MateGearDim", 7),
              new FeatureTypes("Assembly", "MateHinge", 8),
              new FeatureTypes("Assembly", "MateInPlace", 9),
              new FeatureTypes("Assembly", "MateLinearCoupler", 10),
              new FeatureTypes("Assembly", "MateLock", 11),
              new FeatureTypes("Assembly", "MateParallel", 12),
              new FeatureTypes("Assembly", "MatePerpendicular", 13),
              new FeatureTypes("Assembly", "MatePlanarAngleDim", 14),
              new FeatureTypes("Assembly", "MateProfileCenter", 15),
              new FeatureTypes("Assembly", "MateRackPinionDim", 16),
              new FeatureTypes("Assembly", "MateScrew", 17),
              new FeatureTypes("Assembly", "MateSlot", 18),
              new FeatureTypes("Assembly", "MateSymmetric", 19),
              new FeatureTypes("Assembly", "MateTangent", 20),
              new FeatureTypes("Assembly", "MateUniversalJoint", 21),
              new FeatureTypes("Assembly", "MateWidth", 22),
              new FeatureTypes("Assembly", "PosGroupFolder", 23),
              new FeatureTypes("Assembly", "ReferencePattern", 400),
              new FeatureTypes("Assembly", "SmartComponentFeature", 24),
              new FeatureTypes("Body", "AdvHoleWzd", 25),
              new FeatureTypes("Body", "APattern", 26),
              new FeatureTypes("Body", "BaseBody", 27),
              new FeatureTypes("Body", "Blend", 28),
              new FeatureTypes("Body", "BlendCut", 29),
              new FeatureTypes("Body", "Boss", 30),
              new FeatureTypes("Body", "BossThin", 31),
              new FeatureTypes("Body", "Chamfer", 32),
              new FeatureTypes("Body", "CirPattern", 33),
              new FeatureTypes("Body", "CombineBodies", 34),
              new FeatureTypes("Body", "CosmeticThread", 35),
              new FeatureTypes("Body", "CosmeticWeldBead", 36),
              new FeatureTypes("Body", "CreateAssemFeat", 37),
              new FeatureTypes("Body", "CurvePattern", 38),
              new FeatureTypes("Body", "Cut", 39),
              new FeatureTypes("Body", "CutThin", 40),
              new FeatureTypes("Body", "DeleteBody", 41),
              new FeatureTypes("Body", "DelFace", 42),
              new FeatureTypes("Body", "DerivedCirPattern", 43),
              new FeatureTypes("Body", "DerivedLPattern", 44),
              new FeatureTypes("Body", "DimPattern", 45),
              new FeatureTypes("Body", "Dome", 46),
              new FeatureTypes("Body", "Draft", 47),
              new FeatureTypes("Body", "EdgeMerge", 48),
              new FeatureTypes("Body", "Emboss", 49),
              new FeatureTypes("Body", "Extrusion", 50),
              new FeatureTypes("Body", "Fillet", 51),
              new FeatureTypes("Body", "Helix", 52),
              new FeatureTypes("Body", "HoleSeries", 53),
              new FeatureTypes("Body", "HoleWzd", 54),
              new FeatureTypes("Body", "LocalChainPattern", 55),
              new FeatureTypes("Body", "LocalCirPattern", 56),
              new FeatureTypes("Body", "LocalCurvePattern", 57),
              new FeatureTypes("Body", "LocalLPattern", 58),
              new FeatureTypes("Body", "LocalSketchPattern", 59),
              new FeatureTypes("Body", "LPattern", 60),
              new FeatureTypes("Body", "MacroFeature", 61),
              new FeatureTypes("Body", "MirrorCompFeat", 62),
              new FeatureTypes("Body", "MirrorPattern", 63),
              new FeatureTypes("Body", "MirrorSolid", 64),
              new FeatureTypes("Body", "MirrorStock", 65),
              new FeatureTypes("Body", "MoveCopyBody", 66),
              new FeatureTypes("Body", "NetBlend", 67),
              new FeatureTypes("Body", "Punch", 68),
              new FeatureTypes("Body", "ReplaceFace", 69),
              new FeatureTypes("Body", "RevCut", 70),
              new FeatureTypes("Body", "Round fillet corner", 71),
              new FeatureTypes("Body", "Revolution", 72),
              new FeatureTypes("Body", "RevolutionThin", 73),
              new FeatureTypes("Body", "Rib", 74),
              new FeatureTypes("Body", "Rip", 75),
              new FeatureTypes("Body", "Sculpt", 76),
              new FeatureTypes("Body", "Shell", 77),
              new FeatureTypes("Body", "SketchHole", 78),
              new FeatureTypes("Body", "SketchPattern", 79),
              new FeatureTypes("Body", "Split", 80),
              new FeatureTypes("Body", "Stock", 81),
              new FeatureTypes("Body", "Sweep", 82),
              new FeatureTypes("Body", "SweepCut", 83),
              new FeatureTypes("Body", "SweepThread", 84),
              new FeatureTypes("Body", "TablePattern", 85),
              new FeatureTypes("Body", "Thicken", 86),
              new FeatureTypes("Body", "ThickenCut", 87),
              new FeatureTypes("Body", "VarFillet", 88),
              new FeatureTypes("Drawing", "BendTableAchor", 89),
              new FeatureTypes("Drawing", "BomFeat", 90),
              new FeatureTypes("Drawing", "BomTemplate", 91),
              new FeatureTypes("Drawing", "DetailCircle", 92),
              new FeatureTypes("Drawing", "DrBreakoutSectionLine", 93),
              new FeatureTypes("Drawing", "DrSectionLine", 94),
              new FeatureTypes("Drawing", "GeneralTableAnchor", 95),
              new FeatureTypes("Drawing", "HoleTableAnchor", 96),
              new FeatureTypes("Drawing", "LiveSection", 97),
              new FeatureTypes("Drawing", "PunchTableAnchor", 98),
              new FeatureTypes("Drawing", "RevisionTableAnchor", 99),
              new FeatureTypes("Drawing", "WeldmentTableAnchor", 100),
              new FeatureTypes("Drawing", "WeldTableAnchor", 101),
              new FeatureTypes("Folder", "CommentsFolder", 102),
              new FeatureTypes("Folder", "ConfigTableFolder", 501),
              new FeatureTypes("Folder", "CosmeticWeldSubFolder", 103),
              new FeatureTypes("Folder", "CutListFolder", 104),
              new FeatureTypes("Folder", "FeatSolidBodyFolder", 105),
              new FeatureTypes("Folder", "FeatSurfaceBodyFolder", 106),
              new FeatureTypes("Folder", "FtrFolder", 107),
              new FeatureTypes("Folder", "InsertedFeatureFolder", 108),
              new FeatureTypes("Folder", "MateReferenceGroupFolder", 109),
              new FeatureTypes("Folder", "ProfileFtrFolder", 110),
              new FeatureTypes("Folder", "RefAxisFtrFolder", 111),
              new FeatureTypes("Folder", "RefPlaneFtrFolder", 112),
              new FeatureTypes("Folder", "SketchSliceFolder", 113),
              new FeatureTypes("Folder", "SolidBodyFolder", 114),
              new FeatureTypes("Folder", "SubAtomFolder", 115),
              new FeatureTypes("Folder", "SubWeldFolder", 116),
              new FeatureTypes("Folder", "SurfaceBodyFolder", 117),
              new FeatureTypes("Folder", "TemplateFlatPattern", 118),
              new FeatureTypes("Imported File", "MBimport", 119),
              new FeatureTypes("Miscellaneous", "Attribute", 120),
              new FeatureTypes("Miscellaneous", "CurveInFile", 121),
              new FeatureTypes("Miscellaneous", "LibraryFeature", 122),
              new FeatureTypes("Miscellaneous", "Scale", 123),
              new FeatureTypes("Miscellaneous", "Sensor", 124),
              new FeatureTypes("Mold", "Cavity", 125),
              new FeatureTypes("Mold", "MoldCoreCavitySolids", 126),
              new FeatureTypes("Mold", "MoldPartingGeom", 127),
              new FeatureTypes("Mold", "MoldPartLine", 128),
              new FeatureTypes("Mold", "MoldShutOffSrf", 129),
              new FeatureTypes("Mold", "SideCore", 130),
              new FeatureTypes("Mold", "XformStock", 131),
              new FeatureTypes("Motion and Simulation", "AEM3DContact", 132),
              new FeatureTypes("Motion and Simulation", "AEMGravity", 133),
              new FeatureTypes("Motion and Simulation", "AEMLinearDamper", 134),
              new FeatureTypes("Motion and Simulation", "AEMLinearMotor", 135),
              new FeatureTypes("Motion and Simulation", "AEMLinearSpring", 136),
              new FeatureTypes("Motion and Simulation", "AEMRotationalMotor", 137),
              new FeatureTypes("Motion and Simulation", "AEMTorque", 138),
              new FeatureTypes("Motion and Simulation", "AEMTorsionalDamper", 139),
              new FeatureTypes("Motion and Simulation", "SimPlotFeature", 140),
              new FeatureTypes("Motion and Simulation", "SimPlotXAxisFeature", 141),
              new FeatureTypes("Motion and Simulation", "SimPlotYAxisFeature", 142),
              new FeatureTypes("Motion and Simulation", "SimResultFolder", 143),
              new FeatureTypes("Reference Geometry", "BoundingBox", 144),
              new FeatureTypes("Reference Geometry", "CoordSys", 145),
              new FeatureTypes("Reference Geometry", "GroundPlane", 146),
              new FeatureTypes("Reference Geometry", "RefAxis", 147),
              new FeatureTypes("Reference Geometry", "RefPlane", 148),
              new FeatureTypes("Scenes, Lights, and Cameras", "AmbientLight", 149),
              new FeatureTypes("Scenes, Lights, and Cameras", "CameraFeature", 150),
              new FeatureTypes("Scenes, Lights, and Cameras", "DirectionLight", 151),
              new FeatureTypes("Scenes, Lights, and Cameras", "PointLight", 152),
              new FeatureTypes("Scenes, Lights, and Cameras", "SpotLight", 153),
              new FeatureTypes("Sheet Metal", "SMBaseFlange", 154),
              new FeatureTypes("Sheet Metal", "BreakCorner", 155),
              new FeatureTypes("Sheet Metal", "CornerTrim", 156),
              new FeatureTypes("Sheet Metal", "CrossBreak", 157),
              new FeatureTypes("Sheet Metal", "EdgeFlange", 158),
              new FeatureTypes("Sheet Metal", "FlatPattern", 159),
              new FeatureTypes("Sheet Metal", "FlattenBends", 160),
              new FeatureTypes("Sheet Metal", "Fold", 161),
              new FeatureTypes("Sheet Metal", "Hem", 162),
              new FeatureTypes("Sheet Metal", "Jog", 163),
              new FeatureTypes("Sheet Metal", "LoftedBend", 164),
              new FeatureTypes("Sheet Metal", "NormalCut", 165),
              new FeatureTypes("Sheet Metal", "OneBend", 166),
              new FeatureTypes("Sheet Metal", "ProcessBends", 167),
              new FeatureTypes("Sheet Metal", "SheetMetal", 168),
              new FeatureTypes("Sheet Metal", "SketchBend", 169),
              new FeatureTypes("Sheet Metal", "SM3dBend", 170),
              new FeatureTypes("Sheet Metal", "SMBaseFlange", 171),
              new FeatureTypes("Sheet Metal", "SMGusset", 172),
              new FeatureTypes("Sheet Metal", "SMMiteredFlange", 173),
              new FeatureTypes("Sheet Metal", "TemplateSheetMetal", 174),
              new FeatureTypes("Sheet Metal", "ToroidalBend", 175),
              new FeatureTypes("Sheet Metal", "UnFold", 176),
              new FeatureTypes("Sketch", "3DProfileFeature", 177),
              new FeatureTypes("Sketch", "3DSplineCurve", 178),
              new FeatureTypes("Sketch", "CompositeCurve", 179),
              new FeatureTypes("Sketch", "ImportedCurve", 180),
              new FeatureTypes("Sketch", "PLine", 181),
              new FeatureTypes("Sketch", "ProfileFeature", 182),
              new FeatureTypes("Sketch", "RefCurve", 183),
              new FeatureTypes("Sketch", "RefPoint", 184),
              new FeatureTypes("Sketch", "SketchBlockDef", 185),
              new FeatureTypes("Sketch", "SketchBlockInst", 186),
              new FeatureTypes("Sketch", "SketchBitmap", 187),
              new FeatureTypes("Surface", "ExtendRefSurface", 188),
              new FeatureTypes("Surface", "ExtruRefSurface", 189),
              new FeatureTypes("Surface", "FillRefSurface", 190),
              new FeatureTypes("Surface", "FlattenSurface", 191),
              new FeatureTypes("Surface", "MidRefSurface", 192),
              new FeatureTypes("Surface", "OffsetRefSuface", 193),
              new FeatureTypes("Surface", "PlanarSurface", 194),
              new FeatureTypes("Surface", "RadiateRefSurface", 195),
              new FeatureTypes("Surface", "RevolvRefSurf", 196),
              new FeatureTypes("Surface", "RuledSrfFromEdge", 197),
              new FeatureTypes("Surface", "SewRefSurface", 198),
              new FeatureTypes("Surface", "SurfCut", 199),
              new FeatureTypes("Surface", "SweepRefSurface", 200),
              new FeatureTypes("Surface", "TrimRefSurface", 201),
              new FeatureTypes("Weldment", "EndCap", 202),
              new FeatureTypes("Weldment", "Gusset", 203),
              new FeatureTypes("Weldment", "WeldBeadFeat", 204),
              new FeatureTypes("Weldment", "WeldCornerFeat", 205),
              new FeatureTypes("Weldment", "WeldMemberFeat", 206),
              new FeatureTypes("Weldment", "WeldmentFeature", 207),
              new FeatureTypes("Weldment", "WeldmentTableFeat", 208)
            };
            // Returns the shared instance itself, not a copy.
            return list;
        }
    }
}
