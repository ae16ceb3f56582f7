using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.Word;

namespace Renvolin.MailMerge
{
    /// <summary>
    /// Builds the Word mail merge document through Word's automation interface; the constructor
    /// does the work. The document is a form letter whose data source is the mail merge CSV. The
    /// CSV's first row numbers the columns 0..n-1 (OutputFileUtility.WriteColumnNamesToFile_ForMailMergeGrades),
    /// so those numbers are the merge field names, and columnNames gives the label shown beside
    /// each one. Without Word (no COM server for "Word.Application") the constructor throws and
    /// the caller reports the error.
    /// </summary>
    public class GenerateMailMergeDoc
    {
        public GenerateMailMergeDoc(string templateDocxPath, string csvPath, List<string> columnNames)
        {
            Application word = (Application)Activator.CreateInstance(Type.GetTypeFromProgID("Word.Application", true));
            object missing = Type.Missing;
            object doNotSave = false;
            try
            {
                word.Visible = false;
                Document doc = word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
                doc.MailMerge.MainDocumentType = WdMailMergeMainDocType.wdFormLetters;
                object confirmConversions = false;
                object readOnly = true;
                object linkToSource = true;
                doc.MailMerge.OpenDataSource(Path.GetFullPath(csvPath), ref missing, ref confirmConversions, ref readOnly, ref linkToSource);

                // One row per column of the CSV: its label, then its merge field.
                Table table = doc.Tables.Add(doc.Bookmarks["\\endofdoc"].Range, columnNames.Count, 2);
                table.Borders.InsideLineStyle = table.Borders.OutsideLineStyle = WdLineStyle.wdLineStyleSingle;
                table.Borders.InsideLineWidth = table.Borders.OutsideLineWidth = WdLineWidth.wdLineWidth050pt;
                table.Borders.InsideColor = table.Borders.OutsideColor = WdColor.wdColorAutomatic;
                for (int i = 0; i < columnNames.Count; i++)
                {
                    Cells cells = table.Rows[i + 1].Cells;
                    cells[1].Range.Text = columnNames[i];
                    doc.MailMerge.Fields.Add(cells[2].Range, i.ToString());
                }
                table.Columns.DistributeWidth();

                object fileName = Path.GetFullPath(templateDocxPath);
                object fileFormat = WdSaveFormat.wdFormatXMLDocument;
                doc.SaveAs(ref fileName, ref fileFormat);
                doc.Close(ref doNotSave);
            }
            finally
            {
                word.Quit(ref doNotSave);
            }
        }
    }
}
