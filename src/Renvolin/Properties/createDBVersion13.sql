PRAGMA foreign_keys = 0;

CREATE TABLE Assignment (
    IdAssignment          INTEGER       PRIMARY KEY AUTOINCREMENT
                                        NOT NULL,
    Name                  VARCHAR (100),
    CreationDate          DATETIME,
    isActive              INTEGER       DEFAULT 1,
    CheckIfLate           INTEGER,
    AssignmentDueDate     DATETIME,
    LatePenaltyPercentage DOUBLE,
    PathToLastExport      VARCHAR (300) NULL
                                        DEFAULT NULL,
    LastExportDate        DATETIME      NULL
                                        DEFAULT NULL,
    CONSTRAINT idassignment_UNIQUE UNIQUE (
        IdAssignment
    )
);

CREATE TABLE Student (
    IdStudent         INTEGER       PRIMARY KEY AUTOINCREMENT
                                    NOT NULL,
    ExtractedUsername VARCHAR (100),
    EmailAddress      VARCHAR (100),
    FirstName         VARCHAR (100),
    LastName          VARCHAR (100)
);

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
    ConstraintStatus          INTEGER
);

CREATE TABLE Feature (
    IdFeature    INTEGER       PRIMARY KEY AUTOINCREMENT
                               NOT NULL,
    File_Id      INTEGER       NOT NULL,
    Name         VARCHAR (100),
    Type         VARCHAR (100),
    CreatedBy    VARCHAR (100),
    DateModified DATETIME,
    DateCreated  DATETIME,
    FullDefined  INTEGER       DEFAULT NULL,
    CONSTRAINT fk_features_files1 FOREIGN KEY (
        File_Id
    )
    REFERENCES File (IdFile)
);

CREATE INDEX [Feature.fk_features_files1_idx] ON Feature (
    'File_Id'
);

CREATE TABLE CustomProperty (
    idCustomProperties INTEGER       PRIMARY KEY AUTOINCREMENT
                                     NOT NULL,
    Name               VARCHAR (100),
    Value              VARCHAR (300),
    File_IdFile        INTEGER       NOT NULL,
    CONSTRAINT fk_CustomProperty_File1 FOREIGN KEY (
        File_IdFile
    )
    REFERENCES File (IdFile)
);

CREATE INDEX [CustomProperty.fk_CustomProperty_File1_idx] ON CustomProperty (
    'File_IdFile'
);

CREATE TABLE DataCollection (
    IdDataCollection                       INTEGER       PRIMARY KEY AUTOINCREMENT
                                                         NOT NULL,
    CreationDate                           DATETIME,
    UseDocumentUnits                       INTEGER,
    AssignmentType                         INTEGER,
    RootPath                               VARCHAR (300),
    BeginningUserNameIdentifier            VARCHAR (100),
    EndingUserNameIdentifier               VARCHAR (100),
    DoGradeParts                           INTEGER,
    DoGradeAssemblies                      INTEGER,
    DoGradeDrawings                        INTEGER,
    Assignment_Id                          INTEGER       NOT NULL,
    SavePartFilesAsSTL                     INTEGER,
    SaveIsometricScreenshot                INTEGER,
    SaveFilesInRootFolder                  INTEGER,
    ExportFeatureData                      INTEGER,
    KeepAllUserFilesOpen                   INTEGER,
    ExportCSV                              INTEGER,
    isActive                               INTEGER       NOT NULL
                                                         DEFAULT 1,
    DoCollectSensorData                    INTEGER       NOT NULL
                                                         DEFAULT 0,
    UseRegularExpressionUsernameExtraction INTEGER       NOT NULL
                                                         DEFAULT 0,
    RegularExpressionSyntax                VARCHAR (100),
    DoOnlyShowFeaturesAfterTheOrigin       INTEGER       NOT NULL
                                                         DEFAULT 1,
    CONSTRAINT fk_DataCollection_Assignment1 FOREIGN KEY (
        Assignment_Id
    )
    REFERENCES Assignment (IdAssignment)
);

CREATE INDEX [DataCollection.fk_DataCollection_Assignment1_idx] ON DataCollection (
    'Assignment_Id'
);

