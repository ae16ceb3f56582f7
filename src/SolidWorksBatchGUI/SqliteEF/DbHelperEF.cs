using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using SolidWorks.Interop.swconst;
using SolidWorksBatchGUI.Grading;

namespace SolidWorksBatchGUI.SqliteEF
{
    /// <summary>
    /// The program's database (SQLite through Entity Framework, context mainEntities3): creates it
    /// on first start at Configuration.pathToDB, and reads and writes assignments, data
    /// collections, students, files, features and rubric items. Queries are limited to the
    /// selected assignment (CurrentAssignmentID). Follows Renvolin's DBHelper where a member
    /// corresponds.
    /// </summary>
    internal class DbHelperEF
    {
        private static int currentAssignmentID = -1;

        internal static mainEntities3 DBcontext { get; set; }

        internal static int CurrentAssignmentID
        {
            get { return currentAssignmentID; }
        }

        /// <summary>
        /// Creates the database file from the embedded script when it does not exist, then opens
        /// the context. Returns the text for the status box.
        /// </summary>
        internal string PrepareDBforUse()
        {
            string message = "";
            string connectionString = new SQLiteConnectionStringBuilder() { DataSource = Configuration.pathToDB }.ConnectionString;
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                bool newDatabase = !System.IO.File.Exists(Configuration.pathToDB);
                conn.Open();
                SQLiteCommand cmd = conn.CreateCommand();
                if (newDatabase)
                {
                    using (StreamReader reader = new StreamReader(typeof(DbHelperEF).Assembly.GetManifestResourceStream("SqliteEF.CreateDB.sql")))
                    {
                        cmd.CommandText = reader.ReadToEnd();
                    }
                    cmd.ExecuteNonQuery();
                    // The schema number is kept in the file's schema_version, as Renvolin keeps it.
                    cmd.CommandText = String.Format("pragma schema_version={0}", Configuration.DBschemaNumber);
                    cmd.ExecuteNonQuery();
                    message = "\nCreated a new database: " + Configuration.pathToDB;
                }
                cmd.CommandText = "PRAGMA schema_version";
                int schemaNumber = Convert.ToInt32(cmd.ExecuteScalar());
                if (schemaNumber != Configuration.DBschemaNumber)
                {
                    message += "\nThe database " + Configuration.pathToDB + " has schema " + schemaNumber + "; this version of Garterel uses schema " + Configuration.DBschemaNumber + ".";
                }
            }

            var entityBuilder = new EntityConnectionStringBuilder()
            {
                Provider = "System.Data.SQLite.EF6",
                ProviderConnectionString = connectionString,
                Metadata = @"res://*/SqliteEF.Model3.csdl|res://*/SqliteEF.Model3.ssdl|res://*/SqliteEF.Model3.msl"
            };
            DBcontext = new mainEntities3(entityBuilder.ConnectionString);
            return message;
        }

        internal static void CloseDatabaseConnection()
        {
            if (DBcontext != null)
            {
                DBcontext.Dispose();
                DBcontext = null;
            }
        }

        /// <summary>
        /// Detaching every tracked entry throws away pending changes, so later queries reload from
        /// the database. Error handlers use it so that one failed entity does not block every later
        /// SaveChanges.
        /// </summary>
        internal static void RefreshDBContext()
        {
            DBcontext.ChangeTracker.Entries().Where(e => e.Entity != null).ToList().ForEach(e => e.State = EntityState.Detached);
        }

        #region assignments

        internal void AddOneAssignmentIfNonExist()
        {
            if (DBcontext.Assignments.Count() == 0)
            {
                AddAssignmentWithName("Default Assignment");
            }
        }

        /// <summary>
        /// Adds an active assignment with the default late settings. The selection stays as it is:
        /// MainForm selects the new assignment through the combo box.
        /// </summary>
        internal static void AddAssignmentWithName(string name)
        {
            var a = new Assignment()
            {
                CreationDate = DateTime.Now,
                Name = name,
                CheckIfLate = Convert.ToInt32(false),
                AssignmentDueDate = DateTime.Now,
                LatePenaltyPercentage = 25,
                isActive = 1,
                PathToLastExport = "",
                LastExportDate = DateTime.MinValue
            };
            DBcontext.Assignments.Add(a);
            DBcontext.SaveChanges();
        }

