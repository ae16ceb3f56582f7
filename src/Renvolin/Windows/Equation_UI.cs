/*
 * Pairs an EquationTypes_e value with its display name from
 * OutputFileUtility.EquationTypeToString, and recomputes the name whenever Equ is set.
 */
using System.Windows;
using Renvolin.Database;
using Renvolin.Data;
using Renvolin.DataProcessing;
using System.Windows.Controls;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Renvolin.Windows
{
    public class Equation_UI
    {
        private string name;
        private EquationTypes_e equ;
        public Equation_UI()
        {

        }

        public Equation_UI(EquationTypes_e _equation)
        {
            Name = OutputFileUtility.EquationTypeToString(_equation);
            // The Equ setter recomputes Name, so the line above is overwritten with the same text.
            Equ = _equation;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public EquationTypes_e Equ
        {
            get { return equ; }
            set { equ = value; Name = OutputFileUtility.EquationTypeToString(value);
            }
        }
    }
}
