using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Data.Entity.Core.EntityClient;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Data.Entity;
using Renvolin.ConfigurationNS;
using Renvolin.Utilities;
using Renvolin.Properties;

namespace Renvolin.Database
{
    /// <summary>
    /// The class keeps no per-instance state: its instance methods work only on the path,
    /// connection and command handed to them, and the one static field keeps the Entity Framework
    /// string made at startup. RunSQLCodeToUpdateDatabase is the only place that maps a stored
    /// number to an upgrade step. A new schema version therefore needs two things: a step (a method
    /// here or a migration class) and a case in that switch. Without the case, the loop never
    /// reaches the step.
    /// </summary>
    public class DBsetup
    {
        /// <summary>
        /// Holds the Entity Framework connection string, not the plain SQLite one; it starts as the
        /// empty string and is set from the second item of the tuple that PrepareDBforUse returns.
        /// If PrepareDBforUse throws, this assignment is skipped along with the rest of the try.
        /// The field then keeps whatever value it had, and the context below is not opened on that
        /// call.
        /// </summary>
        static string connectionString = "";

        /// <summary>
        /// Startup sequence: resolve the path, create or upgrade the file, optionally pass the
        /// upgrade text on, then open the shared context and make sure one assignment exists. Every
        /// exception from these steps is caught and handed to ErrorReporting, so the caller gets no
        /// return value or exception that signals failure. pathToDb lets a caller point at a file
        /// other than the configured one. showMainWindowMessage set to false only suppresses the
        /// message; the creation and upgrade still run.
        /// </summary>
        public static void PrepareDBforUse_startUp(bool showMainWindowMessage=true, string pathToDb="")
        {
            try
            {
                // The helpers are instance methods, so an instance is made just to reach them; it
                // has no fields that carry anything between calls.
                DBsetup m = new DBsetup();
                // Only the exact empty string, the parameter's default, selects Config.pathToDB; a
                // null or whitespace path is passed on as given.
                if(pathToDb == "") // it was not explicitly given to us 
                {
                    pathToDb = Config.pathToDB;
                }
                // When this returns, the file exists and every step the loop could run has run, so
                // every line after it works against the upgraded schema. Item1 holds the joined
                // messages, and Item2 holds the Entity Framework string.
                var messageNCS = m.PrepareDBforUse(pathToDb);
                // Only the Entity Framework string is kept in the static field; the plain SQLite
                // string built inside PrepareDBforUse is not stored anywhere.
                connectionString = messageNCS.Item2;

                // When the file was already at the target version the loop ran no pass and Item1
                // is the empty string, which is still passed to M.SendMessage whenever
                // showMainWindowMessage is true.
                if(showMainWindowMessage)
                M.SendMessage(messageNCS.Item1);
                
                // Opened with the Entity Framework string, so opening depends on the Model1
                // metadata resources named in GenerateEntityFrameWorkConnectionString. This must
                // come after the upgrade so the tables and views it reads already carry the
                // columns of the current version.
                Database.DBHelper.DBcontext1 = Database.DBHelper.ConnectToDB(connectionString);
                // Runs only after DBHelper.DBcontext1 has been assigned; if it throws, the failure
                // is reported through the same catch and the context stays assigned.
                DBHelper.AddOneAssignmentIfNonExist();

            }
            catch (Exception ex)
            {
                // Every failure above ends here: a missing resource, a CREATE script that throws,
                // a context that cannot open. After reporting, the method returns normally, so
                // startup continues with whatever state was reached.
                ErrorReporting.ReportError(ex);
            }
        }

        
        /// <summary>
        /// Turns a file path into a ready database and the string to open it with. Worked example:
        /// for a path that does not exist, CreateDBFromScratch makes the file and stamps it with
        /// Config.DBschemaNumberOfCreateFromNothing. The loop then carries it up to
        /// Config.DBschemaNumber, and the message lists each step. For a file already at the
        /// target, the loop does nothing, the message is empty, and only the string building does
        /// work.
        /// </summary>
        internal (string messageFromTheUpdate,string newConnectionString) PrepareDBforUse(string pathToDB)
        {
            // Builds the plain SQLite string once. The same value is used for creation, for the
            // upgrade loop and as the provider part of the Entity Framework string, so all three
            // open the same file.
            var connectionString = ConnectionStringToFile(pathToDB);

            //check if it exits --> if not create it and else downdate it
            
            if (!System.IO.File.Exists(pathToDB))
            {
                // Runs only when no file is at the path. The new file still goes through the
                // upgrade loop below, so the number it is stamped with must match the schema the
                // create script builds. Otherwise the loop would start from the wrong step.
                CreateDBFromScratch(pathToDB, connectionString);             
            }
            // update the database to make sure it is the latest version available to do so 
            var message =  UpdateDBToCurrentVersion(connectionString);

            // now that the data needs to exit and and any updates have been run need to convert 
            // the ConnectionString to the entity framework connection string
             var newConnectionString = GenerateEntityFrameWorkConnectionString(connectionString);

            // Item1 is the text of every loop pass in order; Item2 is the only connection string
            // the startup method keeps.
            return (message, newConnectionString);
        }

        /// <summary>
        /// Builds a database from the embedded create script and stamps it with the configured
        /// starting number. SQLite raises schema_version for each table, index or view the script
        /// makes. The value the script leaves behind is therefore a change count, not a version,
        /// and it is overwritten at the end.
        /// </summary>
        void CreateDBFromScratch(string pathToDB, string connectionString)
        {
            // CreateFile makes the database file before the connection opens, so the script runs
            // against that new file. If the script throws, the file stays on disk. A later start
            // then finds it, skips creation and goes straight to the upgrade loop.
            SQLiteConnection.CreateFile(pathToDB);
            var conn = new SQLiteConnection(connectionString);
            conn.Open();
            var cmd = new SQLiteCommand(conn);
            // The resource name carries 13, while the number written below comes from
            // Config.DBschemaNumberOfCreateFromNothing. The two must describe the same layout, or
            // the loop will run steps written for different tables. The whole script is one
            // command text, so its statements run in their written order.
            cmd.CommandText = Properties.Resources.createDBVersion13;
            cmd.ExecuteNonQuery();

            // Must come after the script: every CREATE in the script raises schema_version, and
            // writing the number last replaces that count with the real starting version.
            SetSchemaNumber(cmd, ConfigurationNS.Config.DBschemaNumberOfCreateFromNothing);

            // The connection is closed before UpdateDBToCurrentVersion opens its own on the same
            // file; if the script throws, this line is skipped.
            conn.Close();

        }


        // this needs the database string to connect in the properties
        // this parameter could be extended to take more options

        // this could also be done with model first also keeping in mind and error handling
        // perhaps a try catch all with some logic 
        string GenerateEntityFrameWorkConnectionString(string connectionString)
        {
            var entityBuilder = new EntityConnectionStringBuilder();
            //Set the provider name. 
            entityBuilder.Provider = "System.Data.SQLite.EF6";
            // Set the provider-specific connection string. 
            entityBuilder.ProviderConnectionString = connectionString;

            // Set the Metadata location.
            entityBuilder.Metadata = @"res://*/Database.Model1.csdl|res://*/Database.Model1.ssdl|res://*/Database.Model1.msl";



            // The builder joins the three parts with semicolons and quotes the inner SQLite string
            // where needed, so the semicolons and equals signs inside it stay part of the provider
            // connection string.
            return entityBuilder.ConnectionString;
        }

        /// <summary>
        /// Uses SqlConnectionStringBuilder only to format one key and value. For a path of app.db
        /// the result is Data Source=app.db, and the builder quotes the value if the path holds
        /// characters such as a semicolon. No other keys are set, so the SQLite provider opens the
        /// file with its own defaults.
        /// </summary>
        string ConnectionStringToFile(string pathToDB)
        {
            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = pathToDB;
            return builder.ConnectionString;
        }

        // simple version of a sql helper to manage upgrading the database
        // after an update.  Returns an error if eny exceptions
        // specific to the current release
        string UpdateDBToCurrentVersion(string connectionString)
        {
            // One connection and one command serve the whole loop and every step in it. The
            // helpers in this class set CommandText before each execution, so text left by one
            // call never runs again in the next.
            using var conn = new SQLiteConnection(connectionString);
            using var cmd = new SQLiteCommand(conn);
            conn.Open();
            // A freshly created file reads the number CreateDBFromScratch wrote. An existing file
            // reads whatever number the last upgrade or step wrote into it.
            int currentDBNum = GetSchemaNumber(cmd);
            int safetyCounter = 0;
            string upgradeInformation = "";
            // Worked example: a file at 19 with a target of 22 takes three passes, 19 to 20, 20 to
            // 21 and 21 to 22, and the condition fails once 22 is read back. A file at or above
            // the target runs no pass and returns the empty string. A number higher than the
            // target is left untouched.
            while (currentDBNum < Config.DBschemaNumber)
            {
                // Each pass appends the text of one step. The steps end their own lines, and
                // RunSQLCodeToUpdateDatabase adds one more line break, so lines in the result may
                // be followed by an empty line.
                upgradeInformation += RunSQLCodeToUpdateDatabase(conn,cmd, currentDBNum);
                // The number is read back instead of being incremented, so the loop follows
                // exactly what the step wrote: the next number after success, the same number
                // after failure.
                currentDBNum = GetSchemaNumber(cmd);
                safetyCounter += 1;
                // Limits the loop to 100 steps. A number with no case in
                // RunSQLCodeToUpdateDatabase is never changed, and a step that fails writes its
                // old number back. In both cases the same number comes
                // back every pass, and only this counter ends the loop.
                if (safetyCounter >= 100) // should never go this long but just in case
                    break;
            }
            // Closed explicitly here; the using declarations then dispose the command and the
            // connection when the method returns.
            conn.Close();

            // Empty when no pass ran; otherwise the text of every pass in the order the steps ran,
            // including the error lines of failed steps.
            return upgradeInformation;
            
        }