        /// <summary>
        /// The active assignments, with the columns Name, CreationDate and IdAssignment that the
        /// combo box binds to.
        /// </summary>
        internal DataTable GetListOfAssignmentsAsDataTable()
        {
            var assignments = (from a in DBcontext.Assignments
                               where a.isActive == 1
                               select new { a.Name, a.CreationDate, a.IdAssignment }).ToList();
            DataTable dataTable = new DataTable("Assignments");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("CreationDate");
            dataTable.Columns.Add("IdAssignment");
            foreach (var a in assignments)
            {
                dataTable.Rows.Add(a.Name, a.CreationDate, a.IdAssignment);
            }
            return dataTable;
        }

        /// <summary>
        /// Makes an assignment the selected one: its late settings go to Configuration and its
        /// active rubric items to Configuration.RubricItemsCombined. Throws if no assignment has
        /// the id.
        /// </summary>
        internal void SelectActiveAssignment(int id)
        {
            var a = (from aa in DBcontext.Assignments where aa.IdAssignment == id select aa).First();
            currentAssignmentID = id;
            Configuration.LatePenaltyPercentage = Convert.ToDouble(a.LatePenaltyPercentage ?? 25);
            Configuration.AssignmentDueDateForLateCheck = a.AssignmentDueDate ?? DateTime.Now;
            Configuration.CheckIfLate = Convert.ToBoolean(a.CheckIfLate ?? 0);
            Configuration.rubricItemsToDelete.Clear();
            Configuration.RubricItemsCombined = new BindingList<RubricItemJoinFile>(GetListOfRubricItemJoinFile());
        }

        internal static string GetAssignmentName()
        {
            return (from a in DBcontext.Assignments
                    where a.IdAssignment == CurrentAssignmentID
                    select a.Name).First();
        }

