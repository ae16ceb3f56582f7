/*
 * Adds two configuration columns to RubricItem and rebuilds the RubricItemJoinFile view so it
 * exposes them. The first script copies RubricItem into a scratch table, drops the original, and
 * recreates it with the extra columns. It then copies every row back with its id and recreates the
 * two indexes. The second script drops the view and recreates it, joining each rubric item to its
 * file row. The constructor queues the scripts in that order on the inherited sqlcommandstoRun
 * list. The order matters, because the view names columns that exist only after the table script
 * has run.
 */
using System.Management.Instrumentation;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows;
using ClosedXML.Excel;
using Newtonsoft.Json;
namespace Renvolin.Database.Migration
{
    /// <summary>
    /// Migration step whose only work is in its constructor, which passes its two SQL script fields
    /// to the inherited command list together with the version values.
    /// </summary>
    class V19To20 : Migration
    {
        /// <summary>
        /// Rebuilds RubricItem in one script. CREATE TABLE AS SELECT copies the rows into a scratch
        /// table, which keeps the data but no keys, defaults or constraints. The original is then
        /// dropped and recreated with two extra columns, ConfigurationOptionTypeRU and
        /// ConfigurationNameToUseRU. The INSERT names IdRubricItem explicitly, so each row keeps
        /// its id and stored references to those ids still match. The two new columns are left out
        /// of the INSERT list, so every copied row gets their declared defaults: 1 for
        /// ConfigurationOptionTypeRU and 0 for ConfigurationNameToUseRU. A later column added here
        /// must appear in both the INSERT and SELECT lists in the same position, or rely on its
        /// default.
        /// </summary>
        readonly string updateRuCmd =
            @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM RubricItem;

DROP TABLE RubricItem;

CREATE TABLE RubricItem (
    IdRubricItem                             INTEGER       PRIMARY KEY AUTOINCREMENT
                                                           NOT NULL,
    DateCreated                              DATETIME,
    File_Id                                  INTEGER       NOT NULL,
    Name                                     VARCHAR (100),
    PercentOfTotalGrade                      INTEGER       DEFAULT 100,
    Assignment_Id                            INTEGER       NOT NULL,
    isActive                                 INTEGER       DEFAULT 1,
    ruDefault                                INTEGER       DEFAULT 0,
    UseCustomProperties                      INTEGER       DEFAULT 0,
    Histogram                                BLOB,
    NumBins                                  INTEGER,
    BinSize                                  DOUBLE,
    NumPoints                                INTEGER,
    PhaseShift                               INTEGER,
    EstimatedAccuracyD1scores                DOUBLE,
    UpperBoundOnD1RawScores                  INTEGER,
    DoCompareVolume                          INTEGER       DEFAULT 0,
    VolumeErrorAllowed                       DOUBLE        DEFAULT 1,
    VolumePercentOfGrade                     DOUBLE        DEFAULT 10,
    DoCompareMaterial                        INTEGER       DEFAULT 0,
    MaterialPercentOfGrade                   DOUBLE        DEFAULT 10,
    DoCompareShape                           INTEGER       DEFAULT 0,
    UsePartialCredit                         INTEGER       DEFAULT 1,
    ShapePercentOfGrade                      DOUBLE        DEFAULT 10,
    DoCompareCenterOfMass                    INTEGER       DEFAULT 0,
    CenterOfMassPercentOfGrade               DOUBLE        DEFAULT 10,
    CenterOfMassPartialCredit                INTEGER       DEFAULT 1,
    UsePerecentErrorForCenterOfMass          INTEGER       DEFAULT 1,
    UseRangeErrorForCenterOfMass             INTEGER       DEFAULT 0,
    CenterOfMassPercentErrorAllowed          DOUBLE        DEFAULT 1,
    CenterOfMassRangeErrorAllowed            DOUBLE        DEFAULT 0.001,
    CheckFullyDefinedSketches                INTEGER       DEFAULT 0,
    FullyDefinedSketchPercentOfGrade         DOUBLE        DEFAULT 10,
    DoCheckForInterference                   INTEGER       DEFAULT 0,
    CheckForInterferencePercentOfGrade       DOUBLE        DEFAULT 10,
    GeometricSimilaritySensitivity           INTEGER       NOT NULL
                                                           DEFAULT 0,
    CheckUnits                               INTEGER       DEFAULT (0),
    UnitCheckPercentOfGrade                  INTEGER       DEFAULT (5),
    CheckNumberOfBodies                      INTEGER       DEFAULT (0),
    BodyEquationType                         INTEGER       DEFAULT (0),
    BodyCheckPercentOfGrade                  INTEGER       DEFAULT (0),
    BodyCheckBodyNumber                      INTEGER       DEFAULT (0),
    CheckNumberOfFeatures                    INTEGER       DEFAULT (0),
    NumFeatureEquationType                   INTEGER       DEFAULT (0),
    NumFeatureNumber                         INTEGER       DEFAULT (10),
    NumFeaturesPercentOfGrade                INTEGER       DEFAULT (5),
    CheckForFixedSketchConstraint            INTEGER       DEFAULT (0),
    FixedSketchConstraintPercentOfGrade      INTEGER       DEFAULT (5),
    CheckNumRelationsPerSketch               INTEGER       DEFAULT (0),
    NumRelationsPerSketchPercentOfGrade      INTEGER       DEFAULT (5),
    NumRelationsPerSketchEquationType        INTEGER       DEFAULT (0),
    NumRelationsPerSketchNumber              INTEGER       DEFAULT (20),
    CheckForSpecificFeature1                 INTEGER       DEFAULT (0),
    CheckForSpecificFeature1PercentOfGrade   INTEGER       DEFAULT (5),
    CheckSpecificFeature1Name                VARCHAR (200) DEFAULT 0,
    CheckSpecificFeature1EquationType        INTEGER       DEFAULT (0),
    CheckSpecificFeature1Number              INTEGER       DEFAULT (0),
    CheckForSpecificFeature2                 INTEGER       DEFAULT (0),
    CheckForSpecificFeature2PercentOfGrade   INTEGER       DEFAULT (5),
    CheckSpecificFeature2Name                VARCHAR (200) DEFAULT 0,
    CheckSpecificFeature2EquationType        INTEGER       DEFAULT (0),
    CheckSpecificFeature2Number              INTEGER       DEFAULT (0),
    CheckForSpecificFeature3                 INTEGER       DEFAULT (0),
    CheckForSpecificFeature3PercentOfGrade   INTEGER       DEFAULT (5),
    CheckSpecificFeature3Name                VARCHAR (200) DEFAULT 0,
    CheckSpecificFeature3EquationType        INTEGER       DEFAULT (0),
    CheckSpecificFeature3Number              INTEGER       DEFAULT (0),
    CheckNumberOfDrawingViews                INTEGER       DEFAULT (0),
    NumberOfDrawingViewsEquationType         INTEGER       DEFAULT (0),
    NumberOfDrawingViewsNumber               INTEGER       DEFAULT (0),
    NumberOfDrawingViewsPercentOfGrade       INTEGER       DEFAULT (0),
    CheckNumberAnnotationsInDrawing          INTEGER       DEFAULT (0),
    NumberAnnotationsInDrawingEquationType   INTEGER       DEFAULT (0),
    NumberAnnotationsInDrawingNumber         INTEGER       DEFAULT (0),
    NumberAnnotationsInDrawingPercentOfGrade INTEGER       DEFAULT (0),
    CheckDrawingNamedViews                   INTEGER       DEFAULT (0),
    DrawingNamedViewsRequiredNames           VARCHAR (300) DEFAULT (0),
    DrawingNamedViewsNotAllowedNames         VARCHAR (300) DEFAULT (0),
    DrawingNamedViewsUsePartialCredit        INTEGER       DEFAULT (0),
    DrawingNamedViewsPercentOfGrade          INTEGER       DEFAULT (0),
    DrawingViewTypesRequired                 VARCHAR (300) DEFAULT (0),
    ConfigurationOptionTypeRU                INTEGER       DEFAULT (1),
    ConfigurationNameToUseRU                 VARCHAR (300) DEFAULT (0),
    CONSTRAINT fk_comparisonTargets_files1 FOREIGN KEY (
        File_Id
    )
    REFERENCES File (IdFile),
    CONSTRAINT fk_RubricItem_Assignment1 FOREIGN KEY (
        Assignment_Id
    )
    REFERENCES Assignment (IdAssignment) 
);

INSERT INTO RubricItem (
                           IdRubricItem,
                           DateCreated,
                           File_Id,
                           Name,
                           PercentOfTotalGrade,
                           Assignment_Id,
                           isActive,
                           ruDefault,
                           UseCustomProperties,
                           Histogram,
                           NumBins,
                           BinSize,
                           NumPoints,
                           PhaseShift,
                           EstimatedAccuracyD1scores,
                           UpperBoundOnD1RawScores,
                           DoCompareVolume,
                           VolumeErrorAllowed,
                           VolumePercentOfGrade,
                           DoCompareMaterial,
                           MaterialPercentOfGrade,
                           DoCompareShape,
                           UsePartialCredit,
                           ShapePercentOfGrade,
                           DoCompareCenterOfMass,
                           CenterOfMassPercentOfGrade,
                           CenterOfMassPartialCredit,
                           UsePerecentErrorForCenterOfMass,
                           UseRangeErrorForCenterOfMass,
                           CenterOfMassPercentErrorAllowed,
                           CenterOfMassRangeErrorAllowed,
                           CheckFullyDefinedSketches,
                           FullyDefinedSketchPercentOfGrade,
                           DoCheckForInterference,
                           CheckForInterferencePercentOfGrade,
                           GeometricSimilaritySensitivity,
                           CheckUnits,
                           UnitCheckPercentOfGrade,
                           CheckNumberOfBodies,
                           BodyEquationType,
                           BodyCheckPercentOfGrade,
                           BodyCheckBodyNumber,
                           CheckNumberOfFeatures,
                           NumFeatureEquationType,
                           NumFeatureNumber,
                           NumFeaturesPercentOfGrade,
                           CheckForFixedSketchConstraint,
                           FixedSketchConstraintPercentOfGrade,
                           CheckNumRelationsPerSketch,
                           NumRelationsPerSketchPercentOfGrade,
                           NumRelationsPerSketchEquationType,
                           NumRelationsPerSketchNumber,
                           CheckForSpecificFeature1,
                           CheckForSpecificFeature1PercentOfGrade,
                           CheckSpecificFeature1Name,
                           CheckSpecificFeature1EquationType,
                           CheckSpecificFeature1Number,
                           CheckForSpecificFeature2,
                           CheckForSpecificFeature2PercentOfGrade,
                           CheckSpecificFeature2Name,
                           CheckSpecificFeature2EquationType,
                           CheckSpecificFeature2Number,
                           CheckForSpecificFeature3,
                           CheckForSpecificFeature3PercentOfGrade,
                           CheckSpecificFeature3Name,
                           CheckSpecificFeature3EquationType,
                           CheckSpecificFeature3Number,
                           CheckNumberOfDrawingViews,
                           NumberOfDrawingViewsEquationType,
                           NumberOfDrawingViewsNumber,
                           NumberOfDrawingViewsPercentOfGrade,
                           CheckNumberAnnotationsInDrawing,
                           NumberAnnotationsInDrawingEquationType,
                           NumberAnnotationsInDrawingNumber,
                           NumberAnnotationsInDrawingPercentOfGrade,
                           CheckDrawingNamedViews,
                           DrawingNamedViewsRequiredNames,
                           DrawingNamedViewsNotAllowedNames,
                           DrawingNamedViewsUsePartialCredit,
                           DrawingNamedViewsPercentOfGrade,
                           DrawingViewTypesRequired
                       )
                       SELECT IdRubricItem,
                              DateCreated,
                              File_Id,
                              Name,
                              PercentOfTotalGrade,
                              Assignment_Id,
                              isActive,
                              ruDefault,
                              UseCustomProperties,
                              Histogram,
                              NumBins,
                              BinSize,
                              NumPoints,
                              PhaseShift,
                              EstimatedAccuracyD1scores,
                              UpperBoundOnD1RawScores,
                              DoCompareVolume,
                              VolumeErrorAllowed,
                              VolumePercentOfGrade,
                              DoCompareMaterial,
                              MaterialPercentOfGrade,
                              DoCompareShape,
                              UsePartialCredit,
                              ShapePercentOfGrade,
                              DoCompareCenterOfMass,
                              CenterOfMassPercentOfGrade,
                              CenterOfMassPartialCredit,
                              UsePerecentErrorForCenterOfMass,
                              UseRangeErrorForCenterOfMass,
                              CenterOfMassPercentErrorAllowed,
                              CenterOfMassRangeErrorAllowed,
                              CheckFullyDefinedSketches,
                              FullyDefinedSketchPercentOfGrade,
                              DoCheckForInterference,
                              CheckForInterferencePercentOfGrade,
                              GeometricSimilaritySensitivity,
                              CheckUnits,
                              UnitCheckPercentOfGrade,
                              CheckNumberOfBodies,
                              BodyEquationType,
                              BodyCheckPercentOfGrade,
                              BodyCheckBodyNumber,
                              CheckNumberOfFeatures,
                              NumFeatureEquationType,
                              NumFeatureNumber,
                              NumFeaturesPercentOfGrade,
                              CheckForFixedSketchConstraint,
                              FixedSketchConstraintPercentOfGrade,
                              CheckNumRelationsPerSketch,
                              NumRelationsPerSketchPercentOfGrade,
                              NumRelationsPerSketchEquationType,
                              NumRelationsPerSketchNumber,
                              CheckForSpecificFeature1,
                              CheckForSpecificFeature1PercentOfGrade,
                              CheckSpecificFeature1Name,
                              CheckSpecificFeature1EquationType,
                              CheckSpecificFeature1Number,
                              CheckForSpecificFeature2,
                              CheckForSpecificFeature2PercentOfGrade,
                              CheckSpecificFeature2Name,
                              CheckSpecificFeature2EquationType,
                              CheckSpecificFeature2Number,
                              CheckForSpecificFeature3,
                              CheckForSpecificFeature3PercentOfGrade,
                              CheckSpecificFeature3Name,
                              CheckSpecificFeature3EquationType,
                              CheckSpecificFeature3Number,
                              CheckNumberOfDrawingViews,
                              NumberOfDrawingViewsEquationType,
                              NumberOfDrawingViewsNumber,
                              NumberOfDrawingViewsPercentOfGrade,
                              CheckNumberAnnotationsInDrawing,
                              NumberAnnotationsInDrawingEquationType,
                              NumberAnnotationsInDrawingNumber,
                              NumberAnnotationsInDrawingPercentOfGrade,
                              CheckDrawingNamedViews,
                              DrawingNamedViewsRequiredNames,
                              DrawingNamedViewsNotAllowedNames,
                              DrawingNamedViewsUsePartialCredit,
                              DrawingNamedViewsPercentOfGrade,
                              DrawingViewTypesRequired
                         FROM sqlitestudio_temp_table;

DROP TABLE sqlitestudio_temp_table;

CREATE INDEX [RubricItem.fk_comparisonTargets_files1_idx] ON RubricItem (
    'File_Id'
);

CREATE INDEX [RubricItem.fk_RubricItem_Assignment1_idx] ON RubricItem (
    'Assignment_Id'
);

PRAGMA foreign_keys = 1;

";
        /// <summary>
        /// Replaces RubricItemJoinFile with a view listing the RubricItem columns, including the
        /// two added ones, followed by file measurements and metadata such as mass, volume, centre
        /// of mass and feature counts. DROP VIEW has no IF EXISTS, so the script expects the view
        /// to be present and fails otherwise. The inner JOIN on File_Id = IdFile drops any rubric
        /// item without a matching file row. For example, an item with File_Id 7 appears only if
        /// File holds a row with IdFile 7. The select list also fixes the order of the view's
        /// columns.
        /// </summary>
        readonly string updateRubricItemJoinFileCmd =
@"
DROP VIEW RubricItemJoinFile;

CREATE VIEW RubricItemJoinFile AS
    SELECT RubricItem.IdRubricItem,
           RubricItem.ruDefault,
           RubricItem.DateCreated,
           RubricItem.Histogram,
           RubricItem.NumBins,
           RubricItem.BinSize,
           RubricItem.NumPoints,
           RubricItem.PhaseShift,
           RubricItem.EstimatedAccuracyD1scores,
           RubricItem.UpperBoundOnD1RawScores,
           RubricItem.ConfigurationOptionTypeRU,
           RubricItem.ConfigurationNameToUseRU,
           RubricItem.File_Id,
           RubricItem.Name,
           RubricItem.PercentOfTotalGrade,
           RubricItem.DoCompareVolume,
           RubricItem.VolumeErrorAllowed,
           RubricItem.VolumePercentOfGrade,
           RubricItem.DoCompareMaterial,
           RubricItem.MaterialPercentOfGrade,
           RubricItem.DoCompareShape,
           RubricItem.UsePartialCredit,
           RubricItem.ShapePercentOfGrade,
           RubricItem.Assignment_Id,
           RubricItem.DoCompareCenterOfMass,
           RubricItem.CenterOfMassPercentOfGrade,
           RubricItem.CenterOfMassPartialCredit,
           RubricItem.UsePerecentErrorForCenterOfMass,
           RubricItem.UseRangeErrorForCenterOfMass,
           RubricItem.CenterOfMassPercentErrorAllowed,
           RubricItem.CenterOfMassRangeErrorAllowed,
           RubricItem.FullyDefinedSketchPercentOfGrade,
           RubricItem.isActive,
           RubricItem.UseCustomProperties,
           RubricItem.CheckFullyDefinedSketches,
           RubricItem.GeometricSimilaritySensitivity,
           RubricItem.DoCheckForInterference,
           RubricItem.CheckForInterferencePercentOfGrade,
           RubricItem.CheckUnits,
           RubricItem.UnitCheckPercentOfGrade,
           RubricItem.CheckNumberOfBodies,
           RubricItem.BodyEquationType,
           RubricItem.BodyCheckPercentOfGrade,
           RubricItem.BodyCheckBodyNumber,
           RubricItem.CheckNumberOfFeatures,
           RubricItem.NumFeatureEquationType,
           RubricItem.NumFeatureNumber,
           RubricItem.NumFeaturesPercentOfGrade,
           RubricItem.CheckForFixedSketchConstraint,
           RubricItem.FixedSketchConstraintPercentOfGrade,
           RubricItem.CheckNumRelationsPerSketch,
           RubricItem.NumRelationsPerSketchPercentOfGrade,
           RubricItem.NumRelationsPerSketchEquationType,
           RubricItem.NumRelationsPerSketchNumber,
           RubricItem.CheckForSpecificFeature1,
           RubricItem.CheckForSpecificFeature1PercentOfGrade,
           RubricItem.CheckSpecificFeature1Name,
           RubricItem.CheckSpecificFeature1EquationType,
           RubricItem.CheckSpecificFeature1Number,
           RubricItem.CheckForSpecificFeature2,
           RubricItem.CheckForSpecificFeature2PercentOfGrade,
           RubricItem.CheckSpecificFeature2Name,
           RubricItem.CheckSpecificFeature2EquationType,
           RubricItem.CheckSpecificFeature2Number,
           RubricItem.CheckForSpecificFeature3,
           RubricItem.CheckForSpecificFeature3PercentOfGrade,
           RubricItem.CheckSpecificFeature3Name,
           RubricItem.CheckSpecificFeature3EquationType,
           RubricItem.CheckSpecificFeature3Number,
           RubricItem.CheckNumberOfDrawingViews,
           RubricItem.NumberOfDrawingViewsEquationType,
           RubricItem.NumberOfDrawingViewsNumber,
           RubricItem.NumberOfDrawingViewsPercentOfGrade,
           RubricItem.CheckNumberAnnotationsInDrawing,
           RubricItem.NumberAnnotationsInDrawingEquationType,
           RubricItem.NumberAnnotationsInDrawingNumber,
           RubricItem.NumberAnnotationsInDrawingPercentOfGrade,
           RubricItem.CheckDrawingNamedViews,
           RubricItem.DrawingNamedViewsRequiredNames,
           RubricItem.DrawingNamedViewsNotAllowedNames,
           RubricItem.DrawingNamedViewsUsePartialCredit,
           RubricItem.DrawingNamedViewsPercentOfGrade,
           RubricItem.DrawingViewTypesRequired,
           File.FilePath,
           File.FileName,
           File.TypeSW,
           File.Mass,
           File.Volume,
           File.Density,
           File.SurfaceArea,
           File.CenterOfMassX,
           File.CenterOfMassY,
           File.CenterOfMassZ,
           File.SwSumInfoSavedBy,
           File.SwSumInfoCreationDate,
           File.SwSumInfoSavedDate,
           File.PrincipleMomentOfInertiaX,
           File.PrincipleMomentOfInertiaY,
           File.PrincipleMomentOfInertiaZ,
           File.ConstraintStatus,
           File.ConfigurationName,
           File.HasInterference,
           File.Units,
           File.NumberOfBodies,
           File.NumberOfFeatures,
           File.NumberOfFeaturesAfterOrigin,
           File.NumberOfViews,
           File.NumberOfAnnotations
      FROM RubricItem
           JOIN
           File ON RubricItem.File_Id = File.IdFile;



";

        /// <summary>
        /// Stores two version numbers and queues the scripts without executing any SQL, so creating
        /// this object leaves the database unchanged. currentSchemaNumber is kept as given, with no
        /// range or equality check in this constructor.
        /// </summary>
        public V19To20(int currentSchemaNumber )
        {
            // Fixed at 19, the version the queued scripts are written against. They expect
            // RubricItem to have every column named in the INSERT list and the RubricItemJoinFile
            // view to exist. If either is missing, the INSERT or the DROP VIEW stops with an
            // error.
            dbVersionToUpdate = 19;
            // Copied unchanged from the caller. Nothing here compares it with dbVersionToUpdate or
            // rejects a value other than 19.
            currentDBScheme = currentSchemaNumber;

            sqlcommandstoRun.Add(updateRuCmd);
            // Queued second because the view selects ConfigurationOptionTypeRU and
            // ConfigurationNameToUseRU, which exist only after the rebuild. Swapping the two Add
            // calls would make the view reference columns that are not yet there.
            sqlcommandstoRun.Add(updateRubricItemJoinFileCmd);
            
        }
    }
}