        /// <summary>
        /// Maps the current number to exactly one step and returns that step's text with a line
        /// break added. Steps 7 to 14 use numbers fixed in their own code. Steps 15 to 18 compute
        /// old and new from the number passed in. Cases 19 to 21 pass it to a migration object.
        /// Every step receives the loop's connection and command, so its SQL runs on the connection
        /// the loop opened.
        /// </summary>
        string RunSQLCodeToUpdateDatabase(SQLiteConnection conn, SQLiteCommand cmd, int currentDBNum)
        {
            StringBuilder sb = new StringBuilder();
            // One case runs per call. For a file at 12, the first pass runs
            // UpdateDBFromVersion12to13, the loop reads 13, and the next call lands on the case
            // for 13.
            switch (currentDBNum)
            {
                case 7:
                    string message = UpdateDBFromVersion7to8(conn, cmd);
                    sb.AppendLine(message);
                    break;
                case 8:
                    sb.AppendLine(UpdateDBFromVersion8to9(conn, cmd));
                    break;
                case 9:
                    sb.AppendLine(UpdateDBFromVersion9to10(conn, cmd));
                    break;
                case 10:
                    sb.AppendLine(UpdateDBFromVersion10to11(conn, cmd));
                    break;
                case 11:
                    sb.AppendLine(UpdateDBFromVersion11to12(conn, cmd));
                    break;
                case 12:
                    sb.AppendLine(UpdateDBFromVersion12to13(conn, cmd));
                    break;
                case 13:
                    sb.AppendLine(UpdateDBFromVersion13to14(conn, cmd));
                    break;
                case 14:
                    sb.AppendLine(UpdateDBFromVersion14to15(conn, cmd));
                    break;
                case 15:
                    // From this case on, the step receives the number and adds one to it. Its
                    // messages and the numbers it writes back therefore follow the case that
                    // called it, here 15 and 16.
                    sb.AppendLine(UpdateDBFromVersion15to16(conn, cmd,currentDBNum));
                    break;
                case 16:
                    sb.AppendLine(UpdateDBFromVersion16to17(conn, cmd, currentDBNum));
                    break;
                case 17:
                    sb.AppendLine(UpdateDBFromVersion17to18(conn, cmd, currentDBNum));
                    break;
                case 18:
                    sb.AppendLine(UpdateDBFromVersion18to19(conn, cmd, currentDBNum));
                    break;
                case 19:
                    // A new migration object is built on each pass with the current number and
                    // given the loop's connection and command; its result text is appended like
                    // the text of the methods above.
                    sb.AppendLine(new Migration.V19To20(currentDBNum).UpdateDb(conn, cmd));
                    break;
                case 20:                    
                    sb.AppendLine(new Migration.V20to21(currentDBNum).UpdateDb(conn, cmd));
                    break;
                case 21:
                    sb.AppendLine(new Migration.V21to22(currentDBNum).UpdateDb(conn, cmd));
                    break;
                default:
                    // Reached for a number that has no case: below 7, or above 21 while still
                    // below the target. No SQL runs, and the number stays as it was.
                    sb.AppendLine("Unknown database version");

                    break;

            }

            // The result always ends with a line break from AppendLine, even when the step itself
            // returned an empty string.
            return sb.ToString();
        }

       

