/*
 * Collects one student's identity and the per-rubric-item file records produced by
 * GraderProcessor. It also holds the assignment grade before the late penalty, the points taken
 * off and the final grade.
 */
using SolidWorks.Interop.swconst;
using System.Collections.Generic;

namespace Renvolin.DataProcessing
{
    public class StudentAndFileGrades
    {
        internal long idStudent;
        internal string email = "";
        internal string username;
        internal string firstname = "";
        internal string lastname = "";
        internal List<FilledOutRubricItemScores> fileGradesForEachRubricItem= new List<FilledOutRubricItemScores>();
        internal double PreLateAssignmentGrade;
        internal double LatePenaltyPointsOff;
        internal double TotalAssignmentGrade;

        /// <summary>
        /// This constructor leaves idStudent at 0.
        /// </summary>
        public StudentAndFileGrades()
        {

        }

        public StudentAndFileGrades(long idStudent)
        {
            this.idStudent = idStudent;
        }

    }
}
