using System.Windows.Forms;

namespace SolidWorksBatchGUI.Forms
{
    /// <summary>
    /// Shown by MainForm while the licence information is read at start-up.
    /// </summary>
    public partial class SplashScreen : Form
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
