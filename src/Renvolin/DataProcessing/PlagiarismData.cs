/*
 * Holds plagiarism analysis results and computes nothing. PlagiarismData keeps averages,
 * two-standard-deviation thresholds and lists of flagged student or file IDs, while the two small
 * classes each group the file IDs sharing one saved-by name or one creation date.
 */
using System;
using System.Collections.Generic;
namespace Renvolin.DataProcessing
{
    /// <summary>
    /// Keeps track of the information learned by the analysis.
    /// </summary>
    public class PlagiarismData
    {
        internal DateTime AverageCreationDate;
        internal DateTime Minus2Stdev;
        /// <summary>
        /// Edit times are in minutes, matching the threshold below.
        /// </summary>
        internal double AverageEditTimeMinutes;
        internal double minus2stdev_EditTime_Minutes;
        /// <summary>
        /// These IDs are students; the other lists hold file IDs.
        /// </summary>
        internal List<Int64> InconsistentSavedByNames_idStudent = new List<Int64>();
        internal List<DuplicateSavedbyName> dupSavedByName = new List<DuplicateSavedbyName>();
        internal List<DuplicateCreationDate> dupCreationDate = new List<DuplicateCreationDate>();
        internal List<Int64> oldFiles_idFile = new List<Int64>();
        internal List<Int64> lessThan2Stdev_idFiles = new List<Int64>();
        internal double EditTimeStDev;
        //within 2 stdev
        internal List<Int64> editTime_lessThan2stdev_fileIds = new List<Int64>();
        internal List<Int64> editTimeLessThanMinTimeAllowed_fileIds = new List<Int64>();
    }

    /// <summary>
    /// For organizing Students with duplicate savedby attribute values
    /// </summary>
    class DuplicateSavedbyName
    {
        /// <summary>
        /// The shared value; fileIds collects each file carrying it.
        /// </summary>
        internal string DuplicateSavedByName;
        internal List<Int64> fileIds = new List<Int64>();

        internal DuplicateSavedbyName()
        {
        }

        internal DuplicateSavedbyName(string savedbyname)
        {
            DuplicateSavedByName = savedbyname;
        }

    }

    class DuplicateCreationDate
    {
        internal DateTime SameDate;
        internal List<Int64> fileIds = new List<Int64>();
        public DuplicateCreationDate()
        {
        }

        public DuplicateCreationDate(DateTime sameDate)
        {
            SameDate = sameDate;
        }
    }
}
