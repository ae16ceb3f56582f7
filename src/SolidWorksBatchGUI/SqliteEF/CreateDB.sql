-- Creates a new database of SolidWorksBatchGUI at schema Configuration.DBschemaNumber (12):
-- the tables and views the entities of mainEntities3 map to (Model3.ssdl). Run by DbHelperEF.PrepareDBforUse.
CREATE TABLE Assignment (
    IdAssignment          INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    Name                  VARCHAR (100),
    CreationDate          DATETIME,
    CheckIfLate           INTEGER,
    AssignmentDueDate     DATETIME,
    LatePenaltyPercentage DOUBLE,
    isActive              INTEGER DEFAULT 1,
    PathToLastExport      VARCHAR (300),
    LastExportDate        DATETIME
);
CREATE TABLE Student (IdStudent INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, ExtractedUsername VARCHAR (100), EmailAddress VARCHAR (100), FirstName VARCHAR (100), LastName VARCHAR (100));
CREATE TABLE File (
    IdFile                    INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    FilePath                  VARCHAR (500),
    FileName                  VARCHAR (200),
    TypeSW                    INTEGER,
    Mass                      DOUBLE,
    Volume                    DOUBLE,
    Density                   DOUBLE,
    SurfaceArea               DOUBLE,
    CenterOfMassX             DOUBLE,
    CenterOfMassY             DOUBLE,
    CenterOfMassZ             DOUBLE,
    SwSumInfoSavedBy          VARCHAR (100),
    SwSumInfoCreationDate     DATETIME,
    SwSumInfoSavedDate        DATETIME,
    TypeSuperClass            VARCHAR (10),
    ErrorWhileCollectingData  INTEGER,
    ErrorMessage              VARCHAR (1000),
    PrincipleMomentOfInertiaX DOUBLE,
    PrincipleMomentOfInertiaY DOUBLE,
    PrincipleMomentOfInertiaZ DOUBLE
);
CREATE TABLE Feature (
    IdFeature    INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    File_Id      INTEGER NOT NULL REFERENCES File (IdFile),
    Name         VARCHAR (200),
    Type         VARCHAR (100),
    CreatedBy    VARCHAR (100),
    DateModified DATETIME,
    DateCreated  DATETIME,
    FullDefined  INTEGER
);
CREATE TABLE CustomProperty (
    idCustomProperties INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    Name               VARCHAR (200),
    Value              VARCHAR (500),
    File_IdFile        INTEGER NOT NULL REFERENCES File (IdFile)
);
CREATE TABLE DataCollection (
    IdDataCollection            INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    CreationDate                DATETIME,
    UseDocumentUnits            INTEGER,
    AssignmentType              INTEGER,
    RootPath                    VARCHAR (500),
    BeginningUserNameIdentifier VARCHAR (100),
    EndingUserNameIdentifier    VARCHAR (100),
    DoGradeParts                INTEGER,
    DoGradeAssemblies           INTEGER,
    DoGradeDrawings             INTEGER,
    Assignment_Id               INTEGER NOT NULL REFERENCES Assignment (IdAssignment),
    ExportCSV                   INTEGER,
    SavePartFilesAsSTL          INTEGER,
    SaveIsometricScreenshot     INTEGER,
    SaveFilesInRootFolder       INTEGER,
    ExportFeatureData           INTEGER,
    KeepAllUserFilesOpen        INTEGER
);
CREATE TABLE StudentFile (
    IdStudentFile     INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    Student_Id        INTEGER NOT NULL REFERENCES Student (IdStudent),
    File_Id           INTEGER NOT NULL REFERENCES File (IdFile),
    DataCollection_Id INTEGER NOT NULL REFERENCES DataCollection (IdDataCollection)
);
CREATE TABLE RubricItem (
    IdRubricItem                     INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    DateCreated                      DATETIME,
    Histogram                        BLOB,
    NumBins                          INTEGER,
    BinSize                          DOUBLE,
    NumPoints                        INTEGER,
    PhaseShift                       INTEGER,
    EstimatedAccuracyD1scores        DOUBLE,
    UpperBoundOnD1RawScores          INTEGER,
    File_Id                          INTEGER NOT NULL REFERENCES File (IdFile),
    Name                             VARCHAR (100),
    PercentOfTotalGrade              INTEGER,
    DoCompareVolume                  INTEGER,
    VolumeErrorAllowed               DOUBLE,
    VolumePercentOfGrade             DOUBLE,
    DoCompareMaterial                INTEGER,
    MaterialPercentOfGrade           DOUBLE,
    DoCompareShape                   INTEGER,
    UsePartialCredit                 INTEGER,
    ShapePercentOfGrade              DOUBLE,
    Assignment_Id                    INTEGER NOT NULL REFERENCES Assignment (IdAssignment),
    DoCompareCenterOfMass            INTEGER,
    CenterOfMassPercentOfGrade       DOUBLE,
    CenterOfMassPartialCredit        INTEGER,
    UsePerecentErrorForCenterOfMass  INTEGER,
    UseRangeErrorForCenterOfMass     INTEGER,
    CenterOfMassPercentErrorAllowed  DOUBLE,
    CenterOfMassRangeErrorAllowed    DOUBLE,
    FullyDefinedSketchPercentOfGrade DOUBLE,
    isActive                         INTEGER DEFAULT 1,
    UseCustomProperties              INTEGER DEFAULT 0,
    CheckFullyDefinedSketches        INTEGER DEFAULT 0,
    KolSmirnError                    INTEGER DEFAULT 0
);
CREATE TABLE StudentFile_has_RubricItemData (
    IdStudentFile_has_RubricItemData INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    StudentFile_Id                   INTEGER NOT NULL REFERENCES StudentFile (IdStudentFile),
    RubricItem_Id                    INTEGER NOT NULL REFERENCES RubricItem (IdRubricItem),
    D1score                          DOUBLE,
    ScalingFactor                    DOUBLE,
    ScaledD1score                    DOUBLE,
    RawD1Score                       DOUBLE,
    KolSmirnTestScore                INTEGER
);
CREATE TABLE CustomFile (
    idCustomFiles                   INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    Type                            VARCHAR (100),
    FullFilePath                    VARCHAR (500),
    idStudentFileWithRubricItemData INTEGER NOT NULL REFERENCES StudentFile_has_RubricItemData (IdStudentFile_has_RubricItemData)
);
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
           File.PrincipleMomentOfInertiaZ
      FROM DataCollection
           JOIN StudentFile ON StudentFile.DataCollection_Id = DataCollection.IdDataCollection
           JOIN Student ON StudentFile.Student_Id = Student.IdStudent
           JOIN File ON StudentFile.File_Id = File.IdFile;
CREATE VIEW RubricItemJoinFile AS
    SELECT RubricItem.*,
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
           File.PrincipleMomentOfInertiaZ
      FROM RubricItem
           JOIN File ON RubricItem.File_Id = File.IdFile;