CREATE TABLE StudentFile (
    IdStudentFile     INTEGER PRIMARY KEY AUTOINCREMENT
                              NOT NULL,
    Student_Id        INTEGER NOT NULL,
    File_Id           INTEGER NOT NULL,
    DataCollection_Id INTEGER NOT NULL,
    CONSTRAINT fk_StudentFile_Student1 FOREIGN KEY (
        Student_Id
    )
    REFERENCES Student (IdStudent),
    CONSTRAINT fk_StudentFile_files1 FOREIGN KEY (
        File_Id
    )
    REFERENCES File (IdFile),
    CONSTRAINT fk_StudentFile_DataCollection1 FOREIGN KEY (
        DataCollection_Id
    )
    REFERENCES DataCollection (IdDataCollection)
);

CREATE INDEX [StudentFile.fk_StudentFile_Student1_idx] ON StudentFile (
    'Student_Id'
);

CREATE INDEX [StudentFile.fk_StudentFile_files1_idx] ON StudentFile (
    'File_Id'
);

CREATE INDEX [StudentFile.fk_StudentFile_DataCollection1_idx] ON StudentFile (
    'DataCollection_Id'
);

CREATE TABLE RubricItem (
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
    CheckForFullyDefinedAssembly     INTEGER       NOT NULL
                                                   DEFAULT 0,
    FullyDefinedAssemblyPrecent      DOUBLE        NOT NULL
                                                   DEFAULT 0,
    [GeometricSimilaritySensitivity ] INTEGER      NOT NULL
                                                   DEFAULT 0,
    CONSTRAINT fk_comparisonTargets_files1 FOREIGN KEY (
        File_Id
    )
    REFERENCES File (IdFile),
    CONSTRAINT fk_RubricItem_Assignment1 FOREIGN KEY (
        Assignment_Id
    )
    REFERENCES Assignment (IdAssignment)
);

CREATE INDEX [RubricItem.fk_comparisonTargets_files1_idx] ON RubricItem (
    'File_Id'
);

CREATE INDEX [RubricItem.fk_RubricItem_Assignment1_idx] ON RubricItem (
    'Assignment_Id'
);

CREATE TABLE StudentFile_has_RubricItemData (
    IdStudentFile_has_RubricItemData INTEGER PRIMARY KEY AUTOINCREMENT
                                             NOT NULL,
    StudentFile_Id                   INTEGER NOT NULL,
    RubricItem_Id                    INTEGER NOT NULL,
    D1score                          DOUBLE,
    ScalingFactor                    DOUBLE,
    ScaledD1score                    DOUBLE,
    RawD1Score                       DOUBLE,
    KolSmirnTestScore                INTEGER,
    CONSTRAINT fk_StudentFile_has_RubricItemData_StudentFile1 FOREIGN KEY (
        StudentFile_Id
    )
    REFERENCES StudentFile (IdStudentFile),
    CONSTRAINT fk_StudentFile_has_RubricItemData_RubricItem1 FOREIGN KEY (
        RubricItem_Id
    )
    REFERENCES RubricItem (IdRubricItem)
);

CREATE INDEX [StudentFile_has_RubricItemData.fk_StudentFile_has_RubricItemData_StudentFile1_idx] ON StudentFile_has_RubricItemData (
    'StudentFile_Id'
);

CREATE INDEX [StudentFile_has_RubricItemData.fk_StudentFile_has_RubricItemData_RubricItem1_idx] ON StudentFile_has_RubricItemData (
    'RubricItem_Id'
);

CREATE TABLE CustomFile (
    idCustomFiles                   INTEGER       PRIMARY KEY AUTOINCREMENT
                                                  NOT NULL,
    Type                            VARCHAR (100),
    FullFilePath                    VARCHAR (300),
    idStudentFileWithRubricItemData INTEGER       NOT NULL,
    CONSTRAINT fk_CustomFile_StudentFile_has_RubricItemData1 FOREIGN KEY (
        idStudentFileWithRubricItemData
    )
    REFERENCES StudentFile_has_RubricItemData (IdStudentFile_has_RubricItemData)
);

CREATE INDEX [CustomFile.fk_CustomFile_StudentFile_has_RubricItemData1_idx] ON CustomFile (
    'idStudentFileWithRubricItemData'
);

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
           JOIN
           File ON RubricItem.File_Id = File.IdFile;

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
           File.ErrorWhileCollectingData
      FROM DataCollection
           JOIN
           StudentFile ON StudentFile.DataCollection_Id = DataCollection.IdDataCollection
           JOIN
           Student ON StudentFile.Student_Id = Student.IdStudent
           JOIN
           File ON StudentFile.File_Id = File.IdFile;

PRAGMA foreign_keys = 1;
