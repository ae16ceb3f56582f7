/*
 * Grades an assignment in two passes, and the passes must run in this order.
 * CalculateIndividualFileGrades goes through every student in the assignment. For each file type,
 * assemblies first and then parts, it greedily pairs the student's files with rubric items by
 * highest shape (d1) score. Each pair is graded by running every rubric grading item, and the
 * result is stored in Filegrades. CalculateAssignmentGrades then reads Filegrades. It weights each
 * rubric item's file grade by its percent of the total and applies the late penalty when lateness
 * checking is on.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.Database;
using Renvolin.Utilities;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using static Renvolin.ConfigurationNS.Config;

namespace Renvolin.DataProcessing
{
    public class GraderProcessor
    {
        /// <summary>
        /// This list is null until CalculateIndividualFileGrades or the Filegrades setter assigns
        /// it, and CalculateAssignmentGrades iterates it directly.
        /// </summary>
        private List<StudentAndFileGrades> filegrades;

        public List<StudentAndFileGrades> Filegrades
        {
            get { return filegrades; }
            set { filegrades = value; }
        } 

        internal DbGrader db = new DbGrader();

        /// <summary>
        /// The result for each student is the sum of percent times file grade divided by 100 over
        /// all rubric items. For example, items weighted 40 and 60 with file grades 80 and 50 give
        /// 32 + 30 = 62. The report builder is returned as it was created, with nothing appended.
        /// </summary>
        internal string CalculateAssignmentGrades()
        {
            StringBuilder report = new StringBuilder();
            List<RubricItemJoinFile> RulLst = db.GetRubricItemJoinFilesForAssignment();

            foreach (StudentAndFileGrades studentGrades in filegrades)
            {
                try
                {
                    double totalGrade = 0;
                    foreach (RubricItemJoinFile ruFile in RulLst)
                    {
                        var id_ruItem = ruFile.IdRubricItem;
                        double fileGrade = 0;
                        FilledOutRubricItemScores fscore = studentGrades.fileGradesForEachRubricItem.Find(f => f.idRubricItem == id_ruItem);
                        // A rubric item that no student file was matched to gets a zero-grade
                        // record added. After this pass, the student's list then holds an entry
                        // for every rubric item.
                        if(fscore == null)
                        {
                            FilledOutRubricItemScores missingFileGrade = new FilledOutRubricItemScores();

                            missingFileGrade.idRubricItem = id_ruItem;
                            missingFileGrade.idStudentFile = studentGrades.idStudent;
                            missingFileGrade.fileGrade = 0;

                            studentGrades.fileGradesForEachRubricItem.Add(missingFileGrade);

                            fileGrade = 0;
                        }
                        else
                        {
                            fileGrade = fscore.fileGrade;
                        }

                        totalGrade += Convert.ToDouble(ruFile.PercentOfTotalGrade * fileGrade) / 100;
                    }
                    studentGrades.PreLateAssignmentGrade = totalGrade;

                    // Lateness applies to the whole assignment: if any matched file is late, the
                    // penalty is that percentage of the total. For example, a total of 62 with a
                    // penalty of 10 gives 6.2 off and a final grade of 55.8.
                    if (Config.CheckIfLate)
                    {
                        bool fileIsLate = studentGrades.fileGradesForEachRubricItem.Exists(aa => aa.fileIsLate);
                        double scoreChangeLate = 0;
                        if (fileIsLate)
                        {
                            scoreChangeLate = totalGrade * Config.LatePenaltyPercentage / 100;
                        }
                        else
                        {
                            scoreChangeLate = 0;
                        }

                        studentGrades.LatePenaltyPointsOff = scoreChangeLate;
                        totalGrade = totalGrade - scoreChangeLate;
                        studentGrades.TotalAssignmentGrade = totalGrade;
                    }
                    else
                    {
                        studentGrades.TotalAssignmentGrade = totalGrade;
                    }
                }
                catch (Exception ex)
                {
                    ErrorReporting.ReportError(ex);
                }
            }

            return report.ToString();
        }

        /// <summary>
        /// When the assignment has no rubric items, no student is graded and Filegrades is replaced
        /// with an empty list.
        /// </summary>
        internal List<StudentAndFileGrades> CalculateIndividualFileGrades()
        {
            StringBuilder report = new StringBuilder();
            List<StudentAndFileGrades> grades = new List<StudentAndFileGrades>();
            List<RubricItemJoinFile> ruList = db.GetRubricItemJoinFilesForAssignment();
            if (ruList.Count > 0)
            {
                foreach (long idStudent in db.GetlistOfStudentForAssignment()) //foreach students at the assignment
                {
                    grades.Add(GradeIndividualStudent(idStudent, ruList));
                }
            }
            Filegrades = grades;
            return grades;

        }

        private StudentAndFileGrades GradeIndividualStudent(long idStudent, List<RubricItemJoinFile> ruList)
        {
            StudentAndFileGrades currentStudentFileScores = new StudentAndFileGrades(idStudent);
            db.SetStudentInfo(idStudent, currentStudentFileScores);

            // Assemblies are matched before parts. Each pass only sees candidate files and rubric
            // items of its own type, so the two passes never compete for the same rubric item.
            swDocumentTypes_e[] fileTypes = { swDocumentTypes_e.swDocASSEMBLY, swDocumentTypes_e.swDocPART };

            foreach (swDocumentTypes_e fileType in fileTypes)
            {
                int intFileType = (int)fileType;

                PerFormEliminationAndGrade(ref currentStudentFileScores, intFileType, ruList);
            }

            return currentStudentFileScores;
        }


        /// <summary>
        /// The loop runs at most as many times as there are rubric items of this type, and it stops
        /// early when either candidates or rubric items run out. After a match is made, every
        /// candidate row for that rubric item and every row for that student file is removed. Each
        /// file is therefore graded against at most one rubric item, and each rubric item receives
        /// at most one file. When scores tie, the first row in the list returned by the database is
        /// taken.
        /// </summary>
        private void PerFormEliminationAndGrade(ref StudentAndFileGrades currentStudentFileScores, int fileType, List<RubricItemJoinFile> ruList)
        {
            //Each student file of this type is a candidate for each rubric item of this type
            //repeat until no files or rubric items are left:
            //1) find the max d1 among the remaining candidates
            //  1a) for the idrubricitem and idstudent file that corresponds to this value, populate the FilledOutRubricitemscore and add it to the list
            //  1b) prune this list by removing the rubricItem and StudentFile

            List<(double? d1Score, long idRubricItem, long idStudentFile, long idStudent, long? fileType)> d1CandidateFiles =
               db.GetCandidateFilesToGrade(currentStudentFileScores.idStudent, fileType);

            if(d1CandidateFiles.Count == 0)
            {
                return; //if there are no student files of this fileType, there is nothing to grade
            }

            // Only rubric items whose SOLIDWORKS type equals the current pass's file type are
            // counted here.
            List<long> ruIdstofile = (from a in ruList where a.TypeSW.Value == fileType select a.IdRubricItem).ToList();

            int ccc = ruIdstofile.Count();
            for (int i1 = 0; i1 < ccc; i1++)
            {
                bool filesLeft = d1CandidateFiles.Count > 0;
                bool rubricItemsLeft = ruIdstofile.Count > 0;
                if (!filesLeft || !rubricItemsLeft)
                {
                    break;
                }

                //1) find the max d1
                double? maxD1 = (from a in d1CandidateFiles select a.d1Score).Max();
                var max = from a in d1CandidateFiles where a.d1Score == maxD1 select a;

                //  1a)for the idrubricitem and idstudent file that corresponds to this value, populate the FilledOutRubricitemscore and add it to the list
                var first = max.First();
                double? MaxD1 = first.d1Score;
                long idRubricItemForMax = first.idRubricItem;
                long idStudentFileForMax = first.idStudentFile;

                FileAndStudentData bestMatchFile = db.GetSingleFileStudentData(idStudentFileForMax);
                var queryRu = from a in ruList where a.IdRubricItem == idRubricItemForMax select a;
                RubricItemJoinFile databaseInfo = queryRu.First();

                FilledOutRubricItemScores foundMetaData = GradeFile1(bestMatchFile, databaseInfo, Convert.ToDouble(MaxD1));
                foundMetaData.SaveMetaData(idRubricItemForMax, databaseInfo.Name, idStudentFileForMax);
                currentStudentFileScores.fileGradesForEachRubricItem.Add(foundMetaData);

                //  1b) prune this list by removing the rubricItem and StudentFile
                d1CandidateFiles.RemoveAll(a => a.idRubricItem == idRubricItemForMax);
                d1CandidateFiles.RemoveAll(a => a.idStudentFile == idStudentFileForMax);
                ruIdstofile.Remove(idRubricItemForMax);
            }
        }

        /// <summary>
        /// The file and the rubric item must share a SOLIDWORKS type, otherwise an exception is
        /// thrown. The list of grading items is set up again on every call. Each item adds its
        /// share to the file grade and may write fields of the record it receives by reference. An
        /// item that throws is reported and adds nothing, and the items after it still run.
        /// </summary>
        internal static FilledOutRubricItemScores GradeFile1(FileAndStudentData bestMatchFile, RubricItemJoinFile ru, double d1ShapeScore)
        {
            if (bestMatchFile.TypeSW != ru.TypeSW)
            {
                throw new Exception("Something is wrong. The rubric item and file must be the same");
            }

            double totalFileGrade = 0;

            FilledOutRubricItemScores gradingMetaData = new FilledOutRubricItemScores();

            Renvolin.DataProcessing.RubricItems.RubricGradingItem.SetupRubricGradingList();

            foreach (Renvolin.DataProcessing.RubricItems.RubricGradingItem currentGradingItemType in Renvolin.DataProcessing.RubricItems.RubricGradingItem.allRubricGradingItems)
            {
                try
                {
                    totalFileGrade += currentGradingItemType.GradeFile(bestMatchFile, ru, ref gradingMetaData, d1ShapeScore);
                }
                catch (Exception ex)
                {
                    ErrorReporting.ReportError(ex);
                }
            }

            gradingMetaData.fileIsLate = CheckIfFileIsLate(bestMatchFile);
            gradingMetaData.fileGrade = totalFileGrade;
            gradingMetaData.filePath = bestMatchFile.FilePath;

            return gradingMetaData;
        }

        /// <summary>
        /// A file is on time when its saved date is at or before the due date, so a file saved
        /// exactly at the deadline is not late.
        /// </summary>
        private static bool CheckIfFileIsLate(FileAndStudentData bestMatchFile)
        {
            if (DateTime.Compare(Convert.ToDateTime(bestMatchFile.SwSumInfoSavedDate), AssignmentDueDateForLateCheck) <= 0)
            {
                return false;
            }

            return true;
        }



    }
}
