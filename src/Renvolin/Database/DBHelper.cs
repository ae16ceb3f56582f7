/*
 * A static data-access layer over one shared Entity Framework context, DBcontext1, which callers
 * must assign before any query runs. It tracks a selected assignment id. Setting that id loads the
 * assignment row, fills in missing defaults, pushes the values into Config and raises
 * SelectedAssignmentIDchange. It then reloads the rubric list and restores settings from the
 * assignment's latest data collection. The other methods read and write students, files, features,
 * drawing views, rubric items and data collections, mostly scoped to that id. Most writers call
 * SaveChanges right away. RefreshDBContext detaches everything the context tracks after a failure
 * so later calls start clean.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.DataProcessing;
using Renvolin.Reporting;
using Renvolin.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Renvolin.Database
{
    /// <summary>
    /// Every member shown is static, so all callers share DBcontext1 and the selected assignment
    /// id; work on two assignments at once is not possible through this class.
    /// </summary>
    public class DBHelper
    {
        private static DBHelper db_helper;

        /// <summary>
        /// -1 means no assignment has been chosen yet. Several queries read this field directly
        /// instead of the property, so reading it has none of the setter's side effects.
        /// </summary>
        private static int currentAssignmentID = -1;

        /// <summary>
        /// Rewritten only by the CurrentAssignmentID setter, after the new assignment row has been
        /// loaded and fixed up.
        /// </summary>
        public static string currentAssignmentName = "";

        /// <summary>
        /// A database helper event that db users subscribe to so that they know when the assignment has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public delegate void ConfigValueUpdated(object sender, EventArgs args);
        public delegate void DBUpdatedValue(object sender, EventArgs args);
        /// <summary>
        /// Raised from the setter after Config holds the assignment's late-penalty values, but
        /// before the rubric list and data-collection settings are reloaded. A handler that reads
        /// Config.RubricItemsCombined at that moment still sees the previous assignment's list.
        /// </summary>
        public static event ConfigValueUpdated SelectedAssignmentIDchange;

        internal static DBHelper Db_helper { get => db_helper; set => db_helper = value; }

        /// <summary>
        /// Returns a new context that the caller owns and must dispose, for example through
        /// CloseConnectionDB.
        /// </summary>
        internal static mainEntities1 ConnectToDB(string connectionString)
        {
            return new mainEntities1(connectionString);
        }
        /// <summary>
        /// Disposes the context. The null assignment below only clears this method's copy of the
        /// reference, so the caller's variable still points at the disposed context and must not be
        /// used again.
        /// </summary>
        internal static void CloseConnectionDB(mainEntities1 db_context)
        {
            db_context.Dispose();
            db_context = null;
        }

        /// <summary>
        /// Setting this does far more than store a number: it reads and may write the assignment
        /// row, changes Config, notifies subscribers and replaces the rubric list.
        /// </summary>
        internal static int CurrentAssignmentID
        {
            get
            {
                return currentAssignmentID;
            }
            set
            {
                // The field is stored first because the query below and every helper called
                // afterwards filter on it.
                currentAssignmentID = value;
                // First throws InvalidOperationException if no assignment has this id. By then the
                // field already holds the new value, while Config and the rubric list still
                // describe the old assignment.
                var a = (from aa in DBcontext1.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
                // Runs before Config is updated so the Convert calls in
                // UpdateConfigWithAssignmentData never see nulls; it also saves the defaults to
                // the database.
                FixNullAssignmentValues(a); // make sure that if any of the values are null, that they are given defaults. 
                UpdateConfigWithAssignmentData(a);
                currentAssignmentName = GetAssignmentName();
                SelectedAssignmentIDchange?.Invoke("DBHelper sending the event", EventArgs.Empty);
                // Replaces Config.RubricItemsCombined with the active rubric items of the new
                // assignment.
                UpdateRubricItemCombinedListFromDatabase();
                // Runs last, so settings from the latest data collection overwrite any matching
                // Config values set earlier in this setter.
                UpdateConfigurationWithPreviousDataCollectionInfo();
            }
        }

        /// <summary>
        /// A second round trip for the name of the row the setter already loaded; First throws if
        /// the id has no row.
        /// </summary>
        private static string GetAssignmentName()
        {
            return (from a in DBcontext1.Assignments
                    where a.IdAssignment == CurrentAssignmentID
                    select a.Name).First();
        }

        /// <summary>
        /// Stored numeric flags become booleans through an int. For example, CheckIfLate 1 gives
        /// true, 0 gives false, and any other nonzero number also gives true.
        /// </summary>
        private static void UpdateConfigWithAssignmentData(Assignment a)
        {
            Config.LatePenaltyPercentage = Convert.ToDouble(a.LatePenaltyPercentage);
            Config.AssignmentDueDateForLateCheck = Convert.ToDateTime(a.AssignmentDueDate);
            Config.CheckIfLate = Convert.ToBoolean(Convert.ToInt32(a.CheckIfLate));
        }

        /// <summary>
        /// Fills null columns with defaults (a 25 percent penalty, a due date of now, late checking
        /// off) and saves at once, so the defaults stay in the row even if nothing else is changed.
        /// </summary>
        private static void FixNullAssignmentValues(Assignment a)
        {
            a.LatePenaltyPercentage = a.LatePenaltyPercentage ?? 25; //would have to change the default in the database as well
            a.AssignmentDueDate = a.AssignmentDueDate ?? DateTime.Now; //or use this date
            a.CheckIfLate = a.CheckIfLate ?? Convert.ToInt32(false);
            DBcontext1.SaveChanges();
        }



        /// <summary>
        /// The one context every query here uses. Entities it returns stay tracked until
        /// RefreshDBContext or an explicit detach.
        /// </summary>
        public static mainEntities1 DBcontext1 { get; set; }

        /// <summary>
        /// Treats the data collection with the highest IdDataCollection for the current assignment
        /// as the most recent one and copies its settings into Config. With no collections, Config
        /// is left as it was.
        /// </summary>
        private static void UpdateConfigurationWithPreviousDataCollectionInfo()
        {
            var Data_Collections = from x in DBcontext1.DataCollections
                                   where x.Assignment_Id == currentAssignmentID //get all of the data collection for this assignment
                                   select x;
            if (Data_Collections != null)
            {
                // This Count is the real empty check, since the query expression itself is not
                // null. Max over an empty set would throw, so the count has to come first.
                if (Data_Collections.Count() > 0)
                {
                    // Example: collections with ids 4, 9 and 12 give maxid 12, and the next query
                    // loads that single row.
                    var maxid = Data_Collections.Max(x => x.IdDataCollection);//now get the most recent data collection for this assignment
                    var dataCollectionOfInterest = (from x in Data_Collections //this should only pull one.
                                                    where x.IdDataCollection == maxid
                                                    select x).First();

                    if (dataCollectionOfInterest != null)
                    {
                        SetConfigurationToADataCollection(dataCollectionOfInterest);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one data collection's stored settings into Config. It is public so a caller can
        /// restore the settings of any collection, not only the latest. The enum casts do no range
        /// check, so a stored number outside the enum gives an unnamed enum value instead of an
        /// error.
        /// </summary>
        public static void SetConfigurationToADataCollection(DataCollection t2)
        {
            Config.RootPath = t2.RootPath;
            Config.UsernameBeginIdentifier = t2.BeginningUserNameIdentifier;
            Config.UsernameEndIdentifier = t2.EndingUserNameIdentifier;
            Config.UseRegularExpression = Convert.ToBoolean(t2.UseRegularExpressionUsernameExtraction);
            Config.RegularExpressionSyntax = t2.RegularExpressionSyntax;

            Config.KeepSingleUsersFilesOpen = Convert.ToBoolean(t2.KeepAllUserFilesOpen);
            Config.OnlyShowFeaturesAfterOriginInOutputFiles = Convert.ToBoolean(t2.DoOnlyShowFeaturesAfterTheOrigin);
            Config.SelectedAssignmentType = (AssignmentTypes_e)Convert.ToInt32(t2.AssignmentType);
            Config.ConfigurationNameToUse = t2.ConfigurationNameToUse;
            Config.selectedConfigurationOption = (ConfigurationOptions_e)t2.ConfigurationOptionType;
        }

        /// <summary>
        /// Detaches every tracked entity. Pending changes that made SaveChanges fail are dropped,
        /// and the next query reads fresh rows. Entity objects a caller still holds become
        /// untracked, and later edits to them are not saved.
        /// </summary>
        internal static void RefreshDBContext()
        {
            DBcontext1.ChangeTracker.Entries().Where(e => e.Entity != null).ToList().ForEach(e => e.State = EntityState.Detached);
        }

        internal static List<Feature> GetListOfFeaturesforAFile(long file_Id)
        {
            var list = (from f in DBcontext1.Features where f.File_Id == file_Id select f).ToList();
            return list;
        }

        /// <summary>
        /// Looks up the starting file by id alone, in any assignment. It then scans the same
        /// student's files in the current assignment whose TypeSW is 3 and returns the first one
        /// with a drawing view whose referencedDoc equals the starting file's path. It returns null
        /// when the id is unknown or no view matches.
        /// </summary>
        internal static FileAndStudentData GetDrawingThatUsesSWFile(long file_Id)
        {

            //get the starting file 
            var starting_file = (from f in DBcontext1.FileAndStudentDatas
                                 where f.IdFile == file_Id
                                 select f).FirstOrDefault();

            if (starting_file == null)
            {
                return null;
            }
            //get the list of drawing files from the same student
            var list_of_files = (from f in DBcontext1.FileAndStudentDatas 
                                 where f.Assignment_Id == currentAssignmentID 
                                 && f.IdStudent == starting_file.IdStudent
                                 select f).Where(b => b.TypeSW == 3).Select(b => b.File_Id);

            // Each candidate costs its own view query. With no ordering, which match comes first
            // when several exist depends on the database.
            foreach (var drawingFile_id in list_of_files)
            {
                var viewsOfThatDrawing = (from b in DBcontext1.DrawingViews
                                          where b.File_Id == drawingFile_id
                                          select b);
                // The path comparison runs in the database as an exact string match against
                // FilePath, so a path stored in another form does not match.
                if (viewsOfThatDrawing.Where(b => b.referencedDoc == starting_file.FilePath).Count() > 0)
                {
                    //we found one
                    return (from f in DBcontext1.FileAndStudentDatas
                            where f.IdFile == drawingFile_id
                            select f).FirstOrDefault();

                }
            }
            return null;
        }

        internal static List<DrawingView> GetListOfDrawingViewForAFile(long file_Id)
        {
            var list = (from f in DBcontext1.DrawingViews where f.File_Id == file_Id select f).ToList();
            return list;
        }

        /// <summary>
        /// The reverse of UpdateConfigWithAssignmentData, plus the export-feature flag. Booleans
        /// are stored as 0 or 1, and First throws if the current id has no row.
        /// </summary>
        internal static void UpdateAssignmentInformation()
        {
            var a = (from aa in DBcontext1.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.LatePenaltyPercentage = Config.LatePenaltyPercentage;
            a.AssignmentDueDate = Config.AssignmentDueDateForLateCheck;
            a.CheckIfLate = Convert.ToInt32(Config.CheckIfLate);
            a.ExportFeatureInformation = Convert.ToInt32(Config.ExportFeatureData);
            DBcontext1.SaveChanges();
        }

        /// <summary>
        /// Not filtered by assignment or isActive, and unordered, so with several rows flagged as
        /// default, any one of them may be returned.
        /// </summary>
        internal static RubricItemJoinFile GetDefaultRubricItemJoinFile()
        {
            return DBcontext1.RubricItemJoinFiles.Where(aa => aa.ruDefault == 1).FirstOrDefault();
        }

        /// <summary>
        /// Keeps the first default in the in-memory list for the current assignment, then clears
        /// ruDefault on every other flagged RubricItems row in the whole table, in any assignment.
        /// Example: if items 3 and 7 are flagged and 3 comes first in the list, 7 is set to 0. With
        /// no flagged item in the list, the database is left alone.
        /// </summary>
        internal static void Validate_Only_1_DefaultRU()
        {
            //see if there is a default - if there is just one then don't worry, if there is more than one, then keep only the first
            var r = Config.RubricItemsCombined.Where(rr => rr.ruDefault == 1).FirstOrDefault();
            if (r != null)
            {
                var allRuToRemoveDefaultValue = DBcontext1.RubricItems.Where(rrr => rrr.ruDefault == 1 && rrr.IdRubricItem != r.IdRubricItem).ToList();
                foreach (var ru in allRuToRemoveDefaultValue)
                {
                    ru.ruDefault = 0;
                }
                DBcontext1.SaveChanges();
            }
        }


        /// <summary>
        /// Order matters here. Queued removals are applied first. Then every incoming join row is
        /// detached so the context does not try to save it. Each row then gets its File and
        /// RubricItem loaded or created, has its values copied and is inserted if new. One final
        /// save persists the edits to the loaded entities and the deactivations.
        /// </summary>
        internal static void UpdateOrAddRubricItemJoinFiles_Generic(BindingList<RubricItemJoinFile> itemsToProcess, mainEntities1 DBcontext1_local)
        {

            //first remove all that have to be removed
            DeactivateRubricItemJoinFiles(Config.rubricItemsToDelete, DBcontext1_local);

            foreach (var ru in itemsToProcess)
            {
                // Makes sure the join objects themselves are not tracked, so only the File and
                // RubricItem entities built from them reach SaveChanges.
                DBcontext1_local.Entry(ru).State = EntityState.Detached;
            }

            foreach (RubricItemJoinFile ru in itemsToProcess)
            {
                // Null entries in the binding list, as a grid can leave behind, are skipped.
                if (ru != null)
                {
                    var (f, r) = GetOldRuItemAndFile_OrCreateNew(ru, DBcontext1_local);

                    //f = the old file which might be the one being passed in and needs to be modified
                    //r = an old rubric item to be modified, or else new rubric item that we got from the above function

                    f.FilePath = ru.FilePath.Trim().Trim('\"');
                    f.FileName = ru.FileName;


                    // Values are copied before a new item is inserted, so the insert already
                    // carries them. Existing items were loaded through Single and are tracked, so
                    // the save at the end of the caller stores the copied values.
                    CopyProperties_RubricItemJoinFile_toRubricItem(ru, r);
                    if (ru.IdRubricItem == 0) //if there wasn't already one then add it
                        AddNewFileAndRubricItemToDB(f, r, DBcontext1_local);
                }
            }

            DBcontext1_local.SaveChanges();

        }

        /// <summary>
        /// Saves twice because the File must first get its database id, which the RubricItem then
        /// needs as its File_Id.
        /// </summary>
        private static void AddNewFileAndRubricItemToDB(File f, RubricItem r, mainEntities1 dBcontext1_local)
        {
            dBcontext1_local.Files.Add(f);
            dBcontext1_local.SaveChanges();
            r.File_Id = f.IdFile;
            dBcontext1_local.RubricItems.Add(r);
            dBcontext1_local.SaveChanges();
        }

        /// <summary>
        /// For IdRubricItem 0, builds an unsaved File marked "r" and a RubricItem stamped with now.
        /// Otherwise loads the existing pair; Single throws if either row is missing or duplicated.
        /// </summary>
        private static Tuple<File, RubricItem> GetOldRuItemAndFile_OrCreateNew(RubricItemJoinFile c, mainEntities1 dBcontext1_local)
        {
            File f;
            RubricItem r;
            if (c.IdRubricItem == 0)//this means there wasn't an old id for a rubric item, so need to create a new one
            {
                f = new File()
                {
                    TypeSuperClass = "r",
                    IdFile = c.File_Id
                };
                r = new RubricItem()
                {
                    DateCreated = DateTime.Now
                };
            }
            else
            {
                f = dBcontext1_local.Files.Where(a => a.IdFile == c.File_Id).Single();
                r = dBcontext1_local.RubricItems.Where(a => a.IdRubricItem == c.IdRubricItem).Single();
            }

            return Tuple.Create(f, r);
        }

        /// <summary>
        /// Copies every public instance property of RubricItem, except those in
        /// doNotModifyListRubricItemProps, from the same-named property of the join row. A
        /// RubricItem property with no counterpart throws, so a new column needs a matching
        /// property on RubricItemJoinFile or an entry in the exclusion list. Mismatched property
        /// types make SetValue throw.
        /// </summary>
        private static void CopyProperties_RubricItemJoinFile_toRubricItem(RubricItemJoinFile RIJF, RubricItem rubricItem)
        {
            //use reflection to get the common properties and set the json one's values to those in the rubric item.
            PropertyInfo[] props = typeof(RubricItem).GetProperties(
                      BindingFlags.Public | BindingFlags.Instance);

            PropertyInfo[] propsJSON = typeof(RubricItemJoinFile).GetProperties(
                      BindingFlags.Public | BindingFlags.Instance);

            foreach (var prop_of_RubricItem in props)
            {
                if (!doNotModifyListRubricItemProps.Contains(prop_of_RubricItem.Name))
                {
                    var propOfRubricItemJSON = propsJSON.Where(x => x.Name == prop_of_RubricItem.Name).FirstOrDefault();
                    // default(PropertyInfo) is null, so this is the no-counterpart check.
                    if(propOfRubricItemJSON== default(PropertyInfo))
                    {
                        throw new Exception("some problem copying values" + prop_of_RubricItem.Name);
                    }
                    prop_of_RubricItem.SetValue(rubricItem, propOfRubricItemJSON.GetValue(RIJF));
                }
            }
        }

        /// <summary>
        /// Properties the copy leaves alone: keys, creation date, navigation properties, and
        /// comparison results that UpdateRubricItemWithFileComparisonData writes. BinSize and
        /// NumPoints are not listed, so they are copied from the join row.
        /// </summary>
        internal static List<string> doNotModifyListRubricItemProps = new List<string>()
        {
            //these are the properties that should not be modified
            "IdRubricItem",
            "DateCreated",
            "Histogram",
            "NumBins",
            "PhaseShift",
            "EstimatedAccuracyD1scores",
            "UpperBoundOnD1RawScores",
            "File_Id",
            "Assignment",
            "File",
            "StudentFile_has_RubricItemData"
        };
        /// <summary>
        /// A soft delete: matching rubric items get isActive 0, and nothing is saved here, since
        /// the caller's SaveChanges persists it. Rows with IdRubricItem 0 were never stored, so
        /// they are only detached. Config.rubricItemsToDelete is cleared at the end whatever list
        /// was passed in.
        /// </summary>
        private static void DeactivateRubricItemJoinFiles(List<RubricItemJoinFile> itemsToRemove, mainEntities1 DBcontext1_local)
        {

            foreach (var v in itemsToRemove)
            {
                DBcontext1_local.Entry(v).State = EntityState.Detached;
                if (v.IdRubricItem != 0)
                {
                    // Single throws if the id has no row. That exception leaves the rest of the
                    // list unprocessed and the queue not cleared.
                    var itemToMakeDeactivated = (from r in DBcontext1_local.RubricItems
                                                 where r.IdRubricItem == v.IdRubricItem
                                                 select r).Single();
                    itemToMakeDeactivated.isActive = 0;
                }
            }

            Config.rubricItemsToDelete.Clear();
        }

        /// <summary>
        /// Saves the grid's edits, then rebuilds the list from the database so new rows carry their
        /// generated ids. The default check runs on that reloaded list.
        /// </summary>
        internal static void UpdateOrAddRubricItemJoinFiles()
        {
            UpdateOrAddRubricItemJoinFiles_Generic(Config.RubricItemsCombined, DBcontext1);
            // UpdateRubricItemCombinedListFromDatabase clears and replaces the list again.
            // Anything bound to the old BindingList sees it emptied.
            Config.RubricItemsCombined.Clear();
            UpdateRubricItemCombinedListFromDatabase();
            Validate_Only_1_DefaultRU();//now validate that we have one and only one default rubric item
        }

        /// <summary>
        /// Returns the stored D1 score, 0 when no row exists or the score is null, and -1 when the
        /// query throws. A caller cannot tell a missing score from a real score of 0.
        /// </summary>
        internal static double GetD1ScoreForStudentFile(long idRubricItem, long idStudentFile)
        {
            try
            {
                double? d1 = (from b in DBcontext1.StudentFile_has_RubricItemData
                              where (b.RubricItem_Id == idRubricItem && b.StudentFile_Id == idStudentFile)
                              select b.D1score).FirstOrDefault();
                if (d1 == null)
                {
                    return 0;
                }

                return Convert.ToDouble(d1);
            }
            catch (Exception)
            {
                return -1;
            }
        }


        /// <summary>
        /// Stores a rubric item's reference file and comparison results. It returns an empty string
        /// on success and an error message on failure; on failure it also detaches every tracked
        /// entity, dropping other unsaved changes.
        /// </summary>
        internal static string UpdateRubricItemWithFileComparisonData(ShapeComparisonV2 shapeCompare)
        {
            try
            {
                var f = (from fi in DBcontext1.Files
                         where fi.IdFile == shapeCompare.ru.File_Id
                         select fi).Single();
                // The rubric item's File row is rewritten from the correct-answer file and marked
                // "r".
                UpdateDBFile(f, shapeCompare.correctAnswer, "r");

                var ru = (from r in DBcontext1.RubricItems
                          where r.IdRubricItem == shapeCompare.ru.IdRubricItem
                          select r).Single();
                // Stores the float histogram as raw bytes, four per bin. Example: 64 bins give 256
                // bytes. BlockCopy copies memory as is, so the byte order is the machine's own.
                byte[] byteArray = new byte[shapeCompare.histogramRU.Length * sizeof(float)];
                Buffer.BlockCopy(shapeCompare.histogramRU, 0, byteArray, 0, byteArray.Length);

                ru.Histogram = byteArray;
                ru.NumBins = Config.numberOfBinsForRndPointtoCentroidCompare;
                ru.BinSize = shapeCompare.binIncrementMethod2;
                ru.NumPoints = Config.comparison2NumPoints;
                ru.PhaseShift = shapeCompare.norm.phaseShiftRawScore;
                ru.UpperBoundOnD1RawScores = shapeCompare.norm.upperBoundsRawScore;
                ru.UpperBoundOnD1RawScores = shapeCompare.norm.upperBoundsRawScore;
                ru.EstimatedAccuracyD1scores = shapeCompare.norm.estimatedAccuracy;

                ru.ConfigurationNameToUseRU = shapeCompare.correctAnswer.configSWName_thisRuOnly;
                ru.ConfigurationOptionTypeRU = (long)shapeCompare.correctAnswer.configSWType_thisRuOnly;
                DBcontext1.SaveChanges();
                return "";
            }
            catch (Exception)
            {
                RefreshDBContext();
                return "Error saving rubric item with ID = " + shapeCompare.ru.IdRubricItem.ToString();
            }
        }

        /// <summary>
        /// The ref arguments keep their incoming values when no student has this id.
        /// </summary>
        internal static void GetStudentDataUsingID(long idStudent, ref string email, ref string firstname, ref string lastname)
        {
            var student = (from a in DBcontext1.Students
                           where a.IdStudent == idStudent
                           select a).FirstOrDefault();
            if (student != null)
            {
                email = student.EmailAddress;
                firstname = student.FirstName;
                lastname = student.LastName;
            }
        }

        /// <summary>
        /// Lets a caller stop tracking one entity without clearing the whole context the way
        /// RefreshDBContext does.
        /// </summary>
        internal static void DetachObjectFromContext(object objectToDetach)
        {
            DBcontext1.Entry(objectToDetach).State = EntityState.Detached;
        }

        /// <summary>
        /// Inserts the assignment with the same defaults FixNullAssignmentValues would set, saves
        /// it to get its id, then selects it. That selection runs the setter's full reload and
        /// raises the change event.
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
            DBcontext1.Assignments.Add(a);
            DBcontext1.SaveChanges();
            CurrentAssignmentID = Convert.ToInt32(a.IdAssignment);
        }
        /// <summary>
        /// A soft delete via isActive 0. Selection then moves to id 1; the setter throws if no row
        /// with that id exists.
        /// </summary>
        internal static void DeleteAssignment()
        {
            var a = (from aa in DBcontext1.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.isActive = 0;
            DBcontext1.SaveChanges();
            CurrentAssignmentID = 1;
        }

        internal static void UpdateAssignmentName(string name)
        {
            var a = (from aa in DBcontext1.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.Name = name;
            DBcontext1.SaveChanges();
        }

        /// <summary>
        /// Records the current Excel output path and the time of this call on the current
        /// assignment.
        /// </summary>
        internal static void UpdateAssignmentExportInformation()
        {
            var a = (from aa in DBcontext1.Assignments where aa.IdAssignment == CurrentAssignmentID select aa).First();
            a.PathToLastExport = Config.combinedOutputFiles_Excel;
            a.LastExportDate = DateTime.Now;
            DBcontext1.SaveChanges();
        }

        /// <summary>
        /// Counts all assignments, inactive ones included, so a database holding only deleted
        /// assignments gets no default.
        /// </summary>
        internal static void AddOneAssignmentIfNonExist()
        {
            if (DBcontext1.Assignments.Count() == 0)
            {
                AddAssignmentWithName("Default Assignment");
            }
        }

        /// <summary>
        /// Saves a snapshot of the current Config collection settings for the current assignment,
        /// with booleans and enums stored as numbers, and returns the new id. Convert.ToInt32
        /// throws OverflowException if the id exceeds the int range.
        /// </summary>
        internal static int AddDataCollection()
        {
            var d = new DataCollection()
            {
                Assignment_Id = CurrentAssignmentID,
                CreationDate = DateTime.Now,
                UseDocumentUnits = 0,
                AssignmentType = Convert.ToInt32(Config.SelectedAssignmentType),
                RootPath = Config.RootPath,
                BeginningUserNameIdentifier = Config.UsernameBeginIdentifier,
                EndingUserNameIdentifier = Config.UsernameEndIdentifier,

                DoGradeParts = Convert.ToInt32(Config.DoGradePartsFiles),
                DoGradeAssemblies = Convert.ToInt32(Config.DoGradeAssemblyFiles),
                DoGradeDrawings = Convert.ToInt32(Config.DoGradeDrawingFiles),
                ExportCSV = Convert.ToInt32(Config.ExportCSVFiles),
                SavePartFilesAsSTL = Convert.ToInt32(Config.SavePartFilesAsStL),
                SaveIsometricScreenshot = Convert.ToInt32(Config.TakeScreenShot),
                SaveFilesInRootFolder = Convert.ToInt32(Config.saveExportedFormatInRootFolder),
                ExportFeatureData = Convert.ToInt32(Config.ExportFeatureData),
                KeepAllUserFilesOpen = Convert.ToInt32(Config.KeepSingleUsersFilesOpen),
                UseRegularExpressionUsernameExtraction = Convert.ToInt32(Config.UseRegularExpression),
                RegularExpressionSyntax = Config.RegularExpressionSyntax,
                DoOnlyShowFeaturesAfterTheOrigin = Convert.ToInt32(Config.OnlyShowFeaturesAfterOriginInOutputFiles),
                ConfigurationNameToUse = Config.ConfigurationNameToUse,
                ConfigurationOptionType = Convert.ToInt32(Config.selectedConfigurationOption)

            };
            DBcontext1.DataCollections.Add(d);
            DBcontext1.SaveChanges();

            return Convert.ToInt32(d.IdDataCollection);
        }

        /// <summary>
        /// Removes, for each data collection of the current assignment, every student file together
        /// with its features, custom properties, custom files, rubric score rows and File row, and
        /// then the collection itself. Progress goes to the worker, and errors are reported instead
        /// of thrown, so saves already made stay.
        /// </summary>
        internal static void DeleteAssignmentData(BackgroundWorker workerThread)
        {
            // child sets need to be removed before each parent can be removed.  
            // Here is a DB relationship tree for removal (all assignment related stuff is handled at the beginning)


            //Delete (assignment) -> custom
            //Assignment(id)->custom
            //DataCollection(assignment)->custom
            //Custom(datacollection)
            //Student(assignment)->custom
            //Custom(student)
            //Feature(file)->Custom(student)
            //      ->Custom(file)
            //DrawingView(file)->Custom(student)
            //StudentFile(datacollection,student,file)->custom(student)
            //  ->file


            try
            {
                // Used only for progress. It counts the same student files the loops visit, so the
                // percentage stays in step with the work.
                int totalWork = GetNumberOfFilesInSelectedAssignment();

                var dataCollections = from x in DBcontext1.DataCollections
                                      where x.Assignment_Id == CurrentAssignmentID select x;

                double percentComplete = 0;
                foreach (var d in dataCollections)
                {

                    foreach (var sf in DBcontext1.StudentFiles.Where(sf => sf.DataCollection_Id == d.IdDataCollection))
                    {

                        // Reported before each file is removed, so the last report stays below
                        // 100. Example: with totalWork 8, the fourth file reports round(100 × 3 /
                        // 8) = 38.
                        int percentChangeMade = (int)(Math.Round(100* percentComplete / totalWork));
                        workerThread.ReportProgress(percentChangeMade);
                        percentComplete++;

                        long idFile_local = sf.File_Id;
                        var file_local = (from f in DBcontext1.Files where f.IdFile == idFile_local select f).First();
                        var featsForStudentFile = from feat in DBcontext1.Features where feat.File_Id == idFile_local select feat;
                        foreach (var featOf in featsForStudentFile)
                        {
                            // Features are removed and saved first so the File row has no features
                            // left when it is deleted below.
                            DBcontext1.Entry(featOf).State = EntityState.Deleted;
                        }
                        DBcontext1.SaveChanges();

                        foreach (var customProp in DBcontext1.CustomProperties.Where(customProp => customProp.File_IdFile == idFile_local)) { DBcontext1.Entry(customProp).State = EntityState.Deleted; }
                        DBcontext1.SaveChanges();

                        // Each rubric score row's custom files are removed and saved before the
                        // score row itself is marked for deletion.
                        foreach (var rubData in DBcontext1.StudentFile_has_RubricItemData.Where(sfrd => sfrd.StudentFile_Id == sf.IdStudentFile))
                        {
                            foreach (var cf in DBcontext1.CustomFiles.Where(cf => cf.idStudentFileWithRubricItemData == rubData.IdStudentFile_has_RubricItemData))
                            {
                                DBcontext1.Entry(cf).State = EntityState.Deleted;
                            }
                            DBcontext1.SaveChanges();
                            DBcontext1.Entry(rubData).State = EntityState.Deleted;
                        }
                        DBcontext1.SaveChanges();


                        // The File and the StudentFile that points at it are removed in one save.
                        DBcontext1.Entry(file_local).State = EntityState.Deleted;
                        DBcontext1.Entry(sf).State = EntityState.Deleted;
                        DBcontext1.SaveChanges();


                    }
                    // Marked only after all of its student files are gone; the save after the loop
                    // commits these.
                    DBcontext1.Entry(d).State = EntityState.Deleted;
                }
                DBcontext1.SaveChanges();
            }
            catch (Exception ee)
            {
                ErrorReporting.ReportError(ee);
            }
        }



        /// <summary>
        /// Writes one comma-joined line per student in the whole table, under the header that
        /// ImportStudentInformationFromFile skips. Fields are not quoted, so a comma inside a value
        /// shifts the columns on re-import.
        /// </summary>
        internal static void ExportStudentInformationToFile(string fileName)
        {
            //export the extracted usernames and the matching student information
            var s = DBcontext1.Students.ToList();
            using (StreamWriter file = new StreamWriter(fileName))
            {
                file.WriteLine("Extracted Username, email address, first name, last name");
                foreach (Student s1 in s)
                {
                    file.WriteLine(s1.ExtractedUsername + "," + s1.EmailAddress + "," + s1.FirstName + "," + s1.LastName);
                }
            }
        }

        /// <summary>
        /// Reads lines of username, email, first name and last name, and upserts each through
        /// Add_Student_Information. Usernames are lowercased, but nothing is trimmed. Example:
        /// "User1, mail1,Ann,Lee" gives username "user1" and email " mail1". A line that throws is
        /// skipped after refreshing the context; an unreadable file is reported.
        /// </summary>
        internal static void ImportStudentInformationFromFile(string fileName)
        {
            //import the extractedUsername and other student information from a spreadsheet, if it exists
            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                {
                    // A header line as the export writes it is skipped; other lines are students.
                    string line = reader.ReadLine();
                    if (line != null && line.StartsWith("Extracted Username,", StringComparison.OrdinalIgnoreCase)) { line = reader.ReadLine(); }
                    while (line != null)
                    {
                        try
                        {
                            string[] words = line.Split(',');
                            if(words.Count() > 0)
                            {
                                string userName = words[0].ToLower();
                                string email = "";
                                string firstName = "";
                                string lastName = "";
                                // Missing trailing columns stay empty. This also means an existing
                                // student matched by username has those fields overwritten with
                                // empty values.
                                if (words.Count() > 1) { email = words[1]; }
                                if (words.Count() > 2) { firstName = words[2]; }
                                if (words.Count() > 3) { lastName = words[3]; }
                                Add_Student_Information(firstName, lastName, email, userName);
                            }
                        }
                        catch (Exception)
                        {
                            // in case the file was not formatted properly, keep going with the next ones.
                            RefreshDBContext();
                        }
                        line = reader.ReadLine();

                    }
                }
            }
            catch (Exception e)
            {
                RefreshDBContext();
                ErrorReporting.ReportError(e);
            }
        }

        public static void Add_Student_Information(string firstname, string lastname, string email, string username)
        {
            // The lookup is by username first, then by email. A username match never has its
            // username changed. An email match takes on the new username. A row with an empty
            // email is never matched by email, so it cannot take over another student.
            var studentByUsername = (from a in DBcontext1.Students where a.ExtractedUsername == username select a).FirstOrDefault();
            if (studentByUsername == null)
            {
                //check if there was no match based on username but there is a match based on email
                var studentByEmail = string.IsNullOrWhiteSpace(email) ? null : (from a in DBcontext1.Students where a.EmailAddress == email select a).FirstOrDefault();
                if (studentByEmail == null)
                {
                    //the student doesn't exist yet
                    Student student = new Student()
                    {
                        ExtractedUsername = username,
                        EmailAddress = email,
                        FirstName = firstname,
                        LastName = lastname
                    };
                    DBcontext1.Students.Add(student);
                    DBcontext1.SaveChanges();
                }
                else
                {
                    //update their information, including the extracted username
                    studentByEmail.ExtractedUsername = username;
                    studentByEmail.EmailAddress = email;
                    studentByEmail.FirstName = firstname;
                    studentByEmail.LastName = lastname;
                    DBcontext1.SaveChanges();
                }

            }
            else
            {
                //update that student
                //dont want to update the username because they might accidentally override someone
                studentByUsername.EmailAddress = email;
                studentByUsername.FirstName = firstname;
                studentByUsername.LastName = lastname;
                DBcontext1.SaveChanges();
            }
        }

        /// <summary>
        /// Finds the student by exact username or inserts one with only a username, returning its
        /// id. Two queries run when the student exists; a new student's id comes from the save.
        /// </summary>
        internal static int AddStudent(int dataCollectionID, string username)
        {
            if (DBcontext1.Students.Count(st => st.ExtractedUsername == username) > 0)
            {
                return Convert.ToInt32(DBcontext1.Students.Where(st => st.ExtractedUsername == username).First().IdStudent);
            }
            else
            {
                Student student = new Student()
                {
                    ExtractedUsername = username
                };
                DBcontext1.Students.Add(student);
                DBcontext1.SaveChanges();
                return Convert.ToInt32(student.IdStudent);
            }
        }



        /// <summary>
        /// Order matters here. Any earlier copy of this file is removed. Then the File, its
        /// features and views are inserted to get the File id, the StudentFile linking student,
        /// file and collection is saved to get its id, and the rubric score rows are stored against
        /// it. Finally every tracked entity is detached so the context does not keep growing over a
        /// long collection run.
        /// </summary>
        internal static void AddStudentFileAndFeatures(SWFile f, int studentID, int dataCollectionID)
        {
            //if this already exists then we should delete it to avoid errors.
            CheckIfStudentFileAlreadyInDB(f);

            int idOfNewFile = AddAFileandFeaturesToDB(f, "s");
            StudentFile sf = new StudentFile()
            {
                Student_Id = studentID,
                File_Id = idOfNewFile,
                DataCollection_Id = dataCollectionID
            };
            DBcontext1.StudentFiles.Add(sf);
            DBcontext1.SaveChanges();
            AddFilledOutRubricItemDataForThisStudentFile(f, sf.IdStudentFile);
            RefreshDBContext();
        }

        /// <summary>
        /// A file counts as already stored when a row in the current assignment has the same path
        /// and active configuration. Only the first such match is removed, children first:
        /// features, rubric score rows, the StudentFile, then the File.
        /// </summary>
        private static void CheckIfStudentFileAlreadyInDB(SWFile f)
        {
            var fileAlreadyInDB = from studentFile in DBcontext1.FileAndStudentDatas
                                  where (studentFile.Assignment_Id == CurrentAssignmentID)
                                  where (studentFile.FilePath == f.filePath)
                                  where (studentFile.ConfigurationName == f.ActiveConfiguration)
                                  select new { studentFile.IdStudentFile, studentFile.IdFile };


            var ff = fileAlreadyInDB.Select(a => a).ToList();
            if (ff.Count > 0)
            {
                //there was a match
                var file = ff.FirstOrDefault(); // should have the student file and file id
                int oldIDFile = Convert.ToInt32(file.IdFile); //get the old file id

                int oldIDstudentFile = Convert.ToInt32(file.IdStudentFile); //get the old student file id

                //remove the old features
                var featsForStudentFile = (from feat in DBcontext1.Features where feat.File_Id == oldIDFile select feat);
                DBcontext1.Features.RemoveRange(featsForStudentFile);
                DBcontext1.SaveChanges();

                //remove the old data for the rubric items for that student file
                var allFilledInRUforStudentFile = from rubData in DBcontext1.StudentFile_has_RubricItemData where rubData.StudentFile_Id == oldIDstudentFile select rubData;
                DBcontext1.StudentFile_has_RubricItemData.RemoveRange(allFilledInRUforStudentFile);
                DBcontext1.SaveChanges();

                //remove the old student file
                var oldstudentFile = from sf in DBcontext1.StudentFiles where sf.IdStudentFile == oldIDstudentFile select sf;
                DBcontext1.StudentFiles.RemoveRange(oldstudentFile);
                DBcontext1.SaveChanges();

                //remove the old file
                var oldfile = from file1 in DBcontext1.Files where file1.IdFile == oldIDFile select file1;
                DBcontext1.Files.RemoveRange(oldfile);
                DBcontext1.SaveChanges();
            }
        }

        /// <summary>
        /// Adds one score row per rubric item score on the file and saves them all in a single
        /// call.
        /// </summary>
        private static void AddFilledOutRubricItemDataForThisStudentFile(SWFile f, long IdStudentFile)
        {
            foreach (D1RubricItemData d1 in f.rubricItemScores)
            {
                StudentFile_has_RubricItemData sf = new StudentFile_has_RubricItemData()
                {
                    StudentFile_Id = IdStudentFile,
                    RubricItem_Id = d1.RubricItemID,
                    D1score = d1.NormalizedD1Score,
                    ScalingFactor = d1.ScalingFactor,
                    ScaledD1score = d1.ScaledNormalizedScore,
                    RawD1Score = d1.RawD1score,
                    KolSmirnTestScore = d1.KolSmirnTestScore,
                };
                DBcontext1.StudentFile_has_RubricItemData.Add(sf);
            }
            DBcontext1.SaveChanges();
        }

        /// <summary>
        /// Saves the File alone first to get its id, which each feature and drawing view needs. The
        /// features and views are then saved together. If a feature fails, AddFileFeaturesToDB
        /// refreshes the context, which detaches features and views added before that point, so the
        /// final save skips them.
        /// </summary>
        private static int AddAFileandFeaturesToDB(SWFile f, string superClassType)
        {
            File fdb = new File();
            //fill out file information
            UpdateDBFile(fdb, f, superClassType);
            DBcontext1.Files.Add(fdb);
            DBcontext1.SaveChanges();

            //record the ID that was given so we can count in case there is an error
            int File_IdFile = Convert.ToInt32(fdb.IdFile);

            //fill out the features for item in DB
            foreach (gwFileFeature fea in f.listOfFeatures)
            {
                AddFileFeaturesToDB(fea, File_IdFile);
            }

            foreach (gwDrawingView view in f.Drawingviews)
            {
                AddFileViewToDB(view, File_IdFile);
            }

            DBcontext1.SaveChanges();

            return File_IdFile;
        }

        /// <summary>
        /// Shared by student files ("s") and rubric reference files ("r"). Date strings are parsed
        /// with the current culture, error messages are comma-joined, and counts pass through
        /// Convert.ToInt16, which throws OverflowException above 32767.
        /// </summary>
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
            fdb.SwSumInfoCreationDate = Convert.ToDateTime(f.swSumInfoCreateDate);
            fdb.SwSumInfoSavedDate = Convert.ToDateTime(f.swSumInfoSaveDate);
            fdb.TypeSuperClass = superClassType;
            fdb.ErrorWhileCollectingData = Convert.ToInt16(f.errorWhileReading);
            fdb.ErrorMessage = String.Join(",", f.errormessages.ToArray());
            fdb.ConstraintStatus = Convert.ToInt16(f.constraintStatus);
            fdb.ConfigurationName = f.ActiveConfiguration;
            fdb.HasInterference = Convert.ToInt16(f.hasInterference);
            fdb.Units = (int)Convert.ToInt16(f.Units);
            fdb.NumberOfBodies = Convert.ToInt16(f.BodyCount);
            fdb.NumberOfFeaturesAfterOrigin = f.NumberOfFeaturesAfterOrigin;
            fdb.NumberOfViews = Convert.ToInt16(f.GetNumberOfViews_NoSheets());
            fdb.NumberOfAnnotations = Convert.ToInt16(f.GetNumberOfAnnotationsCount());
        }

        /// <summary>
        /// Empty or null date strings become null; any other string must parse, or the
        /// FormatException is reported and the context refreshed.
        /// </summary>
        private static void AddFileFeaturesToDB(gwFileFeature fea, int fileID)
        {
            try
            {
                DateTime? modifiedtime = (((fea.DateModified == "") || (fea.DateModified == null)) ? (DateTime?)null : Convert.ToDateTime(fea.DateModified));
                DateTime? createdtime = (((fea.DateCreated == "") || (fea.DateCreated == null)) ? (DateTime?)null : Convert.ToDateTime(fea.DateCreated));
                Feature feat = new Feature()
                {
                    File_Id = fileID,
                    Name = fea.Name,
                    Type = fea.Type,
                    CreatedBy = fea.CreatedBy,
                    DateModified = modifiedtime,
                    DateCreated = createdtime,
                    FullDefined = fea.ConstrantStatus,
                    NumSketchRelations = fea.NumberOfRelationsInSketch
                };

                DBcontext1.Features.Add(feat);
            }
            catch (Exception e)
            {
                RefreshDBContext();
                ErrorReporting.ReportError(e);
            }
        }

        /// <summary>
        /// The view transform is stored as one comma-joined string of its values.
        /// </summary>
        private static void AddFileViewToDB(gwDrawingView view, int fileID)
        {
            DrawingView v = new DrawingView()
            {
                File_Id = fileID,
                Name = view.Name,
                type_view = Convert.ToInt16(view.type_view),
                annotationCount = Convert.ToInt16(view.annotationCount),
                referencedDoc = view.ReferencedDoc,
                mathTransform = String.Join(",", view.MathTransform),
                namedRotation = Convert.ToInt16(view.NameRotation)
            };

            DBcontext1.DrawingViews.Add(v);
        }

        /// <summary>
        /// First throws if the collection id is unknown.
        /// </summary>
        internal static int GetDataCollectionsAssignmentID(int dataCollectionID_local)
        {
            var dc = (from d in DBcontext1.DataCollections
                      where d.IdDataCollection == dataCollectionID_local
                      select d).First();
            return Convert.ToInt32(dc.Assignment_Id);
        }

        internal static int CountDataCollectionsForSelectedAssignment()
        {
            return (from x in DBcontext1.DataCollections
                    where x.Assignment_Id == currentAssignmentID
                    select x).Count();
        }

        /// <summary>
        /// Looks at every data collection, not just the current assignment's. It returns a
        /// one-element list holding the highest id, or null when the table is empty.
        /// </summary>
        internal static List<DataCollection> GetRecentDataCollection()
        {
            if (DBcontext1.DataCollections.Count() > 0)
            {
                var maxValue = DBcontext1.DataCollections.Max(x => x.IdDataCollection);
                var mostrecentDataCollection = (from x in DBcontext1.DataCollections
                                                where x.IdDataCollection == maxValue
                                                select x).ToList();
                return mostrecentDataCollection;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reload pulls current database values over anything the context held, and detaching lets
        /// the caller edit the returned rows without those edits being tracked or saved.
        /// </summary>
        internal static List<RubricItemJoinFile> GetListOfRubricItemJoinFile()
        {
            var dbset = (from a in DBcontext1.RubricItemJoinFiles
                         where a.Assignment_Id == currentAssignmentID
                         where a.isActive == 1
                         select a).ToList(); //also update the context to make sure that new entries are up to date.

            foreach (var d in dbset)
            {
                DBcontext1.Entry(d).Reload();
                DBcontext1.Entry(d).State = EntityState.Detached;
            }
            return dbset;
        }

        internal static Student GetStudentDataUsingExtractedUserName(string extractedUserName)
        {
            return (from a in DBcontext1.Students where a.ExtractedUsername == extractedUserName select a).FirstOrDefault();
        }

        internal static List<FileAndStudentData> GetListOfFileAndStudentData()
        {
            return (from a in DBcontext1.FileAndStudentDatas where a.Assignment_Id == CurrentAssignmentID select a).ToList();
        }

        /// <summary>
        /// Projects the active assignments to name, creation date and id before converting them, so
        /// the table has only those columns.
        /// </summary>
        internal static DataTable GetListOfAssignmentsAsDataTable()
        {

            var dbset = (from a in DBcontext1.Assignments
                         where a.isActive == 1
                         select new { a.Name, a.CreationDate, a.IdAssignment }).ToList();

            return ToDataTable(dbset);

        }

        /// <summary>
        /// Builds one column per public instance property of T and one row per item. Columns are
        /// added by name only, so they are string columns and each value is stored in its string
        /// form.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);

            // Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                dataTable.Columns.Add(prop.Name);
            }
            foreach (T item in items)
            {
                var values = new object[Props.Length];
                for (var i = 0; i < Props.Length; i++)
                {
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }
        /// <summary>
        /// Assigns a new BindingList instead of filling the old one. Code holding the old reference
        /// sees it emptied by the Clear and never gets the new rows.
        /// </summary>
        internal static void UpdateRubricItemCombinedListFromDatabase()
        {
            Config.RubricItemsCombined.Clear();
            Config.RubricItemsCombined = new BindingList<RubricItemJoinFile>((from a in DBcontext1.RubricItemJoinFiles
                                                                              where a.Assignment_Id == currentAssignmentID
                                                                              where a.isActive == 1
                                                                              select a).ToList());
        }

        /// <summary>
        /// Get the number of SW files in the selected assignment
        /// </summary>
        /// <returns>number of files in that assignment.  For instance, if someone uploaded a drawing, then it will show that student uploaded one solidworks file and one pdf file.</returns>
        internal static int GetNumberOfFilesInSelectedAssignment()
        {
            int numberOfFilesInAssignment_local = 0;
            try
            {
                // ToArray loads every matching student file before counting. Any query error is
                // swallowed, and the method returns 0.
                numberOfFilesInAssignment_local = (from sf in DBcontext1.StudentFiles
                                                   join dc in DBcontext1.DataCollections
                                                   on sf.DataCollection_Id equals dc.IdDataCollection
                                                   where dc.Assignment_Id == CurrentAssignmentID
                                                   select sf)
                                                    .ToArray()
                                                    .Count();
            }
            catch
            {
                //do nothing just give it the default
            }

            return numberOfFilesInAssignment_local;
        }

        /// <summary>
        /// Get the number of features of the files in the selected assignment
        /// </summary>
        internal static int GetNumberOfFeaturesInSelectedAssignment()
        {
            int numberOfFeatures_local = 0;
            try
            {
                // Counts features through their student files and collections; a failure returns
                // 0.
                numberOfFeatures_local = (from fe in DBcontext1.Features
                                          join sf in DBcontext1.StudentFiles on fe.File_Id equals sf.File_Id
                                          join dc in DBcontext1.DataCollections on sf.DataCollection_Id equals dc.IdDataCollection
                                          where dc.Assignment_Id == CurrentAssignmentID
                                          select fe).Count();
            }
            catch
            {
                //do nothing just give it the default
            }
            return numberOfFeatures_local;
        }

        /// <summary>
        /// Get the number of drawing views of the files in the selected assignment
        /// </summary>
        internal static int GetNumberOfDrawingViewsInSelectedAssignment()
        {
            int numberOfDrawingViews_local = 0;
            try
            {
                // The same join shape as the feature count, over drawing views; a failure returns
                // 0.
                numberOfDrawingViews_local = (from dv in DBcontext1.DrawingViews
                                              join sf in DBcontext1.StudentFiles on dv.File_Id equals sf.File_Id
                                              join dc in DBcontext1.DataCollections on sf.DataCollection_Id equals dc.IdDataCollection
                                              where dc.Assignment_Id == CurrentAssignmentID
                                              select dv).Count();
            }
            catch
            {
                //do nothing just give it the default
            }
            return numberOfDrawingViews_local;
        }

        /// <summary>
        /// Speed of a data collection: its files and features against the time it took.
        /// </summary>
        internal static Dictionary<string, string> CalculateDataCollectionSpeedMetrics(TimeSpan elapsed, int dataCollectionID)
        {
            // The file ids are loaded first, and the feature count then filters on that list in
            // the database.
            var fileIds = (from sf in DBcontext1.StudentFiles
                           where sf.DataCollection_Id == dataCollectionID
                           select sf.File_Id).ToList();
            int numberOfFeatures = (from fe in DBcontext1.Features
                                    where fileIds.Contains(fe.File_Id)
                                    select fe).Count();
            Dictionary<string, string> metrics = new Dictionary<string, string>();
            // The format drops whole days, so a run of 1 day 2 hours shows as 02:00:00.
            metrics.Add("Elapsed time", elapsed.ToString(@"hh\:mm\:ss"));
            metrics.Add("Files collected", fileIds.Count.ToString());
            metrics.Add("Features collected", numberOfFeatures.ToString());
            // Skipped with no files, avoiding a divide by zero. Example: 120 seconds over 40 files
            // gives "3.0".
            if (fileIds.Count > 0)
            {
                metrics.Add("Seconds per file", (elapsed.TotalSeconds / fileIds.Count).ToString("0.0"));
            }
            return metrics;
        }

        /// <summary>
        /// Determine the number of students who uploaded something to this assignment
        /// </summary>
        /// <returns></returns>
        internal static int GetNumberOfStudentsWhoSubmittedSomething()
        {
            int numberOfStudentsWhoSubmittedSomething_local = 0;
            try
            {
                // Groups by Student_Id, so a student with several files counts once; a failure
                // returns 0.
                numberOfStudentsWhoSubmittedSomething_local = (from sf in DBcontext1.StudentFiles
                                                               join dc in DBcontext1.DataCollections
                                                               on sf.DataCollection_Id equals dc.IdDataCollection
                                                               where dc.Assignment_Id == CurrentAssignmentID
                                                               group sf by sf.Student_Id).Count();
            }
            catch
            {
                //do nothing just give it the default
            }
            return numberOfStudentsWhoSubmittedSomething_local;
        }
        /// <summary>
        /// Copies each rubric item of the old assignment, together with its File row, into the new
        /// assignment. Rows are read without tracking, so adding them inserts new rows. Each File
        /// is saved first, and its new IdFile becomes the copied rubric item's File_Id. The copies
        /// keep the old DateCreated.
        /// </summary>
        internal static void CopyConfigurationsToNewAssignment(int oldAssignmentID, int newAssignmentID)
        {
            var oldrubricitems = DBcontext1.RubricItems.AsNoTracking().Where(x => x.Assignment_Id == oldAssignmentID).ToList();
            foreach (var oldru in oldrubricitems)
            {
                var oldfileID = oldru.File_Id;

                // First throws if a rubric item points at a missing File.
                var oldfile = DBcontext1.Files.AsNoTracking().Where(x => x.IdFile == oldfileID).First();
                DBcontext1.Files.Add(oldfile);
                DBcontext1.SaveChanges();
                var newFileID = oldfile.IdFile;

                oldru.File_Id = newFileID;
                oldru.Assignment_Id = newAssignmentID;

                DBcontext1.RubricItems.Add(oldru);
                DBcontext1.SaveChanges();
            }
        }
    }

}