        /// <summary>
        /// Rebuilds RubricItem so the named drawing-view settings are held as VARCHAR text instead
        /// of INTEGER bitmaps. It also adds DrawingViewTypesRequired, gives many comparison columns
        /// defaults, remakes the RubricItemJoinFile view and then compacts the file. Reached only
        /// from the case for 18, so oldVersion is 18 and newVersion 19.
        /// </summary>
        string UpdateDBFromVersion18to19(SQLiteConnection conn, SQLiteCommand cmd,int currentDBversionNumber)
        {

            // Taken from the argument, so the error text and the number written back in the catch
            // use the number the loop read.
            var oldVersion = currentDBversionNumber;
            var newVersion = oldVersion + 1;

            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();

            // Both the rebuild script and VACUUM run inside this try, so a failure in either one
            // writes the old number back and returns the error line instead of the success line.
            try
            {
                string createRubricItemCode;

               // SQLite's ALTER TABLE cannot change a column's type or default, so RubricItem is
               // copied to a temporary table, dropped and created again. Foreign key enforcement
               // is off while rows are dropped and copied back. The INSERT fills the new
               // DrawingNamedViewsRequiredNames and NotAllowedNames from the old bitmap columns;
               // because VARCHAR gives text affinity, a stored 5 is kept as the text '5'.
               // DrawingViewTypesRequired is not in the list, so each row gets its default. The
               // indexes go with the dropped table and are created again, and the view is remade
               // against the new columns.
               createRubricItemCode = @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM RubricItem;

DROP TABLE RubricItem;

CREATE TABLE RubricItem (
    IdRubricItem                             INTEGER       PRIMARY KEY AUTOINCREMENT
                                                           NOT NULL,
    DateCreated                              DATETIME,
    File_Id                                  INTEGER       NOT NULL,
    Name                                     VARCHAR (100),
    PercentOfTotalGrade                      INTEGER      DEFAULT 100,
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
    GeometricSimilaritySensitivity           INTEGER       NOT NULL  DEFAULT 0,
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
    DrawingNamedViewsRequiredNames           VARCHAR (300)  DEFAULT (0),
    DrawingNamedViewsNotAllowedNames         VARCHAR (300)  DEFAULT (0),
    DrawingNamedViewsUsePartialCredit        INTEGER       DEFAULT (0),
    DrawingNamedViewsPercentOfGrade          INTEGER       DEFAULT (0),
    DrawingViewTypesRequired                 VARCHAR (300)  DEFAULT (0),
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
                           DrawingNamedViewsPercentOfGrade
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
                              DrawingNamedViewsRequiredBitMap,
                              DrawingNamedViewsNotAllowedBitMap,
                              DrawingNamedViewsUsePartialCredit,
                              DrawingNamedViewsPercentOfGrade
                         FROM sqlitestudio_temp_table;

DROP TABLE sqlitestudio_temp_table;

CREATE INDEX [RubricItem.fk_comparisonTargets_files1_idx] ON RubricItem (
    'File_Id'
);

CREATE INDEX [RubricItem.fk_RubricItem_Assignment1_idx] ON RubricItem (
    'Assignment_Id'
);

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

PRAGMA foreign_keys = 1;
";

                // The whole rebuild is one command text. If a statement fails part way, the
                // statements before it stay applied and control moves to the catch.
                cmd.CommandText = createRubricItemCode;
                cmd.ExecuteNonQuery();

                // VACUUM rewrites the file to reclaim the pages freed by the dropped old table and
                // the temporary copy; it runs as a separate command after the rebuild has
                // finished.
                var Vacuum = @"VACUUM;";
                cmd.CommandText = Vacuum;
                cmd.ExecuteNonQuery();

            }
            catch
            {
                // The message uses the computed numbers, for example "Error Upgrading database
                // from 18 to 19".
                sb.AppendLine($"Error Upgrading database from {oldVersion} to {newVersion}");
                // Writes 18 over whatever count the partial rebuild left, so the next pass of the
                // loop reads 18 and calls this step again.
                SetSchemaNumber(cmd, oldVersion);
                return sb.ToString();
            }

            // Written only after both commands succeed, so the loop reads 19 next and moves to the
            // V19To20 migration.
            SetSchemaNumber(cmd, newVersion);
            sb.AppendLine($"Updated DB from version {oldVersion} to {newVersion}");


            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds RubricItem for the named drawing-view checks. It removes KolSmirnError and the
        /// dimensions-per-sketch and referenced-model columns. It adds ruDefault, a second and
        /// third specific-feature check, and the named-view columns. The join view is then dropped
        /// and remade in its own command, so that the view lists the new column set.
        /// </summary>
        string UpdateDBFromVersion17to18(SQLiteConnection conn, SQLiteCommand cmd,int currentDBversionNumber)
        {

            var oldVersion = currentDBversionNumber;
            var newVersion = oldVersion + 1;


            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();


            // for rev 18 make the following changes
            /* create the new RubricItem table and copy the data and remove the old view
               copy everything over from

            */

            try
            {
                // The INSERT names only columns present in both tables. Columns the new table
                // lacks, such as KolSmirnError, disappear when the temporary copy is dropped. New
                // columns not named in the INSERT, such as CheckForSpecificFeature2 or
                // DrawingNamedViewsRequiredBitMap, take their defaults in every row. Ids are
                // copied as they stand, so anything referring to a rubric item by id still finds
                // it. The temporary table's name must be free at the start, since CREATE TABLE
                // fails on a name that already exists.
                var createRubricItemCode = @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM RubricItem;

DROP TABLE RubricItem;

CREATE TABLE RubricItem (
    IdRubricItem                             INTEGER       PRIMARY KEY AUTOINCREMENT  NOT NULL,
    DateCreated                              DATETIME,
    File_Id                                  INTEGER       NOT NULL,
    Name                                     VARCHAR (100),
    PercentOfTotalGrade                      INTEGER,
    Assignment_Id                            INTEGER       NOT NULL,
   
    isActive                                 INTEGER       DEFAULT 1,
    ruDefault                                 INTEGER       DEFAULT  0,
    UseCustomProperties                      INTEGER       DEFAULT 0,
    
    Histogram                                BLOB,
    NumBins                                  INTEGER,
    BinSize                                  DOUBLE,
    NumPoints                                INTEGER,
    PhaseShift                               INTEGER,
    EstimatedAccuracyD1scores                DOUBLE,
    UpperBoundOnD1RawScores                  INTEGER,
   
    DoCompareVolume                          INTEGER,
    VolumeErrorAllowed                       DOUBLE,
    VolumePercentOfGrade                     DOUBLE,

    DoCompareMaterial                        INTEGER,
    MaterialPercentOfGrade                   DOUBLE,

    DoCompareShape                           INTEGER,
    UsePartialCredit                         INTEGER,
    ShapePercentOfGrade                      DOUBLE,   

    DoCompareCenterOfMass                    INTEGER,
    CenterOfMassPercentOfGrade               DOUBLE,
    CenterOfMassPartialCredit                INTEGER,
    UsePerecentErrorForCenterOfMass          INTEGER,
    UseRangeErrorForCenterOfMass             INTEGER,
    CenterOfMassPercentErrorAllowed          DOUBLE,
    CenterOfMassRangeErrorAllowed            DOUBLE,

   

    CheckFullyDefinedSketches                INTEGER       DEFAULT 0,
    FullyDefinedSketchPercentOfGrade         DOUBLE        DEFAULT NULL,

    DoCheckForInterference                   INTEGER       DEFAULT 0,
    CheckForInterferencePercentOfGrade       DOUBLE        DEFAULT NULL,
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
    CheckSpecificFeature1Name                VARCHAR (200) DEFAULT NULL,
    CheckSpecificFeature1EquationType        INTEGER       DEFAULT (0),
    CheckSpecificFeature1Number              INTEGER       DEFAULT (0),

    CheckForSpecificFeature2                 INTEGER       DEFAULT (0),
    CheckForSpecificFeature2PercentOfGrade   INTEGER       DEFAULT (5),
    CheckSpecificFeature2Name                VARCHAR (200) DEFAULT NULL,
    CheckSpecificFeature2EquationType        INTEGER       DEFAULT (0),
    CheckSpecificFeature2Number              INTEGER       DEFAULT (0),

    CheckForSpecificFeature3                 INTEGER       DEFAULT (0),
    CheckForSpecificFeature3PercentOfGrade   INTEGER       DEFAULT (5),
    CheckSpecificFeature3Name                VARCHAR (200) DEFAULT NULL,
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

    CheckDrawingNamedViews          INTEGER       DEFAULT (0),
    DrawingNamedViewsRequiredBitMap          INTEGER       DEFAULT (0),
    DrawingNamedViewsNotAllowedBitMap          INTEGER       DEFAULT (0),
    DrawingNamedViewsUsePartialCredit   INTEGER       DEFAULT (0),   
    DrawingNamedViewsPercentOfGrade INTEGER       DEFAULT (0),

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
                           Histogram,
                           NumBins,
                           BinSize,
                           NumPoints,
                           PhaseShift,
                           EstimatedAccuracyD1scores,
                           UpperBoundOnD1RawScores,
                           File_Id,
                           Name,
                           PercentOfTotalGrade,
                           DoCompareVolume,
                           VolumeErrorAllowed,
                           VolumePercentOfGrade,
                           DoCompareMaterial,
                           MaterialPercentOfGrade,
                           DoCompareShape,
                           UsePartialCredit,
                           ShapePercentOfGrade,
                           Assignment_Id,
                           DoCompareCenterOfMass,
                           CenterOfMassPercentOfGrade,
                           CenterOfMassPartialCredit,
                           UsePerecentErrorForCenterOfMass,
                           UseRangeErrorForCenterOfMass,
                           CenterOfMassPercentErrorAllowed,
                           CenterOfMassRangeErrorAllowed,
                         
                           isActive,
                           UseCustomProperties,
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
                           CheckNumberOfDrawingViews,
                           NumberOfDrawingViewsEquationType,
                           NumberOfDrawingViewsNumber,
                           NumberOfDrawingViewsPercentOfGrade,
                           CheckNumberAnnotationsInDrawing,
                           NumberAnnotationsInDrawingEquationType,
                           NumberAnnotationsInDrawingNumber,
                           NumberAnnotationsInDrawingPercentOfGrade
                       )
                       SELECT IdRubricItem,
                              DateCreated,
                              Histogram,
                              NumBins,
                              BinSize,
                              NumPoints,
                              PhaseShift,
                              EstimatedAccuracyD1scores,
                              UpperBoundOnD1RawScores,
                              File_Id,
                              Name,
                              PercentOfTotalGrade,
                              DoCompareVolume,
                              VolumeErrorAllowed,
                              VolumePercentOfGrade,
                              DoCompareMaterial,
                              MaterialPercentOfGrade,
                              DoCompareShape,
                              UsePartialCredit,
                              ShapePercentOfGrade,
                              Assignment_Id,
                              DoCompareCenterOfMass,
                              CenterOfMassPercentOfGrade,
                              CenterOfMassPartialCredit,
                              UsePerecentErrorForCenterOfMass,
                              UseRangeErrorForCenterOfMass,
                              CenterOfMassPercentErrorAllowed,
                              CenterOfMassRangeErrorAllowed,
                           
                              isActive,
                              UseCustomProperties,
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
                              CheckNumberOfDrawingViews,
                              NumberOfDrawingViewsEquationType,
                              NumberOfDrawingViewsNumber,
                              NumberOfDrawingViewsPercentOfGrade,
                              CheckNumberAnnotationsInDrawing,
                              NumberAnnotationsInDrawingEquationType,
                              NumberAnnotationsInDrawingNumber,
                              NumberAnnotationsInDrawingPercentOfGrade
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

                // After this command the old RubricItemJoinFile view still names columns of the
                // dropped table; the next command replaces it.
                cmd.CommandText = createRubricItemCode;
                cmd.ExecuteNonQuery();

                // need to create the view 

                var dropViewCode = @"DROP VIEW RubricItemJoinFile;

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
        RubricItem.NumberOfDrawingViewsEquationType   ,
        RubricItem.NumberOfDrawingViewsNumber          ,
        RubricItem.NumberOfDrawingViewsPercentOfGrade   ,

        RubricItem.CheckNumberAnnotationsInDrawing       ,
        RubricItem.NumberAnnotationsInDrawingEquationType ,
        RubricItem.NumberAnnotationsInDrawingNumber        ,
        RubricItem.NumberAnnotationsInDrawingPercentOfGrade ,

        RubricItem.CheckDrawingNamedViews,
        RubricItem.DrawingNamedViewsRequiredBitMap      ,
        RubricItem.DrawingNamedViewsNotAllowedBitMap     ,
        RubricItem.DrawingNamedViewsUsePartialCredit   ,
        RubricItem.DrawingNamedViewsPercentOfGrade,

   
       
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

                // The DROP and the CREATE run as one command text, so the view is missing only
                // between these two statements.
                cmd.CommandText = dropViewCode;
                cmd.ExecuteNonQuery();

            }
            catch
            {
                // The numbers come from the argument, so a failure reached from case 17 writes 17
                // back; the rebuild that already ran is not undone by this catch.
                sb.AppendLine($"Error Upgrading database from {oldVersion} to {newVersion}");
                SetSchemaNumber(cmd, oldVersion);
                return sb.ToString();
            }

            // Reached only when both commands succeed; the loop then reads 18 and runs the next
            // RubricItem rebuild.
            SetSchemaNumber(cmd, newVersion);
            sb.AppendLine($"Updated DB from version {oldVersion} to {newVersion}");


            return sb.ToString();
        }

        /// <summary>
        /// Brings four tables and both views to the next version. RubricItem loses the
        /// fully-defined-assembly columns and gains unit, body, feature, sketch, drawing-view,
        /// annotation and referenced-model checks. File gains unit and count columns, Feature gains
        /// sketch counts, a new DrawingView table is created, and Assignment gains
        /// ExportFeatureInformation. The two views are remade only after the File rebuild, because
        /// both select the new File columns.
        /// </summary>
        string UpdateDBFromVersion16to17(SQLiteConnection conn, SQLiteCommand cmd,int currentDBversionNumber)
        {

            var oldVersion = currentDBversionNumber;
            var newVersion = oldVersion + 1;


            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();


            // for rev 16 make the following changes
            /* create the new RubricItem table and copy the data and remove the old view
               copy everything over from

            */

            try
            {

                // Only columns that existed at 16 are copied. CheckForFullyDefinedAssembly and
                // FullyDefinedAssemblyPrecent are not in the new table and vanish with the
                // temporary copy. Each existing row gets the new columns' defaults: for example
                // NumFeatureNumber 10, NumRelationsPerSketchNumber 20, UnitCheckPercentOfGrade 5
                // and CheckUnits 0.
                var createRubricItemCode = @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM RubricItem;

DROP TABLE RubricItem;

CREATE TABLE RubricItem (
    IdRubricItem                           INTEGER       PRIMARY KEY AUTOINCREMENT
                                                         NOT NULL,
    DateCreated                            DATETIME,
    Histogram                              BLOB,
    NumBins                                INTEGER,
    BinSize                                DOUBLE,
    NumPoints                              INTEGER,
    PhaseShift                             INTEGER,
    EstimatedAccuracyD1scores              DOUBLE,
    UpperBoundOnD1RawScores                INTEGER,
    File_Id                                INTEGER       NOT NULL,
    Name                                   VARCHAR (100),
    PercentOfTotalGrade                    INTEGER,
    DoCompareVolume                        INTEGER,
    VolumeErrorAllowed                     DOUBLE,
    VolumePercentOfGrade                   DOUBLE,
    DoCompareMaterial                      INTEGER,
    MaterialPercentOfGrade                 DOUBLE,
    DoCompareShape                         INTEGER,
    UsePartialCredit                       INTEGER,
    ShapePercentOfGrade                    DOUBLE,
    Assignment_Id                          INTEGER       NOT NULL,
    DoCompareCenterOfMass                  INTEGER,
    CenterOfMassPercentOfGrade             DOUBLE,
    CenterOfMassPartialCredit              INTEGER,
    UsePerecentErrorForCenterOfMass        INTEGER,
    UseRangeErrorForCenterOfMass           INTEGER,
    CenterOfMassPercentErrorAllowed        DOUBLE,
    CenterOfMassRangeErrorAllowed          DOUBLE,
    KolSmirnError                          INTEGER       DEFAULT 0,
    isActive                               INTEGER       DEFAULT 1,
    UseCustomProperties                    INTEGER       DEFAULT 0,
    CheckFullyDefinedSketches              INTEGER       DEFAULT 0,
    FullyDefinedSketchPercentOfGrade       DOUBLE        DEFAULT NULL,
    DoCheckForInterference                 INTEGER       DEFAULT 0,
    CheckForInterferencePercentOfGrade     DOUBLE        DEFAULT NULL,
 
    GeometricSimilaritySensitivity         INTEGER       NOT NULL
                                                         DEFAULT 0,
     CheckUnits                    INTEGER       DEFAULT (0),
     UnitCheckPercentOfGrade                INTEGER       DEFAULT (5),
    CheckNumberOfBodies                    INTEGER       DEFAULT (0),
    BodyEquationType                       INTEGER       DEFAULT (0),
    BodyCheckPercentOfGrade                INTEGER       DEFAULT (0),
    BodyCheckBodyNumber                    INTEGER       DEFAULT (0),
    CheckNumberOfFeatures                  INTEGER       DEFAULT (0),
    NumFeatureEquationType                 INTEGER       DEFAULT (0),
    NumFeatureNumber                       INTEGER       DEFAULT (10),
    NumFeaturesPercentOfGrade              INTEGER       DEFAULT (5),
    CheckForFixedSketchConstraint          INTEGER       DEFAULT (0),
    FixedSketchConstraintPercentOfGrade    INTEGER       DEFAULT (5),
    CheckNumberOfDimsPerSketch             INTEGER       DEFAULT (0),
    NumDimsPerSketchEquationType           INTEGER       DEFAULT (0),
    NumDimsPerSketchNumber                 INTEGER       DEFAULT (5),
    NumDimsPercentOfGrade                  INTEGER       DEFAULT (5),
    CheckNumRelationsPerSketch             INTEGER       DEFAULT (0),
    NumRelationsPerSketchPercentOfGrade    INTEGER       DEFAULT (5),
    NumRelationsPerSketchEquationType      INTEGER       DEFAULT (0),
    NumRelationsPerSketchNumber            INTEGER       DEFAULT (20),
    CheckForSpecificFeature1               INTEGER       DEFAULT (0),
    CheckForSpecificFeature1PercentOfGrade INTEGER       DEFAULT (5),
    CheckSpecificFeature1Name               VARCHAR (200)       DEFAULT NULL,
    CheckSpecificFeature1EquationType      INTEGER       DEFAULT (0),
    CheckSpecificFeature1Number            INTEGER       DEFAULT (0),

CheckNumberOfDrawingViews                      INTEGER       DEFAULT (0),
NumberOfDrawingViewsEquationType         INTEGER       DEFAULT (0),
NumberOfDrawingViewsNumber               INTEGER       DEFAULT (0),
NumberOfDrawingViewsPercentOfGrade          INTEGER       DEFAULT (0),

CheckNumberAnnotationsInDrawing                      INTEGER       DEFAULT (0),
NumberAnnotationsInDrawingEquationType         INTEGER       DEFAULT (0),
NumberAnnotationsInDrawingNumber               INTEGER       DEFAULT (0),
NumberAnnotationsInDrawingPercentOfGrade          INTEGER       DEFAULT (0),

CheckDrawingReferencedModel                     INTEGER       DEFAULT (0),
DrawingReferencedModelPercentOfGrade          INTEGER       DEFAULT (0),
DrawingReferenceidRubricItem          INTEGER       DEFAULT (0),
   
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
                           Histogram,
                           NumBins,
                           BinSize,
                           NumPoints,
                           PhaseShift,
                           EstimatedAccuracyD1scores,
                           UpperBoundOnD1RawScores,
                           File_Id,
                           Name,
                           PercentOfTotalGrade,
                           DoCompareVolume,
                           VolumeErrorAllowed,
                           VolumePercentOfGrade,
                           DoCompareMaterial,
                           MaterialPercentOfGrade,
                           DoCompareShape,
                           UsePartialCredit,
                           ShapePercentOfGrade,
                           Assignment_Id,
                           DoCompareCenterOfMass,
                           CenterOfMassPercentOfGrade,
                           CenterOfMassPartialCredit,
                           UsePerecentErrorForCenterOfMass,
                           UseRangeErrorForCenterOfMass,
                           CenterOfMassPercentErrorAllowed,
                           CenterOfMassRangeErrorAllowed,
                           KolSmirnError,
                           isActive,
                           UseCustomProperties,
                           CheckFullyDefinedSketches,
                           FullyDefinedSketchPercentOfGrade,
                           DoCheckForInterference,
                           CheckForInterferencePercentOfGrade,
                         
                           GeometricSimilaritySensitivity
                       )
                       SELECT IdRubricItem,
                              DateCreated,
                              Histogram,
                              NumBins,
                              BinSize,
                              NumPoints,
                              PhaseShift,
                              EstimatedAccuracyD1scores,
                              UpperBoundOnD1RawScores,
                              File_Id,
                              Name,
                              PercentOfTotalGrade,
                              DoCompareVolume,
                              VolumeErrorAllowed,
                              VolumePercentOfGrade,
                              DoCompareMaterial,
                              MaterialPercentOfGrade,
                              DoCompareShape,
                              UsePartialCredit,
                              ShapePercentOfGrade,
                              Assignment_Id,
                              DoCompareCenterOfMass,
                              CenterOfMassPercentOfGrade,
                              CenterOfMassPartialCredit,
                              UsePerecentErrorForCenterOfMass,
                              UseRangeErrorForCenterOfMass,
                              CenterOfMassPercentErrorAllowed,
                              CenterOfMassRangeErrorAllowed,
                              KolSmirnError,
                              isActive,
                              UseCustomProperties,
                              CheckFullyDefinedSketches,
                              FullyDefinedSketchPercentOfGrade,
                              DoCheckForInterference,
                              CheckForInterferencePercentOfGrade,
                             
                              GeometricSimilaritySensitivity
                         FROM sqlitestudio_temp_table;

DROP TABLE sqlitestudio_temp_table;

CREATE INDEX [RubricItem.fk_comparisonTargets_files1_idx] ON RubricItem (
    'File_Id'
);

                CREATE INDEX[RubricItem.fk_RubricItem_Assignment1_idx] ON RubricItem(
    'Assignment_Id'
);

                PRAGMA foreign_keys = 1;
                ";

                // The RubricItem rebuild runs on its own; the later commands of this step each set
                // fresh text on the same command object.
                cmd.CommandText = createRubricItemCode;
                cmd.ExecuteNonQuery();

                // add the hasInterference column to the File Table
                // SQLite does not support the Drop or Modify Column Command
                // https://sqlite.org/lang_altertable.html
                // we need to create a new table and copy everything over and the drop the old table

                var createHasInterferenceColumnCode = @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM File;

DROP TABLE File;

CREATE TABLE File (
    IdFile                    INTEGER        PRIMARY KEY AUTOINCREMENT
                                             NOT NULL,
    FilePath                  NVARCHAR (300) COLLATE NOCASE,
    FileName                  NVARCHAR (300) COLLATE NOCASE,
    TypeSW                    BIGINT,
    Mass                      DOUBLE,
    Volume                    DOUBLE,
    Density                   DOUBLE,
    SurfaceArea               DOUBLE,
    CenterOfMassX             DOUBLE,
    CenterOfMassY             DOUBLE,
    CenterOfMassZ             DOUBLE,
    SwSumInfoSavedBy          NVARCHAR (100) COLLATE NOCASE,
    SwSumInfoCreationDate     DATETIME,
    SwSumInfoSavedDate        DATETIME,
    TypeSuperClass            NVARCHAR (1)   COLLATE NOCASE,
    ErrorWhileCollectingData  BIGINT         DEFAULT 0,
    ErrorMessage              NVARCHAR (200) DEFAULT 'none'
                                             COLLATE NOCASE,
    PrincipleMomentOfInertiaX DOUBLE         DEFAULT NULL,
    PrincipleMomentOfInertiaY DOUBLE         DEFAULT NULL,
    PrincipleMomentOfInertiaZ DOUBLE         DEFAULT NULL,
    ConstraintStatus          BIGINT,
    ConfigurationName         VARCHAR (100),
    HasInterference           INTEGER        DEFAULT NULL,
    Units                     INTEGER        DEFAULT (0) ,
 NumberOfBodies               INTEGER        DEFAULT NULL ,
NumberOfFeatures              INTEGER        DEFAULT (0) ,
NumberOfFeaturesAfterOrigin  INTEGER        DEFAULT (0) ,
NumberOfViews  INTEGER        DEFAULT (0) ,
NumberOfAnnotations  INTEGER        DEFAULT (0) 
);

INSERT INTO File (
                     IdFile,
                     FilePath,
                     FileName,
                     TypeSW,
                     Mass,
                     Volume,
                     Density,
                     SurfaceArea,
                     CenterOfMassX,
                     CenterOfMassY,
                     CenterOfMassZ,
                     SwSumInfoSavedBy,
                     SwSumInfoCreationDate,
                     SwSumInfoSavedDate,
                     TypeSuperClass,
                     ErrorWhileCollectingData,
                     ErrorMessage,
                     PrincipleMomentOfInertiaX,
                     PrincipleMomentOfInertiaY,
                     PrincipleMomentOfInertiaZ,
                     ConstraintStatus,
                     ConfigurationName,
                     HasInterference
                 )
                 SELECT IdFile,
                        FilePath,
                        FileName,
                        TypeSW,
                        Mass,
                        Volume,
                        Density,
                        SurfaceArea,
                        CenterOfMassX,
                        CenterOfMassY,
                        CenterOfMassZ,
                        SwSumInfoSavedBy,
                        SwSumInfoCreationDate,
                        SwSumInfoSavedDate,
                        TypeSuperClass,
                        ErrorWhileCollectingData,
                        ErrorMessage,
                        PrincipleMomentOfInertiaX,
                        PrincipleMomentOfInertiaY,
                        PrincipleMomentOfInertiaZ,
                        ConstraintStatus,
                        ConfigurationName,
                        HasInterference
                   FROM sqlitestudio_temp_table;

DROP TABLE sqlitestudio_temp_table;

PRAGMA foreign_keys = 1;
";

                // Rebuilds File to add Units, NumberOfBodies, NumberOfFeatures,
                // NumberOfFeaturesAfterOrigin, NumberOfViews and NumberOfAnnotations. The copy
                // carries every older column up to HasInterference, so existing files start with
                // NULL in NumberOfBodies and 0 in the others. IdFile values are kept, so
                // RubricItem, StudentFile and Feature rows that point at a file by id still match.
                cmd.CommandText = createHasInterferenceColumnCode;
                cmd.ExecuteNonQuery();


                // need to remake each view 

                var dropViewCode = @"DROP VIEW RubricItemJoinFile;

CREATE VIEW RubricItemJoinFile AS
   SELECT RubricItem.IdRubricItem,
       RubricItem.DateCreated,
       RubricItem.Histogram,
       RubricItem.NumBins,
       RubricItem.BinSize,
       RubricItem.NumPoints,
       RubricItem.PhaseShift,
       RubricItem.EstimatedAccuracyD1scores,
       RubricItem.UpperBoundOnD1RawScores,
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
       RubricItem.KolSmirnError,
      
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
       RubricItem.CheckNumberOfDimsPerSketch,
       RubricItem.NumDimsPerSketchEquationType,
       RubricItem.NumDimsPerSketchNumber,
       RubricItem.NumDimsPercentOfGrade,
       RubricItem.CheckNumRelationsPerSketch,
       RubricItem.NumRelationsPerSketchPercentOfGrade,
       RubricItem.NumRelationsPerSketchEquationType,
       RubricItem.NumRelationsPerSketchNumber,
       RubricItem.CheckForSpecificFeature1,
       RubricItem.CheckForSpecificFeature1PercentOfGrade,
       RubricItem.CheckSpecificFeature1Name,
       RubricItem.CheckSpecificFeature1EquationType,
       RubricItem.CheckSpecificFeature1Number,

RubricItem.CheckNumberOfDrawingViews,
RubricItem.NumberOfDrawingViewsEquationType   ,
RubricItem.NumberOfDrawingViewsNumber          ,
RubricItem.NumberOfDrawingViewsPercentOfGrade   ,

RubricItem.CheckNumberAnnotationsInDrawing       ,
RubricItem.NumberAnnotationsInDrawingEquationType ,
RubricItem.NumberAnnotationsInDrawingNumber        ,
RubricItem.NumberAnnotationsInDrawingPercentOfGrade ,

RubricItem.CheckDrawingReferencedModel               ,
RubricItem.DrawingReferencedModelPercentOfGrade       ,
RubricItem.DrawingReferenceidRubricItem         ,
       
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

                // Remade after both rebuilds so the view can list the new RubricItem check columns
                // and the new File count columns, joined on File_Id.
                cmd.CommandText = dropViewCode;
                cmd.ExecuteNonQuery();

                // FileAndStudentData is dropped and created in one command text so it also returns
                // the File columns added by the rebuild above, such as Units and
                // NumberOfAnnotations.
                var dropViewCode1 = @"DROP VIEW FileAndStudentData;

CREATE VIEW FileAndStudentData AS
    SELECT DataCollection.Assignment_Id,
           DataCollection.IdDataCollection,
           StudentFile.DataCollection_Id,
           StudentFile.Student_Id,
           StudentFile.File_Id,
           StudentFile.IdStudentFile,
           Student.IdStudent,
           Student.ExtractedUsername,
           Student.EmailAddress,
           Student.FirstName,
           Student.LastName,
           File.IdFile,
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
           File.ErrorMessage,
           File.ErrorWhileCollectingData,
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
      FROM DataCollection
           JOIN
           StudentFile ON StudentFile.DataCollection_Id = DataCollection.IdDataCollection
           JOIN
           Student ON StudentFile.Student_Id = Student.IdStudent
           JOIN
           File ON StudentFile.File_Id = File.IdFile;
";
                // Runs the FileAndStudentData replacement on the same command, after
                // RubricItemJoinFile has been remade.
                cmd.CommandText = dropViewCode1;
                cmd.ExecuteNonQuery();



                // Creates DrawingView, whose rows point at a File through File_Id, then rebuilds
                // Feature to add NumFixedSketchConstraints, NumDimensions and NumSketchRelations.
                // The Feature copy names only the eight older columns, so existing features start
                // with 0 in the first two counts and NULL in NumSketchRelations. The File_Id index
                // is created again because it went with the dropped Feature table.
                var createDrawingDataTable = @"PRAGMA foreign_keys = 0;

   CREATE TABLE DrawingView (
idDrawingView      INTEGER       PRIMARY KEY AUTOINCREMENT NOT NULL,
File_Id            INTEGER       NOT NULL,
Name               VARCHAR (100),
type_view          INTEGER       DEFAULT NULL,
annotationCount    INTEGER       DEFAULT NULL,
referencedDoc      VARCHAR (400),
mathTransform      VARCHAR (400),
namedRotation     INTEGER       DEFAULT NULL,
           
          
            CONSTRAINT fk_DrawingView_files1 FOREIGN KEY (
                File_Id
            )
            REFERENCES File (IdFile) 
        );


        CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                                  FROM Feature;

        DROP TABLE Feature;

        CREATE TABLE Feature (
            IdFeature                 INTEGER       PRIMARY KEY AUTOINCREMENT
                                                    NOT NULL,
            File_Id                   INTEGER       NOT NULL,
            Name                      VARCHAR (100),
            Type                      VARCHAR (100),
            CreatedBy                 VARCHAR (100),
            DateModified              DATETIME,
            DateCreated               DATETIME,
            FullDefined               INTEGER       DEFAULT NULL,
            NumFixedSketchConstraints INTEGER       DEFAULT (0),
            NumDimensions             INTEGER       DEFAULT (0),
            NumSketchRelations            INTEGER       DEFAULT NULL,
          
            CONSTRAINT fk_features_files1 FOREIGN KEY (
                File_Id
            )
            REFERENCES File (IdFile) 
        );

        INSERT INTO Feature (
                                IdFeature,
                                File_Id,
                                Name,
                                Type,
                                CreatedBy,
                                DateModified,
                                DateCreated,
                                FullDefined
                            )
                            SELECT IdFeature,
                                   File_Id,
                                   Name,
                                   Type,
                                   CreatedBy,
                                   DateModified,
                                   DateCreated,
                                   FullDefined
                              FROM sqlitestudio_temp_table;

        DROP TABLE sqlitestudio_temp_table;

        CREATE INDEX [Feature.fk_features_files1_idx] ON Feature (
            'File_Id'
);

                PRAGMA foreign_keys = 1;
                ";

                // The DrawingView creation and the Feature rebuild run as one command text, so a
                // failure inside it leaves the statements before it applied.
                cmd.CommandText = createDrawingDataTable;
                cmd.ExecuteNonQuery();

                // Rebuilds Assignment to add ExportFeatureInformation with a default of 1, so
                // every existing assignment has that option set. The copy names the nine older
                // columns, including the late-check columns from the 7 to 8 step and the export
                // columns from the 10 to 11 step.
                var createAssignmentCode = @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT *
                                          FROM Assignment;

DROP TABLE Assignment;

CREATE TABLE Assignment (
    IdAssignment                INTEGER       PRIMARY KEY AUTOINCREMENT
                                              NOT NULL,
    Name                        VARCHAR (100),
    CreationDate                DATETIME,
    CheckIfLate                 INTEGER,
    AssignmentDueDate           DATETIME,
    LatePenaltyPercentage       DOUBLE,
    isActive                    INTEGER       DEFAULT 1,
    PathToLastExport            VARCHAR (300) DEFAULT NULL,
    LastExportDate              DATETIME      DEFAULT NULL,
    ExportFeatureInformation    INTEGER       DEFAULT (1),
  
    CONSTRAINT idassignment_UNIQUE UNIQUE (
        IdAssignment
    )
);

INSERT INTO Assignment (
                           IdAssignment,
                           Name,
                           CreationDate,
                           CheckIfLate,
                           AssignmentDueDate,
                           LatePenaltyPercentage,
                           isActive,
                           PathToLastExport,
                           LastExportDate
                       )
                       SELECT IdAssignment,
                              Name,
                              CreationDate,
                              CheckIfLate,
                              AssignmentDueDate,
                              LatePenaltyPercentage,
                              isActive,
                              PathToLastExport,
                              LastExportDate
                         FROM sqlitestudio_temp_table;

DROP TABLE sqlitestudio_temp_table;

PRAGMA foreign_keys = 1;
";

                // The last of the six commands in this step; only after it succeeds does control
                // reach the code that writes 17.
                cmd.CommandText = createAssignmentCode;
                cmd.ExecuteNonQuery();




            }
            catch
            {
                // A failure in any of the six commands lands here. Commands that finished before
                // it are not undone; only the number is set back to the starting value, 16 when
                // reached from its case.
                sb.AppendLine($"Error Upgrading database from {oldVersion} to {newVersion}");
                SetSchemaNumber(cmd, oldVersion);
                return sb.ToString();
            }

            // Written only after all six commands succeed; the loop then reads 17 and calls
            // UpdateDBFromVersion17to18.
            SetSchemaNumber(cmd, newVersion);
            sb.AppendLine($"Updated DB from version {oldVersion} to {newVersion}");


            return sb.ToString();
        }

        /// <summary>
        /// Adds the interference check to RubricItem, adds HasInterference to File and remakes both
        /// views so they return it. Order matters here. RubricItemJoinFile is dropped before File
        /// is altered and created again afterwards. Both views select File.HasInterference, so they
        /// are made only once that column exists.
        /// </summary>
        string UpdateDBFromVersion15to16(SQLiteConnection conn, SQLiteCommand cmd,int currentDBversionNumber)
        {

            var oldVersion = currentDBversionNumber;
            var newVersion = oldVersion + 1;


            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();


            // for rev 15 make the following changes
            /* create the new RubricItem table and copy the data and remove the old view
               copy everything over
               CheckFullyDefinedAssembly 
                    FullyDefinedAssemblyPrecent
               to the new table
            */

            try
            {

                // The last SELECT column is quoted with a trailing space because the 12 to 13 step
                // added it under the name 'GeometricSimilaritySensitivity ' with that space. The
                // INSERT writes it into the new column spelled without the space.
                // DoCheckForInterference and CheckForInterferencePercentOfGrade are not copied, so
                // every row gets 0 and NULL. The doubled quotes are how a C# verbatim string holds
                // one double quote, so SQLite sees an ordinary quoted identifier.
                var createRubricItemCode = @"PRAGMA foreign_keys = 0;

CREATE TABLE sqlitestudio_temp_table AS SELECT*
                                          FROM RubricItem;

                DROP TABLE RubricItem;

                CREATE TABLE RubricItem(
                    IdRubricItem                     INTEGER       PRIMARY KEY AUTOINCREMENT
                
                                                                   NOT NULL,
                    DateCreated                      DATETIME,
                    Histogram                        BLOB,
                    NumBins                          INTEGER,
                    BinSize                          DOUBLE,
                    NumPoints                        INTEGER,
                    PhaseShift                       INTEGER,
                    EstimatedAccuracyD1scores        DOUBLE,
                    UpperBoundOnD1RawScores          INTEGER,
                    File_Id                          INTEGER       NOT NULL,
                    Name                             VARCHAR(100),
                    PercentOfTotalGrade              INTEGER,
                    DoCompareVolume                  INTEGER,
                    VolumeErrorAllowed               DOUBLE,
                    VolumePercentOfGrade             DOUBLE,
                    DoCompareMaterial                INTEGER,
                    MaterialPercentOfGrade           DOUBLE,
                    DoCompareShape                   INTEGER,
                    UsePartialCredit                 INTEGER,
                    ShapePercentOfGrade              DOUBLE,
                    Assignment_Id                    INTEGER       NOT NULL,
                    DoCompareCenterOfMass            INTEGER,
                    CenterOfMassPercentOfGrade       DOUBLE,
                    CenterOfMassPartialCredit        INTEGER,
                    UsePerecentErrorForCenterOfMass  INTEGER,
                    UseRangeErrorForCenterOfMass     INTEGER,
                    CenterOfMassPercentErrorAllowed  DOUBLE,
                    CenterOfMassRangeErrorAllowed    DOUBLE,
                    KolSmirnError                    INTEGER       DEFAULT 0,
                    isActive                         INTEGER       DEFAULT 1,
                    UseCustomProperties              INTEGER       DEFAULT 0,
                    CheckFullyDefinedSketches        INTEGER       DEFAULT 0,
                    FullyDefinedSketchPercentOfGrade DOUBLE        DEFAULT NULL,

                    DoCheckForInterference           INTEGER       DEFAULT 0,
                    CheckForInterferencePercentOfGrade DOUBLE        DEFAULT NULL,
                    CheckForFullyDefinedAssembly     INTEGER       NOT NULL
                
                                                                   DEFAULT 0,
                    FullyDefinedAssemblyPrecent      DOUBLE        NOT NULL
                
                                                                   DEFAULT 0,
                    GeometricSimilaritySensitivity   INTEGER       NOT NULL
                
                                                                   DEFAULT 0,
                    CONSTRAINT fk_comparisonTargets_files1 FOREIGN KEY(
                        File_Id
                    )
                
                    REFERENCES File(IdFile),
                    CONSTRAINT fk_RubricItem_Assignment1 FOREIGN KEY(
                        Assignment_Id
                    )
                
                    REFERENCES Assignment(IdAssignment)
                );

                INSERT INTO RubricItem(
                                           IdRubricItem,
                                           DateCreated,
                                           Histogram,
                                           NumBins,
                                           BinSize,
                                           NumPoints,
                                           PhaseShift,
                                           EstimatedAccuracyD1scores,
                                           UpperBoundOnD1RawScores,
                                           File_Id,
                                           Name,
                                           PercentOfTotalGrade,
                                           DoCompareVolume,
                                           VolumeErrorAllowed,
                                           VolumePercentOfGrade,
                                           DoCompareMaterial,
                                           MaterialPercentOfGrade,
                                           DoCompareShape,
                                           UsePartialCredit,
                                           ShapePercentOfGrade,
                                           Assignment_Id,
                                           DoCompareCenterOfMass,
                                           CenterOfMassPercentOfGrade,
                                           CenterOfMassPartialCredit,
                                           UsePerecentErrorForCenterOfMass,
                                           UseRangeErrorForCenterOfMass,
                                           CenterOfMassPercentErrorAllowed,
                                           CenterOfMassRangeErrorAllowed,
                                           KolSmirnError,
                                           isActive,
                                           UseCustomProperties,
                                           CheckFullyDefinedSketches,
                                           FullyDefinedSketchPercentOfGrade,
                                           CheckForFullyDefinedAssembly,
                                           FullyDefinedAssemblyPrecent,
                                           GeometricSimilaritySensitivity
                                       )
                       SELECT IdRubricItem,
                              DateCreated,
                              Histogram,
                              NumBins,
                              BinSize,
                              NumPoints,
                              PhaseShift,
                              EstimatedAccuracyD1scores,
                              UpperBoundOnD1RawScores,
                              File_Id,
                              Name,
                              PercentOfTotalGrade,
                              DoCompareVolume,
                              VolumeErrorAllowed,
                              VolumePercentOfGrade,
                              DoCompareMaterial,
                              MaterialPercentOfGrade,
                              DoCompareShape,
                              UsePartialCredit,
                              ShapePercentOfGrade,
                              Assignment_Id,
                              DoCompareCenterOfMass,
                              CenterOfMassPercentOfGrade,
                              CenterOfMassPartialCredit,
                              UsePerecentErrorForCenterOfMass,
                              UseRangeErrorForCenterOfMass,
                              CenterOfMassPercentErrorAllowed,
                              CenterOfMassRangeErrorAllowed,
                              KolSmirnError,
                              isActive,
                              UseCustomProperties,
                              CheckFullyDefinedSketches,
                              FullyDefinedSketchPercentOfGrade,
                              CheckForFullyDefinedAssembly,
                              FullyDefinedAssemblyPrecent,
                              ""GeometricSimilaritySensitivity ""
                         FROM sqlitestudio_temp_table;

                DROP TABLE sqlitestudio_temp_table;

                CREATE INDEX[RubricItem.fk_comparisonTargets_files1_idx] ON RubricItem(
                ""File_Id""
                        );

                 CREATE INDEX[RubricItem.fk_RubricItem_Assignment1_idx] ON RubricItem(
                ""Assignment_Id""
            );

                PRAGMA foreign_keys = 1;
                ";

                // After this command the old RubricItemJoinFile view still refers to the dropped
                // table's column list, which is why it is dropped next.
                cmd.CommandText = createRubricItemCode;
                cmd.ExecuteNonQuery();

                // need to remake each view and drop the rubric item first 



                // will also need to delete and remake 

                var dropViewCode = " DROP VIEW RubricItemJoinFile; ";

                // The view is dropped before the ALTER on File and created again only after it.
                cmd.CommandText = dropViewCode;
                cmd.ExecuteNonQuery();


                // add the hasInterference column to the File Table

              var alterFileTable = " alter table `File` add column `HasInterference` INTEGER  default NULL; ";
                // A plain ADD COLUMN is enough here, unlike the rebuilds, because SQLite can
                // append a nullable column with a NULL default; every existing file gets NULL.
                cmd.CommandText = alterFileTable;
                cmd.ExecuteNonQuery();


                // Lists the new interference columns from RubricItem and File.HasInterference,
                // which exists only after the ALTER above has run.
                var createRubricItemJoinFileView = @"          CREATE VIEW RubricItemJoinFile AS
            SELECT RubricItem.IdRubricItem,
                   RubricItem.DateCreated,
                   RubricItem.Histogram,
                   RubricItem.NumBins,
                   RubricItem.BinSize,
                   RubricItem.NumPoints,
                   RubricItem.PhaseShift,
                   RubricItem.EstimatedAccuracyD1scores,
                   RubricItem.UpperBoundOnD1RawScores,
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
                   RubricItem.KolSmirnError,
                   RubricItem.FullyDefinedAssemblyPrecent,
                   RubricItem.CheckForFullyDefinedAssembly,
                   RubricItem.GeometricSimilaritySensitivity,
                   RubricItem.DoCheckForInterference,
                   RubricItem.CheckForInterferencePercentOfGrade,
                    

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
                   File.HasInterference
              FROM RubricItem
                   JOIN
                   File ON RubricItem.File_Id = File.IdFile;";

                // Runs the CREATE VIEW on its own, after the DROP and the ALTER have both
                // succeeded.
                cmd.CommandText = createRubricItemJoinFileView;
                cmd.ExecuteNonQuery();


                // Drop and create share one command text. The view joins DataCollection,
                // StudentFile, Student and File, so a file appears once for each StudentFile row
                // that links it to a student and a data collection.
                var createFileAndStudentDataCode = @"DROP VIEW FileAndStudentData;

CREATE VIEW FileAndStudentData AS
    SELECT DataCollection.Assignment_Id,
           DataCollection.IdDataCollection,
           StudentFile.DataCollection_Id,
           StudentFile.Student_Id,
           StudentFile.File_Id,
           StudentFile.IdStudentFile,
           Student.IdStudent,
           Student.ExtractedUsername,
           Student.EmailAddress,
           Student.FirstName,
           Student.LastName,
           File.IdFile,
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
           File.ErrorMessage,
           File.ErrorWhileCollectingData,
           File.PrincipleMomentOfInertiaX,
           File.PrincipleMomentOfInertiaY,
           File.PrincipleMomentOfInertiaZ,
           File.ConstraintStatus,
           File.ConfigurationName,
           File.HasInterference
      FROM DataCollection
           JOIN
           StudentFile ON StudentFile.DataCollection_Id = DataCollection.IdDataCollection
           JOIN
           Student ON StudentFile.Student_Id = Student.IdStudent
           JOIN
           File ON StudentFile.File_Id = File.IdFile;";

                // The last of the five commands; after it, the schema matches version 16 and only
                // the number remains to be written.
                cmd.CommandText = createFileAndStudentDataCode;
                cmd.ExecuteNonQuery();



            }
            catch
            {
                // Reached from case 15, so a failure writes 15 back; the loop's next pass calls
                // this whole step again.
                sb.AppendLine($"Error Upgrading database from {oldVersion} to {newVersion}");
                SetSchemaNumber(cmd, oldVersion);
                return sb.ToString();
            }

            // Written only after all five commands succeed, so the loop reads 16 and calls
            // UpdateDBFromVersion16to17 with that number.
            SetSchemaNumber(cmd, newVersion);
            sb.AppendLine($"Updated DB from version {oldVersion} to {newVersion}");


            return sb.ToString();
        }

        /// <summary>
        /// Changes no table; it only drops RubricItemJoinFile and creates it again with the listed
        /// columns. The numbers are fixed at 14 and 15 instead of taken from the caller, and only
        /// the case for 14 calls this method.
        /// </summary>
        string UpdateDBFromVersion14to15(SQLiteConnection conn, SQLiteCommand cmd)
        {

            var oldVersion = 14;
            var newVersion = oldVersion + 1;


            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();


            // for rev 15 the RubricItemJoinFile view is dropped and remade

            try
            {
               // CREATE VIEW fails on a name that is already in use, so the view is dropped first
               // in its own command on the shared command object.
               var dropViewCode = "DROP VIEW RubricItemJoinFile;";

                cmd.CommandText = dropViewCode;
                cmd.ExecuteNonQuery();

               // Joins each RubricItem to its File by File_Id, so a rubric item with no matching
               // file row does not appear. It returns the rubric settings up to KolSmirnError
               // together with the File mass, geometry, summary, constraint and configuration
               // columns.
               var createRubricItemJoinFileView = @"   CREATE VIEW RubricItemJoinFile AS
    SELECT RubricItem.IdRubricItem,
           RubricItem.DateCreated,
           RubricItem.Histogram,
           RubricItem.NumBins,
           RubricItem.BinSize,
           RubricItem.NumPoints,
           RubricItem.PhaseShift,
           RubricItem.EstimatedAccuracyD1scores,
           RubricItem.UpperBoundOnD1RawScores,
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
           RubricItem.KolSmirnError,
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
           File.ConfigurationName
      FROM RubricItem
           JOIN
           File ON RubricItem.File_Id = File.IdFile; ";

                // Runs the CREATE as a second command, after the DROP has succeeded.
                cmd.CommandText = createRubricItemJoinFileView;
                cmd.ExecuteNonQuery();




            }
            catch
            {
                // Writes 14 back, so the next pass reads 14 and calls this step again.
                sb.AppendLine($"Error Upgrading database from {oldVersion} to {newVersion}");
                SetSchemaNumber(cmd, oldVersion);
                return sb.ToString();
            }

            // Writes 15, so the next pass calls UpdateDBFromVersion15to16 with 15.
            SetSchemaNumber(cmd, newVersion);
            sb.AppendLine($"Updated DB from version {oldVersion} to {newVersion}");


            return sb.ToString();
        }


        /// <summary>
        /// Adds the configuration option columns to DataCollection and ConfigurationName to File.
        /// It then remakes FileAndStudentData so it returns File.ConfigurationName. The numbers are
        /// fixed at 13 and 14.
        /// </summary>
        string UpdateDBFromVersion13to14(SQLiteConnection conn, SQLiteCommand cmd)
        {

            var oldVersion = 13;
            var newVersion = oldVersion + 1;


            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();


            // for rev 13 make the following changes
            /*                ConfigurationOptionType
                DataCollection
                     * alter table `DataCollection` add column `ConfigurationOptionType` INTEGER not null default 1
*The following are needed to support this difference. 
                alter table `DataCollection` add column `ConfigurationNameToUse`  VARCHAR (100) ;
                File Table add column `ConfigurationName`   VARCHAR (100) ;
Also need to remake the FileAndStudentDataView 
                 */ 
            // will also need to delete and remake 

            try
            {
                string createCfgColumnCode;

               // One command text holds three ALTERs and the view drop. ConfigurationOptionType is
               // NOT NULL, which SQLite allows on ADD COLUMN only with a non-null default, so
               // every existing collection gets 1. The view is dropped here and created in the
               // next command with the new File column in its list.
               createCfgColumnCode = @"
                        alter table `DataCollection` add column `ConfigurationOptionType` INTEGER not null default 1;
                        alter table `DataCollection` add column `ConfigurationNameToUse`  VARCHAR (100) ;
                        alter table `File` add column `ConfigurationName`   VARCHAR (100) ;
                       
                        DROP VIEW FileAndStudentData;";


                // If one of the four statements fails, those before it stay applied and the catch
                // below runs.
                cmd.CommandText = createCfgColumnCode;
                cmd.ExecuteNonQuery();

                 // Same join as before, with File.ConfigurationName appended to the column list;
                 // it relies on the ALTER above having added that column.
                 var createFileAndStudentDataCode = @"
CREATE VIEW FileAndStudentData AS
    SELECT DataCollection.Assignment_Id,
           DataCollection.IdDataCollection,
           StudentFile.DataCollection_Id,
           StudentFile.Student_Id,
           StudentFile.File_Id,
           StudentFile.IdStudentFile,
           Student.IdStudent,
           Student.ExtractedUsername,
           Student.EmailAddress,
           Student.FirstName,
           Student.LastName,
           File.IdFile,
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
           File.ErrorMessage,
           File.ErrorWhileCollectingData,
           File.PrincipleMomentOfInertiaX,
           File.PrincipleMomentOfInertiaY,
           File.PrincipleMomentOfInertiaZ,
           File.ConstraintStatus,
           File.ConfigurationName
      FROM DataCollection
           JOIN
           StudentFile ON StudentFile.DataCollection_Id = DataCollection.IdDataCollection
           JOIN
           Student ON StudentFile.Student_Id = Student.IdStudent
           JOIN
           File ON StudentFile.File_Id = File.IdFile;";
                // Runs the CREATE VIEW on its own, after the first command has dropped the old
                // view.
                cmd.CommandText = createFileAndStudentDataCode;
                cmd.ExecuteNonQuery();


            }
            catch
            {
                // Only the number is set back to 13; statements of the first command that ran
                // before the failure remain in the schema.
                sb.AppendLine($"Error Upgrading database from {oldVersion} to {newVersion}");
                SetSchemaNumber(cmd, oldVersion);
                return sb.ToString();
            }

            // Written after both commands succeed, so the next pass calls
            // UpdateDBFromVersion14to15.
            SetSchemaNumber(cmd, newVersion);
            sb.AppendLine($"Updated DB from version {oldVersion} to {newVersion}");


            return sb.ToString();
        }


        /// <summary>
        /// Adds DataCollection options, three RubricItem columns and File.ConstraintStatus, all
        /// through ALTER TABLE ADD COLUMN in one command. The numbers 12 and 13 are literals in
        /// both the failure and the success branch.
        /// </summary>
        string UpdateDBFromVersion12to13(SQLiteConnection conn, SQLiteCommand cmd)
        {
         

            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();

            // begining version 12 the start to have database versions  
            // for rev 12 we add 
            /*
             alter table `DataCollection` add column `isActive` INTEGER not null default 1;                        
             alter table `DataCollection` add column `DoCollectSensorData` INTEGER not null default 0;
             alter table `DataCollection` add column `UseRegularExpressionUsernameExtraction` INTEGER not null default 0;
             alter table `DataCollection` add column `RegularExpressionSyntax` VARCHAR (100);
             alter table `DataCollection` add column `DoOnlyShowFeaturesAfterTheOrigin` INTEGER not null default 1;                        

         */
            try
            {
                string createCfgColumnCode;
                // Each NOT NULL column is given a default, which SQLite requires when a NOT NULL
                // column is added to a table that may already hold rows; existing rows take that
                // default. The column `GeometricSimilaritySensitivity ` keeps its trailing space
                // inside the backticks, and the 15 to 16 rebuild reads it under that exact name.
                createCfgColumnCode = @"
                        alter table `DataCollection` add column `isActive` INTEGER not null default 1;
                        alter table `DataCollection` add column `DoCollectSensorData` INTEGER not null default 0;
                        alter table `DataCollection` add column `UseRegularExpressionUsernameExtraction` INTEGER not null default 0;
                        alter table `DataCollection` add column `RegularExpressionSyntax` VARCHAR (100);
                        alter table `DataCollection` add column `DoOnlyShowFeaturesAfterTheOrigin` INTEGER not null default 1;

                         alter table `RubricItem` add column `CheckForFullyDefinedAssembly` INTEGER not null default 0;
                         alter table `RubricItem` add column `FullyDefinedAssemblyPrecent` DOUBLE not null default 0;
                         alter table `RubricItem` add column `GeometricSimilaritySensitivity ` INTEGER not null default 0;

                         alter table `File` add column `ConstraintStatus` INTEGER ;
";

                // All ten ALTERs run as one command text, in the order written.
                cmd.CommandText = createCfgColumnCode;
                cmd.ExecuteNonQuery();
            }
            catch
            {
                // Fixed text and a fixed number, without the interpolation the later steps use.
                sb.AppendLine("Error Upgrading database from 12 to 13");
                SetSchemaNumber(cmd, 12);
                return sb.ToString();
            }

            // Writes 13 only after every ALTER ran; the next pass then calls
            // UpdateDBFromVersion13to14.
            SetSchemaNumber(cmd, 13);
            sb.AppendLine("Updated DB from version 12 to version 13. ");

            
            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds Student without its unique constraints and keeps each IdStudent, so StudentFile
        /// rows that point at a student still match. Both numbers come from desiredSchemaVersion:
        /// 12, and 12 minus 1, which is 11.
        /// </summary>
        string UpdateDBFromVersion11to12(SQLiteConnection conn, SQLiteCommand cmd)
        {
            int desiredSchemaVersion = 12;
            int oldSchemaVersion = desiredSchemaVersion - 1;
            StringBuilder sb = new StringBuilder();

            // make all the changes required to upgrade this database to the current verions

            /*drop and recreate the too unique constraints on the student table
             If I create this table new it works with this unique limit. The issue was 
             Sqlite does not support altering the schema very easily https://sqlite.org/lang_altertable.html#otheralter
             THerefore the only way to upgrade the schema is to copy the Student table to a temp table,
             recreate it without the constraints and copy the rows back.
             */

            try
            {
                string upgradeV11_code;

                // Seven statements run as one command text: foreign keys off, copy to the
                // temporary table, drop, create the plain Student table, copy the five columns
                // back, drop the copy, and foreign keys back on. The new table has no UNIQUE
                // clause and no index. Two students may therefore share a username or an email
                // address from this version on.
                upgradeV11_code = @" 
                                        PRAGMA foreign_keys = 0;
                                        CREATE TABLE sqlitestudio_temp_table AS SELECT * FROM Student;
                                        DROP TABLE Student;
                                        CREATE TABLE Student (IdStudent INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, ExtractedUsername VARCHAR (100), EmailAddress VARCHAR (100), FirstName VARCHAR (100), LastName VARCHAR (100));
                                        INSERT INTO Student (IdStudent, ExtractedUsername, EmailAddress, FirstName, LastName) SELECT IdStudent, ExtractedUsername, EmailAddress, FirstName, LastName FROM sqlitestudio_temp_table;
                                        DROP TABLE sqlitestudio_temp_table;
                                        PRAGMA foreign_keys = 1;";
                // If a statement fails part way, the ones before it stay applied and the catch
                // writes 11 back.
                cmd.CommandText = upgradeV11_code;
                cmd.ExecuteNonQuery();
                
            }
            catch
            {
                // Writes 11 back, so the next pass reads 11 and calls this step again.
                sb.AppendLine($"Error Upgrading database from {oldSchemaVersion} to {desiredSchemaVersion}");
                SetSchemaNumber(cmd, oldSchemaVersion);
                return sb.ToString();
            }

            // Writes 12; the message then reads "Updated DB from version 11 to version 12. ".
            SetSchemaNumber(cmd, desiredSchemaVersion);
            sb.AppendLine($"Updated DB from version {oldSchemaVersion} to version {desiredSchemaVersion}. ");

            return sb.ToString();
        }




        /// <summary>
        /// Adds PathToLastExport and LastExportDate to Assignment with plain ADD COLUMN, so every
        /// existing assignment starts with NULL in both. The numbers 10 and 11 are fixed.
        /// </summary>
        string UpdateDBFromVersion10to11(SQLiteConnection conn, SQLiteCommand cmd)
        {

            // make all the changes required to upgrade this database to the current verions
            StringBuilder sb = new StringBuilder();

            // begining version 11 we needed to create a fall back Assignment Path to Database For Export in case none selected
            // so if it fails to find another file to populate it with we will make a fall back
            // Therefoe we need to create a column in the database for Asignment named PathToLastExport
            try
            {
                string createCfgColumnCode;
                // Two statements in one command text; if the second fails, the first column stays
                // added while the number is set back to 10.
                createCfgColumnCode = @"   ALTER TABLE `Assignment` ADD COLUMN `PathToLastExport` VARCHAR(300) NULL  DEFAULT NULL;
                                             ALTER TABLE `Assignment` ADD COLUMN `LastExportDate` DATETIME NULL DEFAULT NULL;";
                cmd.CommandText = createCfgColumnCode;
                cmd.ExecuteNonQuery();
                
            }
            catch
            {
                // Fixed text and a fixed number; the next pass reads 10 and calls this step again.
                sb.AppendLine("Error Upgrading database from 10 to 11");
                SetSchemaNumber(cmd, 10);
                return sb.ToString();
            }

            // Written only after both columns exist; the next pass calls
            // UpdateDBFromVersion11to12.
            SetSchemaNumber(cmd, 11);
            sb.AppendLine("Updated DB from version 10 to version 11. ");


            return sb.ToString();
        }

        /// <summary>
        /// Drops two views, then runs the upgrade9to10 script from the project resources. As in the
        /// 8 to 9 step, a failed drop does not end the step: it only adds a line to the message,
        /// and the script still runs.
        /// </summary>
        string UpdateDBFromVersion9to10(SQLiteConnection conn, SQLiteCommand cmd)
        { 
            StringBuilder sb = new StringBuilder();

            // need to drop these views for this update to work
            try
            {
                // Both drops share one command text; if the first fails, the second does not run,
                // and the error only goes into the message.
                var dropCmd = "drop view CombinedRubricItemAndFile; drop view FileAndStudentData;";
                cmd.CommandText = dropCmd;
                cmd.ExecuteNonQuery();
            }
            catch
            {
                sb.AppendLine("Error Upgrading database view Combined Rubric Item and File");

            }
            // this isn't a restirctive update so neeed to drop the indecies as well

            try
            {              
                // The SQL for this step is in the resources, not in this file, so what the step
                // changes is defined there; it runs as one command text on the loop's connection.
                string ctext = Properties.Resources.upgrade9to10;

                cmd.CommandText = ctext;
                cmd.ExecuteNonQuery();

                // 9 to 10 writes its number only when the script succeeds.
                // On failure the number stays at 9, so the loop runs this step again on every pass
                // until the counter in UpdateDBToCurrentVersion stops it.
                SetSchemaNumber(cmd, 10);
                sb.AppendLine("Updated DB from version 9 to version 10. ");


                return sb.ToString();
            }
            catch
            {
                // A failure in the script, or in writing 10, lands here. The message asks the user
                // to contact support, and 9 is written back.
                sb.AppendLine("Errors Upgrading DB from version 9 to version 10. ");
                sb.AppendLine("Contact Support help@graderdesk.example");
                SetSchemaNumber(cmd, 9);
                return sb.ToString();
            }
            
        }

        /// <summary>
        /// Drops FileAndStudentData and creates it again, with ErrorMessage and
        /// ErrorWhileCollectingData at the end of its column list.
        /// </summary>
        string UpdateDBFromVersion8to9(SQLiteConnection conn, SQLiteCommand cmd)
        {
            StringBuilder sb = new StringBuilder();

            // before we update the schema version the FileAndStudentData view needs to be dropped or else will haave local messups to the query
            try
            {
                // A failed drop only adds a line to the message; the CREATE VIEW below still runs
                // in its own try.
                var dropCmd = "drop view FileAndStudentData;";

                cmd.CommandText = dropCmd;
                cmd.ExecuteNonQuery();
            }
            catch
            {
                sb.AppendLine("Error modifying database view File and Student Data  ");
            }
            // in this update all we are doing is recreating a viee to allow it to query to an error file
            // the update code looks like this

             try
            {

            // Joins each StudentFile row to its DataCollection, Student and File. All three joins
            // are inner joins, so a row missing any one of them is left out of the view.
            string createFileAndStudentDataCode = @"CREATE VIEW FileAndStudentData AS
                SELECT DataCollection.Assignment_Id,
                       DataCollection.IdDataCollection,
                       StudentFile.DataCollection_Id,
                       StudentFile.Student_Id,
                       StudentFile.File_Id,
                       StudentFile.IdStudentFile,
                       Student.IdStudent,
                       Student.ExtractedUsername,
                       Student.EmailAddress,
                       Student.FirstName,
                       Student.LastName,
                       File.IdFile,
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
                       File.ErrorMessage,
                       File.ErrorWhileCollectingData
                  FROM DataCollection
                       JOIN
                       StudentFile ON StudentFile.DataCollection_Id = DataCollection.IdDataCollection
                       JOIN
                       Student ON StudentFile.Student_Id = Student.IdStudent
                       JOIN
                       File ON StudentFile.File_Id = File.IdFile;";
                cmd.CommandText = createFileAndStudentDataCode;
                cmd.ExecuteNonQuery();
                // Written inside the try, so if writing 9 throws, the catch writes 8 instead and
                // reports the error text.
                SetSchemaNumber(cmd, 9);
                sb.AppendLine("Updated DB from version 8 to version 9. ");


                return sb.ToString();
            }
        catch
            {
                // The two lines of text come before the number is written back, so they are in the
                // message even if that write throws.
                sb.AppendLine("Errors Upgrading DB from version 8 to version 9. ");
                sb.AppendLine("Contact Support help@graderdesk.example");
                // Writes 8 back, so the next pass reads 8 and calls this step again.
                SetSchemaNumber(cmd, 8);
                return sb.ToString();
            }
            
        }

        /// <summary>
        /// Adds the late-submission columns to Assignment. Unlike the later steps, it returns
        /// literal strings instead of building them, and it writes 8 inside the try.
        /// </summary>
        string UpdateDBFromVersion7to8(SQLiteConnection conn, SQLiteCommand cmd)
        {
            // add the new columns for upgrade to 8
            try
            {

                // Three ALTERs in one command text. The columns are nullable with no default, so
                // existing assignments get NULL in CheckIfLate, AssignmentDueDate and
                // LatePenaltyPercentage.
                string addLateCheckColumnsCode = @"ALTER TABLE Assignment ADD COLUMN CheckIfLate INTEGER;
                                        alter table Assignment add column AssignmentDueDate datetime;
                                         alter table Assignment add column LatePenaltyPercentage DOUBLE;
                                       ";
                cmd.CommandText = addLateCheckColumnsCode;
                cmd.ExecuteNonQuery();
                // Inside the try, so the number is written only after all three ALTERs ran; if
                // this write throws, the catch writes 7.
                SetSchemaNumber(cmd, 8);
            }
            catch
            {
                // Writes 7 back, so the next pass reads 7 and calls this step again.
                SetSchemaNumber(cmd, 7);
                return "Errors Upgrading DB from version 7 to 8. Contact Support help@graderdesk.example. ";
            }

            // Reached only when the try completed, so 8 has already been written.
            return "Updated DB from version 7 to version 8. ";
        }

        /// <summary>
        /// Reads schema_version through the given command and replaces that command's text, so a
        /// caller must set its own text again before its next execution.
        /// </summary>
        int GetSchemaNumber(SQLiteCommand cmd)
        {
            string stm = "PRAGMA schema_version";

            cmd.CommandText = stm;
            return Convert.ToInt32(cmd.ExecuteScalar());
        }

        /// <summary>
        /// Overwrites schema_version with versionNumber. It is internal static so that code outside
        /// this class can write the number too. The command's text is replaced. SQLite itself adds
        /// one to this number for every schema change, so a step that fails part way writes its
        /// old number back here; otherwise the changes it did make would record a later version.
        /// </summary>
        internal static void SetSchemaNumber(SQLiteCommand cmd, int versionNumber)
        {
            cmd.CommandText = String.Format("pragma schema_version={0}", versionNumber);
            cmd.ExecuteNonQuery();
        }
    }
}
