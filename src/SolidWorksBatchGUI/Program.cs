using System;
using System.Windows.Forms;

namespace SolidWorksBatchGUI
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the command line is read by MainForm itself (Form1_Load).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