        internal static void UpdateAssignmentName(string name)
        {
            var a = (from aa in DBcontext.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.Name = name;
            DBcontext.SaveChanges();
        }

        /// <summary>
        /// A soft delete (isActive = 0); the selection falls back to the default assignment, id 1.
        /// MainForm refuses to delete that one.
        /// </summary>
        internal static void DeleteAssignment()
        {
            var a = (from aa in DBcontext.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.isActive = 0;
            DBcontext.SaveChanges();
            // Selected with its own settings and rubric items, which MainForm's combo box then
            // saves back to it.
            new DbHelperEF().SelectActiveAssignment(1);
        }

        /// <summary>
        /// Saves the selected assignment's settings from Configuration: the late settings and the
        /// rubric items edited in the configuration form (new ones are added with their correct
        /// answer file, removed ones are made inactive).
        /// </summary>
        internal void UpdateAssignmentInformation()
        {
            var a = (from aa in DBcontext.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.LatePenaltyPercentage = Configuration.LatePenaltyPercentage;
            a.AssignmentDueDate = Configuration.AssignmentDueDateForLateCheck;
            a.CheckIfLate = Convert.ToInt32(Configuration.CheckIfLate);

            foreach (RubricItemJoinFile ru in Configuration.rubricItemsToDelete)
            {
                if (ru.IdRubricItem != 0)
                {
                    DBcontext.RubricItems.Where(r => r.IdRubricItem == ru.IdRubricItem).Single().isActive = 0;
                }
            }
            Configuration.rubricItemsToDelete.Clear();

            foreach (RubricItemJoinFile ru in Configuration.RubricItemsCombined)
            {
                File f;
                RubricItem r;
                if (ru.IdRubricItem == 0)
                {
                    // A new rubric item: its correct answer file is stored as a File of type "r".
                    f = new File() { TypeSuperClass = "r" };
                    r = new RubricItem() { DateCreated = DateTime.Now };
                }
                else
                {
                    f = DBcontext.Files.Where(x => x.IdFile == ru.File_Id).Single();
                    r = DBcontext.RubricItems.Where(x => x.IdRubricItem == ru.IdRubricItem).Single();
                }
                f.FilePath = ru.FilePath.Trim().Trim('\"');
                f.FileName = Path.GetFileName(f.FilePath);
                ru.Assignment_Id = CurrentAssignmentID;
                CopyProperties_RubricItemJoinFile_toRubricItem(ru, r);
                if (ru.IdRubricItem == 0)
                {
                    DBcontext.Files.Add(f);
                    DBcontext.SaveChanges();
                    r.File_Id = f.IdFile;
                    DBcontext.RubricItems.Add(r);
                    DBcontext.SaveChanges();
                    ru.IdRubricItem = r.IdRubricItem;
                    ru.File_Id = f.IdFile;
                }
            }
            DBcontext.SaveChanges();
        }

        /// <summary>
        /// These RubricItem properties are keys, navigation properties or results of the
        /// pre-analysis (UpdateRubricItemWithFileComparisonData), so the form's values do not
        /// overwrite them.
        /// </summary>
        private static readonly List<string> doNotModifyListRubricItemProps = new List<string>()
        {
            "IdRubricItem", "DateCreated", "Histogram", "NumBins", "BinSize", "NumPoints", "PhaseShift",
            "EstimatedAccuracyD1scores", "UpperBoundOnD1RawScores", "File_Id", "Assignment", "File", "StudentFile_has_RubricItemData"
        };

        private static void CopyProperties_RubricItemJoinFile_toRubricItem(RubricItemJoinFile ru, RubricItem rubricItem)
        {
            foreach (PropertyInfo prop in typeof(RubricItem).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!doNotModifyListRubricItemProps.Contains(prop.Name))
                {
                    prop.SetValue(rubricItem, typeof(RubricItemJoinFile).GetProperty(prop.Name).GetValue(ru));
                }
            }
        }

        internal static void UpdateAssignmentExportInformation()
        {
            var a = (from aa in DBcontext.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.PathToLastExport = Configuration.combinedOutputFiles;
            a.LastExportDate = DateTime.Now;
            DBcontext.SaveChanges();
        }

        #endregion

        #region data collection

        /// <summary>
        /// A data collection row of the selected assignment with the settings of this run; returns
        /// its id.
        /// </summary>
        internal int InsertDataCollection()
        {
            var d = new DataCollection()
            {
                Assignment_Id = CurrentAssignmentID,
                CreationDate = DateTime.Now,
                UseDocumentUnits = Convert.ToInt32(Configuration.usedocumentUnits),
                AssignmentType = Convert.ToInt32(Configuration.selectedAssignmentType),
                RootPath = Configuration.rootPath,
                BeginningUserNameIdentifier = Configuration.beginninguserNameSeperatorArray.FirstOrDefault(),
                EndingUserNameIdentifier = Configuration.endinguserNameSeperatorArray.FirstOrDefault(),
                DoGradeParts = Convert.ToInt32(Configuration.doGradePartsFiles),
                DoGradeAssemblies = Convert.ToInt32(Configuration.doGradeAssemblyFiles),
                DoGradeDrawings = Convert.ToInt32(Configuration.doGradeDrawingFiles),
                ExportCSV = Convert.ToInt32(Configuration.ExportCSVFiles),
                SavePartFilesAsSTL = Convert.ToInt32(Configuration.SavePartFilesAsStL),
                SaveIsometricScreenshot = Convert.ToInt32(Configuration.takeScreenShot),
                SaveFilesInRootFolder = Convert.ToInt32(Configuration.saveExportedFormatInRootFolder),
                ExportFeatureData = Convert.ToInt32(Configuration.ExportFeatureData),
                KeepAllUserFilesOpen = Convert.ToInt32(Configuration.KeepSingleUsersFilesOpen)
            };
            DBcontext.DataCollections.Add(d);
            DBcontext.SaveChanges();
            return Convert.ToInt32(d.IdDataCollection);
        }

        /// <summary>
        /// The newest data collection of any assignment as a one-item list, or null when there is
        /// none.
        /// </summary>
        internal static List<DataCollection> GetRecentDataCollection()
        {
            if (DBcontext.DataCollections.Count() > 0)
            {
                var maxValue = DBcontext.DataCollections.Max(x => x.IdDataCollection);
                return (from x in DBcontext.DataCollections where x.IdDataCollection == maxValue select x).ToList();
            }
            return null;
        }

        /// <summary>
        /// Students are shared across assignments and matched by user name; returns the id.
        /// </summary>
        internal int AddStudent(int dataCollectionID, string username)
        {
            var student = DBcontext.Students.Where(st => st.ExtractedUsername == username).FirstOrDefault();
            if (student == null)
            {
                student = new Student() { ExtractedUsername = username };
                DBcontext.Students.Add(student);
                DBcontext.SaveChanges();
            }
            return Convert.ToInt32(student.IdStudent);
        }

        /// <summary>
        /// Stores a collected file with its features and its scores against the rubric items. A
        /// file already stored for the selected assignment (same path) is replaced.
        /// </summary>
        internal void AddStudentFileAndFeatures(SWFile f, int studentID, int dataCollectionID)
        {
            RemoveStudentFileIfAlreadyInDB(f);

            File fdb = new File();
            UpdateDBFile(fdb, f, "s");
            DBcontext.Files.Add(fdb);
            DBcontext.SaveChanges();

            foreach (swFileFeature fea in f.listOfFeatures)
            {
                DBcontext.Features.Add(new Feature()
                {
                    File_Id = fdb.IdFile,
                    Name = fea.Name,
                    Type = fea.Type,
                    CreatedBy = fea.CreatedBy,
                    DateModified = string.IsNullOrEmpty(fea.DateModified) ? (DateTime?)null : Convert.ToDateTime(fea.DateModified),
                    DateCreated = string.IsNullOrEmpty(fea.DateCreated) ? (DateTime?)null : Convert.ToDateTime(fea.DateCreated),
                    FullDefined = fea.ConstrantStatus
                });
            }

            StudentFile sf = new StudentFile()
            {
                Student_Id = studentID,
                File_Id = fdb.IdFile,
                DataCollection_Id = dataCollectionID
            };
            DBcontext.StudentFiles.Add(sf);
            DBcontext.SaveChanges();

            foreach (RubricItemData d1 in f.rubricItemScores)
            {
                DBcontext.StudentFile_has_RubricItemData.Add(new StudentFile_has_RubricItemData()
                {
                    StudentFile_Id = sf.IdStudentFile,
                    RubricItem_Id = d1.RubricItemID,
                    D1score = d1.NormalizedD1Score,
                    ScalingFactor = d1.ScalingFactor,
                    ScaledD1score = d1.ScaledNormalizedScore,
                    RawD1Score = d1.RawD1score,
                    KolSmirnTestScore = d1.KolSmirnTestScore
                });
            }
            DBcontext.SaveChanges();
            // Detaching everything after each file keeps the context from growing over a run.
            RefreshDBContext();
        }

        private static void RemoveStudentFileIfAlreadyInDB(SWFile f)
        {
            var old = (from a in DBcontext.FileAndStudentDatas
                       where a.Assignment_Id == CurrentAssignmentID && a.FilePath == f.filePath
                       select new { a.IdStudentFile, a.IdFile }).FirstOrDefault();
            if (old != null)
            {
                DBcontext.Features.RemoveRange(DBcontext.Features.Where(x => x.File_Id == old.IdFile));
                DBcontext.CustomProperties.RemoveRange(DBcontext.CustomProperties.Where(x => x.File_IdFile == old.IdFile));
                DBcontext.StudentFile_has_RubricItemData.RemoveRange(DBcontext.StudentFile_has_RubricItemData.Where(x => x.StudentFile_Id == old.IdStudentFile));
                DBcontext.SaveChanges();
                DBcontext.StudentFiles.RemoveRange(DBcontext.StudentFiles.Where(x => x.IdStudentFile == old.IdStudentFile));
                DBcontext.SaveChanges();
                DBcontext.Files.RemoveRange(DBcontext.Files.Where(x => x.IdFile == old.IdFile));
                DBcontext.SaveChanges();
            }
        }

        private static void UpdateDBFile(File fdb, SWFile f, string superClassType)
        {
            fdb.FilePath = f.filePath;
            fdb.FileName = f.fileName;
            fdb.TypeSW = (int)f.type;
            fdb.Mass = f.mass;
            fdb.Volume = f.volume;
            fdb.Density = f.density;
            fdb.SurfaceArea = f.surfaceArea;
            fdb.CenterOfMassX = f.centerOfMassX;
            fdb.CenterOfMassY = f.centerOfMassY;
            fdb.CenterOfMassZ = f.centerOfMassZ;
            fdb.PrincipleMomentOfInertiaX = f.principlemoment1;
            fdb.PrincipleMomentOfInertiaY = f.principlemoment2;
            fdb.PrincipleMomentOfInertiaZ = f.principlemoment3;
            fdb.SwSumInfoSavedBy = f.swSumInfoSavedBy;
            fdb.SwSumInfoCreationDate = string.IsNullOrEmpty(f.swSumInfoCreateDate) ? (DateTime?)null : Convert.ToDateTime(f.swSumInfoCreateDate);
            fdb.SwSumInfoSavedDate = string.IsNullOrEmpty(f.swSumInfoSaveDate) ? (DateTime?)null : Convert.ToDateTime(f.swSumInfoSaveDate);
            fdb.TypeSuperClass = superClassType;
            fdb.ErrorWhileCollectingData = Convert.ToInt32(f.errorWhileReading);
            fdb.ErrorMessage = String.Join(",", f.errormessages.ToArray());
        }

        /// <summary>
        /// Speed of a data collection: its files and features against the time it took.
        /// </summary>
        internal static Dictionary<string, string> CalculateDataCollectionSpeedMetrics(TimeSpan elapsed, int dataCollectionID)
        {
            var fileIds = (from sf in DBcontext.StudentFiles
                           where sf.DataCollection_Id == dataCollectionID
                           select sf.File_Id).ToList();
            int numberOfFeatures = (from fe in DBcontext.Features
                                    where fileIds.Contains(fe.File_Id)
                                    select fe).Count();
            Dictionary<string, string> metrics = new Dictionary<string, string>();
            metrics.Add("Elapsed time", elapsed.ToString(@"hh\:mm\:ss"));
            metrics.Add("Files collected", fileIds.Count.ToString());
            metrics.Add("Features collected", numberOfFeatures.ToString());
            if (fileIds.Count > 0)
            {
                metrics.Add("Seconds per file", (elapsed.TotalSeconds / fileIds.Count).ToString("0.0"));
            }
            return metrics;
        }

        #endregion

        #region reading for grading and export

        /// <summary>
        /// The active rubric items of the selected assignment, reloaded and detached so editing
        /// them does not touch tracked state.
        /// </summary>
        internal static List<RubricItemJoinFile> GetListOfRubricItemJoinFile()
        {
            var list = (from a in DBcontext.RubricItemJoinFiles
                        where a.Assignment_Id == CurrentAssignmentID && a.isActive == 1
                        select a).ToList();
            foreach (var d in list)
            {
                DBcontext.Entry(d).Reload();
                DBcontext.Entry(d).State = EntityState.Detached;
            }
            return list;
        }

        internal static List<FileAndStudentData> GetListOfFileAndStudentData()
        {
            return (from a in DBcontext.FileAndStudentDatas where a.Assignment_Id == CurrentAssignmentID select a).ToList();
        }

        internal static List<Feature> GetListOfFeaturesforAFile(long idFile)
        {
            return (from f in DBcontext.Features where f.File_Id == idFile select f).ToList();
        }

        /// <summary>
        /// A missing row and a null score both give 0; a query failure gives -1.
        /// </summary>
        internal static double GetD1ScoreForStudentFile(long idRubricItem, long idStudentFile)
        {
            try
            {
                double? d1 = (from b in DBcontext.StudentFile_has_RubricItemData
                              where b.RubricItem_Id == idRubricItem && b.StudentFile_Id == idStudentFile
                              select b.D1score).FirstOrDefault();
                return Convert.ToDouble(d1);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Stores the pre-analysis of a rubric item's correct answer file: its properties on the
        /// rubric item's File row and the reference histogram with its normalisation on the rubric
        /// item. Returns an error text, empty on success.
        /// </summary>
        internal static string UpdateRubricItemWithFileComparisonData(FileComparison fc)
        {
            try
            {
                var f = (from fi in DBcontext.Files where fi.IdFile == fc.IdFile select fi).Single();
                UpdateDBFile(f, fc.targetSWfile, "r");

                var ru = (from r in DBcontext.RubricItems where r.IdRubricItem == fc.IdRubricItem select r).Single();
                byte[] byteArray = new byte[fc.histogram2.Length * sizeof(int)];
                Buffer.BlockCopy(fc.histogram2, 0, byteArray, 0, byteArray.Length);
                ru.Histogram = byteArray;
                ru.NumBins = Configuration.numberOfBinsForRndPointtoCentroidCompare;
                ru.BinSize = fc.binIncrementMethod2;
                ru.NumPoints = Configuration.comparison2NumPoints;
                ru.PhaseShift = fc.Normalize.phaseShiftRawScore;
                ru.UpperBoundOnD1RawScores = fc.Normalize.upperBoundsRawScore;
                ru.EstimatedAccuracyD1scores = fc.Normalize.estimatedAccuracy;
                DBcontext.SaveChanges();
                return "";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                RefreshDBContext();
                return "Error saving rubric item with ID = " + fc.IdRubricItem;
            }
        }

        #endregion

        #region grading

        /// <summary>
        /// Grades every student of the selected assignment: per file type (assemblies first, then
        /// parts), each rubric item is matched one to one with the student's file of that type that
        /// has the highest shape score against it, and the pair is graded by GraderProcessor.GradeFile1,
        /// which writes its row through export.
        /// </summary>
        internal static List<StudentAndFileGrades> GradeStudentIndividualFiles(ExportResultsFileManager export)
        {
            List<StudentAndFileGrades> grades = new List<StudentAndFileGrades>();
            List<RubricItemJoinFile> ruList = GetListOfRubricItemJoinFile();
            List<FileAndStudentData> files = GetListOfFileAndStudentData();
            if (ruList.Count == 0)
            {
                return grades;
            }

            foreach (long idStudent in files.Select(a => a.IdStudent).Distinct().ToList())
            {
                Student student = DBcontext.Students.Where(a => a.IdStudent == idStudent).First();
                StudentAndFileGrades studentGrades = new StudentAndFileGrades(idStudent)
                {
                    username = student.ExtractedUsername,
                    email = student.EmailAddress,
                    firstname = student.FirstName,
                    lastname = student.LastName
                };

                foreach (int fileType in new[] { (int)swDocumentTypes_e.swDocASSEMBLY, (int)swDocumentTypes_e.swDocPART })
                {
                    List<FileAndStudentData> studentFiles = files.Where(a => a.IdStudent == idStudent && a.TypeSW == fileType && a.ErrorWhileCollectingData != 1).ToList();
                    List<RubricItemJoinFile> rubricItems = ruList.Where(a => a.TypeSW == fileType).ToList();
                    var candidates = (from sf in studentFiles
                                      from ru in rubricItems
                                      select new { sf, ru, d1 = GetD1ScoreForStudentFile(ru.IdRubricItem, sf.IdStudentFile) }).ToList();
                    while (candidates.Count > 0)
                    {
                        var best = candidates.OrderByDescending(a => a.d1).First();
                        FilledOutRubricItemScores scores = GraderProcessor.GradeFile1(best.sf, best.ru, best.d1, export);
                        scores.SaveMetaData(best.ru.IdRubricItem, best.ru.Name, best.sf.IdStudentFile);
                        studentGrades.fileGradesForEachRubricItem.Add(scores);
                        candidates.RemoveAll(a => a.ru.IdRubricItem == best.ru.IdRubricItem || a.sf.IdStudentFile == best.sf.IdStudentFile);
                    }
                }
                grades.Add(studentGrades);
            }
            return grades;
        }

        #endregion

        #region counts

        internal static int GetNumberOfFilesInSelectedAssignment()
        {
            return (from sf in DBcontext.StudentFiles
                    join dc in DBcontext.DataCollections on sf.DataCollection_Id equals dc.IdDataCollection
                    where dc.Assignment_Id == CurrentAssignmentID
                    select sf).Count();
        }

        internal static int GetNumberOfFeaturesInSelectedAssignment()
        {
            return (from fe in DBcontext.Features
                    join sf in DBcontext.StudentFiles on fe.File_Id equals sf.File_Id
                    join dc in DBcontext.DataCollections on sf.DataCollection_Id equals dc.IdDataCollection
                    where dc.Assignment_Id == CurrentAssignmentID
                    select fe).Count();
        }

        internal static int GetNumberOfStudentsWhoSubmittedSomething()
        {
            return (from sf in DBcontext.StudentFiles
                    join dc in DBcontext.DataCollections on sf.DataCollection_Id equals dc.IdDataCollection
                    where dc.Assignment_Id == CurrentAssignmentID
                    select sf.Student_Id).Distinct().Count();
        }

        #endregion

        #region plagiarism checks (CheckForCheating): each writes a titled block of the flagged files

        /// <summary>
        /// Flags the files of students whose files carry different saved-by names.
        /// </summary>
        internal static string CheckForInconsistantSavedByName(ExportResultsFileManager export)
        {
            var flagged = GetListOfFileAndStudentData().GroupBy(a => a.IdStudent)
                .Where(g => g.Select(a => a.SwSumInfoSavedBy).Distinct().Count() > 1)
                .SelectMany(g => g).ToList();
            return WriteFlaggedFiles(export, "Students whose files were saved by different names", flagged);
        }

        /// <summary>
        /// Flags files whose saved-by name also occurs in another student's files.
        /// </summary>
        internal static string CheckForDuplicateSavedByNames(ExportResultsFileManager export)
        {
            var flagged = GetListOfFileAndStudentData().GroupBy(a => a.SwSumInfoSavedBy)
                .Where(g => g.Select(a => a.IdStudent).Distinct().Count() > 1)
                .SelectMany(g => g).ToList();
            return WriteFlaggedFiles(export, "Files saved by the same name for different students", flagged);
        }

        /// <summary>
        /// Flags files whose creation date also occurs in another student's files.
        /// </summary>
        internal static string CheckForDuplicateCreationDatesForDifferentStudents(ExportResultsFileManager export)
        {
            var flagged = GetListOfFileAndStudentData().Where(a => a.SwSumInfoCreationDate != null).GroupBy(a => a.SwSumInfoCreationDate)
                .Where(g => g.Select(a => a.IdStudent).Distinct().Count() > 1)
                .SelectMany(g => g).ToList();
            return WriteFlaggedFiles(export, "Files with the same creation date for different students", flagged);
        }

        /// <summary>
        /// Flags files created more than two standard deviations before the average creation date
        /// (population deviation; needs more than two dated files).
        /// </summary>
        internal static string CheckForUnreasonableCreationDates(ExportResultsFileManager export)
        {
            var files = GetListOfFileAndStudentData().Where(a => a.SwSumInfoCreationDate != null).ToList();
            var flagged = new List<FileAndStudentData>();
            if (files.Count > 2)
            {
                List<double> minutes = files.Select(a => (a.SwSumInfoCreationDate.Value - DateTime.MinValue).TotalMinutes).ToList();
                double average = minutes.Average();
                double stdDev = Math.Sqrt(minutes.Sum(m => (m - average) * (m - average)) / minutes.Count);
                flagged = files.Where(a => (a.SwSumInfoCreationDate.Value - DateTime.MinValue).TotalMinutes < average - 2 * stdDev).ToList();
            }
            return WriteFlaggedFiles(export, "Files created more than two standard deviations before the average creation date", flagged);
        }

        /// <summary>
        /// Flags files created before Configuration.oldestAllowedCreationDate.
        /// </summary>
        internal static string CheckForCreationDatesBeforeSpecifiedTime(ExportResultsFileManager export)
        {
            var flagged = GetListOfFileAndStudentData().Where(a => a.SwSumInfoCreationDate < Configuration.oldestAllowedCreationDate).ToList();
            return WriteFlaggedFiles(export, "Files created before " + Configuration.oldestAllowedCreationDate.ToString("d"), flagged);
        }

        private static string WriteFlaggedFiles(ExportResultsFileManager export, string title, List<FileAndStudentData> flagged)
        {
            export.WriteCellMoveRight(title + " (" + flagged.Count + ")");
            export.MoveDown();
            foreach (FileAndStudentData f in flagged)
            {
                export.WriteCoreFileInfoToRow(f);
                export.MoveDown();
            }
            return "";
        }

        #endregion
    }
}
