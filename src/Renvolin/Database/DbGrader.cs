using Renvolin.DataProcessing;
using Renvolin.DataTypes;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Renvolin.Database
{
    internal class DbGrader : DbInteraction
    {
        public DbGrader() : base()
        {
        }

        /// <summary>
        /// Get all the rubric items for the assignment based off the current active assignment.
        /// </summary>
        internal List<RubricItemJoinFile> GetRubricItemJoinFilesForAssignment()
        {
            // The cast matches the nullable isActive column; rows where it is null are left out
            // along with inactive ones.
            return (from a in db.RubricItemJoinFiles
                    where a.Assignment_Id == DBHelper.CurrentAssignmentID &&
                    a.isActive == (long?)1
                    select a).ToList();
        }

        /// <summary>
        /// Get a distinct list of students based off the current active assignment.
        /// </summary>
        internal List<long> GetlistOfStudentForAssignment()
        {
            // A student with several files appears once, because rows are per file and Distinct
            // removes the repeats.
            var list =
                (from a in db.FileAndStudentDatas
                 where a.Assignment_Id == DBHelper.CurrentAssignmentID
                 select a.IdStudent).Distinct().ToList();
            return list;
        }

        /// <summary>
        /// Set student information such as email username and emaila address and 
        /// first and last name in a StudentAndFileGrades object.
        /// </summary>
        internal void SetStudentInfo(long idStudnet, StudentAndFileGrades sf)
        {
            // First throws if no student has this id, so callers must pass an id taken from
            // existing data such as GetlistOfStudentForAssignment.
            var useemail =
                (from a in db.Students
                 where a.IdStudent == idStudnet
                 select new { a.ExtractedUsername, a.EmailAddress, a.FirstName, a.LastName }
                 ).First();
            sf.username = useemail.ExtractedUsername;
            sf.email = useemail.EmailAddress;
            sf.firstname = useemail.FirstName;
            sf.lastname = useemail.LastName;
        }

        /// <summary>
        /// The shape scores of one student's files of one type against the active rubric items of the
        /// same type in the selected assignment: each pairing a file and a rubric item can be graded by.
        /// </summary>
        internal List<(double? d1Score, long idRubricItem, long idStudentFile, long idStudent, long? fileType)> GetCandidateFilesToGrade(long idStudent, int fileType)
        {
            return (from d in db.StudentFile_has_RubricItemData
                    join f in db.FileAndStudentDatas on d.StudentFile_Id equals f.IdStudentFile
                    join r in db.RubricItemJoinFiles on d.RubricItem_Id equals r.IdRubricItem
                    where f.IdStudent == idStudent && f.TypeSW == fileType &&
                    f.Assignment_Id == DBHelper.CurrentAssignmentID &&
                    r.Assignment_Id == DBHelper.CurrentAssignmentID && r.isActive == (long?)1 && r.TypeSW == fileType
                    select new { d.D1score, d.RubricItem_Id, f.IdStudentFile, f.IdStudent, f.TypeSW })
                    .ToList()
                    .Select(a => (a.D1score, a.RubricItem_Id, a.IdStudentFile, a.IdStudent, a.TypeSW))
                    .ToList();
        }

        /// <summary>
        /// Get the FileAnStudentData objcet based off an StudentFile id.
        /// </summary>
        internal FileAndStudentData GetSingleFileStudentData(long idStudentFileForMax)
        {
            // Throws when no row matches; this lookup is not limited to the current assignment.
            var result =
                   (from a in db.FileAndStudentDatas
                    where a.IdStudentFile == idStudentFileForMax
                    select a
                   ).First();
            return result;
        }
    }
}
