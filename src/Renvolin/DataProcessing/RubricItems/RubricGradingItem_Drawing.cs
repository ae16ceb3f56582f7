/*
 * Base for items that grade the drawing tied to a part file. GetDrawingFile looks the drawing up
 * through a replaceable delegate and records the first match it finds on the score record.
 */
using Renvolin.Database;

namespace Renvolin.DataProcessing.RubricItems
{
    abstract class RubricGradingItem_Drawing : RubricGradingItem
    {
        #region Find Drawing To Grade

        /// <summary>
        /// Stores the drawing's id and name only when no match is recorded yet (id -1 or no name)
        /// and a drawing was found, so an earlier match is kept. The lookup result is returned even
        /// when it is null.
        /// </summary>
        internal Renvolin.Database.FileAndStudentData GetDrawingFile(FilledOutRubricItemScores localFilledOutRubricScores, long idFile)
        {
            var drawing1 = GetDrawing1(idFile);

            if ((localFilledOutRubricScores.DrawingMatch_idFile == -1 || localFilledOutRubricScores.DrawingMatch_FileName == null) && drawing1 != null)
            {
                localFilledOutRubricScores.DrawingMatch_idFile = drawing1.IdFile;
                localFilledOutRubricScores.DrawingMatch_FileName = drawing1.FileName;
            }
            
            return drawing1;
        }

        internal delegate Renvolin.Database.FileAndStudentData GetDrawingThatUsesSWFile_Del(long idfile);
        /// <summary>
        /// Defaults to the database lookup; because the property can be set, another lookup can be
        /// put in its place.
        /// </summary>
        internal GetDrawingThatUsesSWFile_Del GetDrawing1 { get; set; } = new GetDrawingThatUsesSWFile_Del(DBHelper.GetDrawingThatUsesSWFile);

        #endregion
    }
}
