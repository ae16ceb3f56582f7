using Renvolin.ConfigurationNS;
using Renvolin.Database;
using Renvolin.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvolin.DataProcessing
{
    /// <summary>
    /// Runs the configured plagiarism checks over the submitted files and collects every flagged
    /// student or file id into pData for reporting.
    /// </summary>
    public class CheckForCheating
    {
        public readonly DbPlagiarism db; 
        public PlagiarismData pData;

        public CheckForCheating() 
        {
            db = new DbPlagiarism();
            pData = new PlagiarismData();
        }


        /// <summary>
        /// Each check runs only when its Config flag is set, and each one catches and reports its
        /// own exceptions, so a failing check does not stop the later ones. The return value is
        /// always an empty string.
        /// </summary>
        internal string AnalyzeFilesForCheating()
        {

            if (Config.CheckInconsistentSavedByName)
            {
                CheckForInconsistantSavedByName();
            }

            if (Config.CheckDuplicateSavedByNameDifferentStudents)
            {
                CheckForDuplicateSavedByNames();
            }

            if (Config.CheckDuplicateCreationDate)
            {
                CheckForDuplicateCreationDatesForDifferentStudents();
            }

            if (Config.CheckCreationDateLessThan2STDEV)
            {
                CheckForUnreasonableCreationDates();
            }

            if (Config.CheckCreationDateLessThanSpecifiedValue)
            {
                CheckForCreationDatesBeforeSpecifiedTime();
            }

            if (Config.CheckTimeSpentEditingLessThan2STDEV)
            {
                CheckForUnreasonableShortEditTime_wrapper();
            }


            if (Config.CheckEditTimeShorterThanSpecifiedValue)
            {
                CheckEditTimeShorterThanSpecifiedValue_wrapper();
            }


            return "";
        }


        private void CheckEditTimeShorterThanSpecifiedValue_wrapper() 
        {
            List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles = db.GetAllStudentFiles();

            CheckEditTimeShorterThanSpecifiedValue(AllStudentFiles);
        }

        /// <summary>
        /// Flags files whose span from creation to last edit, in minutes, is below
        /// Config.EditTimeMinValueAllowed. A file with a null creation or last edit time has no
        /// span, so it is not flagged and the loop goes on with the remaining files.
        /// </summary>
        public void CheckEditTimeShorterThanSpecifiedValue(List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles)
        {
            try
            {
                foreach ((long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime) in AllStudentFiles)
                {
                    long idFile = fileId;

                    DateTime? creatationDateTime = creationTime;
                    DateTime? lastEditDateTime = lastEditTime;

                    // For example, a file created at 10:00 and last edited at 10:07 gives 7
                    // minutes, which is flagged when the minimum is 10.
                    if ((lastEditDateTime - creatationDateTime)?.TotalMinutes
                         <
                        Config.EditTimeMinValueAllowed)
                    {
                        pData.editTimeLessThanMinTimeAllowed_fileIds.Add(idFile);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }




        private void CheckForUnreasonableShortEditTime_wrapper()
        {
            List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles = db.GetAllStudentFiles();

            CheckForUnreasonableShortEditTime(AllStudentFiles);
        }


        /// <summary>
        /// Flags files whose edit span falls more than two standard deviations below the average
        /// edit span. The average and deviation are also stored in pData for display.
        /// </summary>
        public void CheckForUnreasonableShortEditTime(List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles)
        {
            try
            {

                // Check if sufficient data to make a decision.
                if (AllStudentFiles.Count() <= 2)
                {
                    // With two or fewer files the spread means little, so nothing is flagged and
                    // pData keeps its earlier statistics.
                    return;// Early exit if not enough data to make a decision.
                }

                // Extract the time spent editing for each file with both dates, in minutes.
                List <double> editTimeSpans
                    =
                AllStudentFiles
                        .Where(t => t.creationTime != null && t.lastEditTime != null)
                        .Select(                    
                                 (t) =>(t.lastEditTime.Value - t.creationTime.Value).TotalMinutes
                                 )
                        .ToList()
                        ;

                // ignore any value greater than 30 days, because many unclosed files will bork the stats 
                double thirtyDaysInMinutes
                    = 
                    TimeSpan.FromDays(30)
                              .TotalMinutes
                    ;


                // Only the statistics leave out these long spans. The flagging loop below still
                // checks every file against the threshold.
                editTimeSpans = 
                    editTimeSpans.Where(minutes => minutes < thirtyDaysInMinutes)
                                 .ToList()
                                ;



                // When every span is 30 days or more the list is empty, so the average is 0 and
                // the threshold becomes 0 minutes.
                double averageMinutes
                        =
                        editTimeSpans.Count > 0 ?
                        editTimeSpans.Average() :
                        0;

                // Calculate the double value representing the timespan that is within 2 stadard deviations.
                (double standardDeviation, double minus2Minutes) results = MinusTwoStDev(averageMinutes, editTimeSpans);

                double standardDeviation = results.standardDeviation;
                double minus2Minutes = results.minus2Minutes;


                pData.AverageEditTimeMinutes = averageMinutes;
                pData.EditTimeStDev = standardDeviation;
                pData.minus2stdev_EditTime_Minutes = minus2Minutes;

                foreach ((long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime) in AllStudentFiles)
                {
                    long idFile = fileId;
                    
                    DateTime? creatationDateTime = creationTime;
                    DateTime? lastEditDateTime = lastEditTime;

                    // Uses the raw span of every file, including those left out of the statistics.
                    // Spans of 30 days or more can never fall below the threshold, and a file
                    // without both dates has no span and is not flagged.
                    if ((lastEditDateTime - creatationDateTime)?.TotalMinutes < minus2Minutes)
                    {
                        pData.editTime_lessThan2stdev_fileIds.Add(idFile);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }

        }




        /// <summary>
        /// Flags students whose files carry different saved-by names. Only students with two or
        /// more files are checked.
        /// </summary>
        internal string CheckForInconsistantSavedByName()
        {

            try
            {
                List<long> selectDistinct_student_id = db.GetDistinctStudentIds();

                foreach (long id_long in selectDistinct_student_id)
                {

                    // An id above int.MaxValue would wrap around in this unchecked cast.
                    int id = (int)id_long; // db engine supports long, but our program uses int's... , so need to cast between the two.

                    List<(long fileId, string savedByName)> onlyOneexpected = db.GetFilesForThisStudent(id);

                    if (onlyOneexpected.Count > 1)
                    {
                        // The reference name is taken from the second file, index 1. This is safe
                        // only because the count check above guarantees at least two entries.
                        string savedByName = onlyOneexpected[1].savedByName;

                        foreach ((long fileId, string savedByName) item in onlyOneexpected)
                        {

                            // any mismatch is indication of student editing file.
                            if (item.savedByName != savedByName)
                            {
                                // The student id is added once for every mismatching file, so one
                                // student can appear in this list more than once.
                                pData.InconsistentSavedByNames_idStudent.Add(id);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }

            return "";
        }



        /// <summary>
        /// Indication of cheating if student copied another student's file and submitted it as their own.
        /// Will not catch a case where a student changes the 'Saved By Name' configure option.
        /// Ignores multiple submissions of same file, as they are not cheating, unless also assocated with a different student id.
        /// </summary>
        internal void CheckForDuplicateSavedByNames()
        {

            try
            {

                List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles = db.GetAllStudentFiles();

                                                                                     // save by could be DOMAIN1/StudentName, so check if entires are identical before concluding dupliates

                IEnumerable<IGrouping<string, (long id, string savedByName, long fileId, DateTime?, DateTime?)>> summary1 	= AllStudentFiles.GroupBy(x => x.savedByName)
                                                                                            .Where(x => x.Count() > 1);

                // Groups with a shared saved-by name are reported only when the name spans more
                // than one student id. One student resubmitting many files never counts.
                foreach (IGrouping<string, (long id, string savedByName, long fileId, DateTime?, DateTime?)> item in summary1)
                {
                    int CountOfStudents = item.ToList().GroupBy(x => x.id).Count();

                    if (CountOfStudents > 1)
                    {
                        // One entry per shared name, holding the file ids of every student in the
                        // group, including repeat files from the same student.
                        DuplicateSavedbyName newEntry = new DuplicateSavedbyName(item.First().savedByName);

                        foreach ((long id, string savedByName, long fileId, DateTime?, DateTime?) file in item)
                        {
                            long fileId = file.fileId;

                            newEntry.fileIds.Add(fileId);
                        }

                        pData.dupSavedByName.Add(newEntry);


                    }
                }


            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }



        /// <summary>
        /// Indication of cheating if student copied another student's file and submitted it as their own.
        /// Will catch a case where a student changes the 'Saved By Name' configure option or file properties.
        /// Ignores multiple submissions of same file, as they are not cheating, unless also assocated with a different student id.
        /// </summary>

        internal void CheckForDuplicateCreationDatesForDifferentStudents()
        {
            try
            {
                
                List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles = db.GetAllStudentFiles();

                // Files with a null creation time all share the null key; that group shares no
                // date, so it is left out.
                IEnumerable<IGrouping<DateTime?, (long id, string savedByName, long fileId, DateTime? creationTime, DateTime?)>> summary1 = AllStudentFiles.GroupBy(x => x.creationTime)
                                                                                            .Where(x => x.Key != null && x.Count() > 1);

                foreach (IGrouping<DateTime?, (long id, string savedByName, long fileId, DateTime? creationTime, DateTime?)> item in summary1)
                {
                    int CountOfStudents = item.ToList().GroupBy(x => x.id).Count();

                    if (CountOfStudents > 1)
                    {
                        (long id, string savedByName, long fileId, DateTime? creationTime, DateTime?) first = item.First();
                        
                        DuplicateCreationDate newEntry = new DuplicateCreationDate(first.creationTime.Value);

                        foreach ((long id, string savedByName, long fileId, DateTime? creationTime, DateTime?) file in item)
                        {
                            newEntry.fileIds.Add(file.fileId);
                        }

                        pData.dupCreationDate.Add(newEntry);
                    }
                }


            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }

        /// <summary>
        /// Indication of cheating if a file was created before the configured oldest allowed creation date.
        /// Files without a creation date are ignored.
        /// </summary>
        internal void CheckForCreationDatesBeforeSpecifiedTime()
        {
            try
            {
                // Select files whose creation date is older than the configured oldest allowed creation date.
                IEnumerable<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> hasNullOrBannedValues = db.GetAllStudentFiles()
                                                                                    .Where(a =>
                                                                                            a.creationTime < Config.OldestAllowedCreationDate
                                                                                    );

                if (hasNullOrBannedValues.Count() > 0)
                {
                    foreach ((long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime) item in hasNullOrBannedValues)
                    {
                        DateTime? creationDateTime = item.creationTime;

                        if (creationDateTime != null)
                        {
                            pData.oldFiles_idFile.Add(item.fileId);

                        }
                    }
                }

            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }

        /// <summary>
        /// Indication of cheating if submission is created less than time required to complete assignment.
        /// </summary>
        internal void CheckForUnreasonableCreationDates()
        {
            try
            {
                List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> AllStudentFiles = db.GetAllStudentFiles();

                // Sorting by creation time puts null creation times first. Only the order of the
                // flagged ids depends on this sort.
                IOrderedEnumerable<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> all_by_oldest = AllStudentFiles.OrderBy(a => a.creationTime);

                // Nulls are dropped before the statistics are computed. An empty list makes the
                // average a divide by zero, and the NaN makes AddMinutes throw, which the catch
                // reports.
                List<DateTime?> dates = AllStudentFiles
                                        .OrderBy(a => a.creationTime)
                                        .Where(a => a.creationTime != null)
                                        .Select(a => a.creationTime)
                                        .ToList();

                // Calculate the DateTime that coresponds to average
                DateTime averageDateTime = AverageDateTime(dates);

                // Calculate the DateTime that coresponds to average minus 2 stdev
                DateTime minus2Devations = MinusTwoStDDateTime(dates, averageDateTime);


                pData.AverageCreationDate = averageDateTime;
                pData.Minus2Stdev = minus2Devations;

                // The cutoff is average minus two standard deviations. For example, with an
                // average of June 20 and a deviation of 5 days, files created before June 10 are
                // flagged.
                foreach ((long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime) item in all_by_oldest.Where(a => a.creationTime < minus2Devations).ToList())
                {
                    pData.lessThan2Stdev_idFiles.Add(item.fileId);
                }
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);
            }
        }



        /// <summary>
        /// Calculates the average time of a collection of Nullable DateTime
        /// </summary>
        /// <param name="collection">The collection of nullable date times</param>
        /// <returns>The DateTime containing the average of the provided collection</returns>
        public static DateTime AverageDateTime(List<DateTime?> collection)
        {

            // Create a double to store the minutes
            double totalMinutes = 0;

            // Iterate through each DateTime in the list
            for (int i = 0; i < collection.Count(); i++)
            {

                // Convert the NullableDateTime to a DateTime
                DateTime date = Convert.ToDateTime(collection[i]);


                // Add the minutes of the DateTime to the variable created for storage
                var tempVariable = date.Subtract(DateTime.MinValue);

                // Each date is summed as minutes since DateTime.MinValue. A null entry converts to
                // MinValue and adds 0 minutes, but it still counts in the divisor.
                totalMinutes += tempVariable.TotalMinutes;
            }

            // Calculate the average minutes for the collection
            double averageMinutes = totalMinutes / collection.Count();

            // Create a new DateTime based off the average minutes
            DateTime DateTimeUsingOrdinal = DateTime.MinValue;

            // For example, dates at 1,000 and 3,000 minutes average to 2,000 minutes, so the
            // result is MinValue plus 2,000 minutes.
            return DateTimeUsingOrdinal.AddMinutes(averageMinutes);
        }

        /// <summary>
        /// Calculates the DateTime of a collection of Nullable DateTime values and subtracts two standard deviations of the Date values
        /// </summary>
        /// <param name="collection">The collection of nullable date times</param>
        /// <param name="average">The average date time of the collection</param>
        /// <returns>The DateTime value containg having substracted two standard deviations from the collection of DateTime's</returns>
        public static DateTime MinusTwoStDDateTime(List<DateTime?> collection, DateTime average)
        {

            // Create a double to store the sum of all
            double sum = 0;

            // Iterate through each DateTime in the list
            foreach (DateTime? collectionEntry in collection)
            {
                // Check if the collectionEntry has a value
                if (collectionEntry.HasValue)
                {
                    // Add the squared difference in minutes between the collection entry and the average.
                    sum += Math.Pow(Convert.ToDateTime(collectionEntry).Subtract(average).TotalMinutes, 2);
                }
            }

            // If the list is too small, we cannot do meaningful math on it.
            if (collection.Count() > 2)
            {
                // This is the population deviation, dividing by n rather than n - 1. With two or
                // fewer dates the average itself is returned, so no file falls before it.
                double stdDev = Math.Sqrt(sum / collection.Count());

                // Convert the deviation to a TimeSpan.
                TimeSpan span = new TimeSpan(0, (int)stdDev, 0);

                // The deviation is truncated to whole minutes before doubling. For example, a
                // deviation of 90.7 gives a span of 90 minutes, and doubling gives 180 minutes.
                TimeSpan doubleSpan = span.Add(span);

                return average.Subtract(doubleSpan);
            }

            // Short circuit the case where list is too small for a relevant comparison.
            return average;

        }

        /// <summary>
        /// Calculates the standard deviation of the edit times and the edit time two standard deviations below the average.
        /// </summary>
        /// <param name="averageMinutes">A double containing the average time spent time spent editing by the students in this assignment.</param>
        /// <param name="editTimeSpans">A list of doubles containing the stored time spent editing for each student</param>
        /// <returns>A tuple containing: (1) a double representing the standard deviation, and (2) the timespan of edit time that represents two standard deviations less than the average. </returns>
        public (double standardDeviation, double minus2Minutes) MinusTwoStDev(double averageMinutes, List<double> editTimeSpans)
        {

            // With a single value there is no spread, so the deviation is 0 and the threshold
            // equals the average.
            if (editTimeSpans.Count() > 1)
            {

                // Create a double to store the sum of squared differences
                double sum = 0;


                // Iterate through each edit time in the list
                foreach (double collectionEntry in editTimeSpans)
                {
                    sum += Math.Pow(collectionEntry - averageMinutes, 2);
                }


                // This divides by n, the population form. For example, spans of 10, 20 and 30 give
                // an average of 20 and a deviation of about 8.16, so the threshold is about 3.67
                // minutes. The result can be negative.
                double stdDev = Math.Sqrt(sum / editTimeSpans.Count);
                
                double minus2Minutes = averageMinutes - (2 * stdDev);

                return (standardDeviation: stdDev, minus2Minutes);
            }


            // Short circuit the case where list is too small for a relevant comparison.
            return (standardDeviation:0, minus2Minutes: averageMinutes);

        }




    }
}
