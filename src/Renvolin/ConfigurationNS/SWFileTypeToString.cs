/*
 * Joins the file kinds that Config enables for grading in the fixed order part, assembly, drawing.
 * For example, parts plus drawings give "Part files, Drawing files", and none gives an empty
 * string.
 */
using System;
using System.Collections.Generic;

namespace Renvolin.ConfigurationNS
{
    public static class SWFileTypeToString
    {
        public static string SelectedSOLIDWORKStypesToString()
        {
            List<string> temp = new List<string>();
            if (Config.DoGradePartsFiles)
            {
                temp.Add("Part files");
            }
            if (Config.DoGradeAssemblyFiles)
            {
                temp.Add("Assembly files");
            }
            if (Config.DoGradeDrawingFiles)
            {
                temp.Add("Drawing files");
            }
            return String.Join(", ", temp);
        }
    }
}
