using Renvolin.ConfigurationNS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvolin.Database
{
    public class DbPlagiarism : DbInteraction
    {
        /// <summary>
        /// Adds nothing of its own yet; uses the shared context from DbInteraction.
        /// </summary>
        public DbPlagiarism()
        {
        }

        /// <summary>
        /// Every file of the selected assignment with its student, saved-by name and dates.
        /// </summary>
        internal List<(long id, string savedByName, long fileId, DateTime? creationTime, DateTime? lastEditTime)> GetAllStudentFiles()
        {
            return (from a in db.FileAndStudentDatas
                    where a.Assignment_Id == DBHelper.CurrentAssignmentID
                    select new { a.IdStudent, a.SwSumInfoSavedBy, a.IdFile, a.SwSumInfoCreationDate, a.SwSumInfoSavedDate })
                    .ToList()
                    .Select(a => (a.IdStudent, a.SwSumInfoSavedBy, a.IdFile, a.SwSumInfoCreationDate, a.SwSumInfoSavedDate))
                    .ToList();
        }

        /// <summary>
        /// The students who submitted files to the selected assignment.
        /// </summary>
        internal List<long> GetDistinctStudentIds()
        {
            return (from a in db.FileAndStudentDatas
                    where a.Assignment_Id == DBHelper.CurrentAssignmentID
                    select a.IdStudent).Distinct().ToList();
        }

        /// <summary>
        /// The files one student submitted to the selected assignment, with their saved-by names.
        /// </summary>
        internal List<(long fileId, string savedByName)> GetFilesForThisStudent(long idStudent)
        {
            return (from a in db.FileAndStudentDatas
                    where a.Assignment_Id == DBHelper.CurrentAssignmentID && a.IdStudent == idStudent
                    select new { a.IdFile, a.SwSumInfoSavedBy })
                    .ToList()
                    .Select(a => (a.IdFile, a.SwSumInfoSavedBy))
                    .ToList();
        }
    }
}
