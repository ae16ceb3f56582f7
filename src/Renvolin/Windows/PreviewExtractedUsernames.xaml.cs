/*
 * Shows the current extraction settings read-only, from Config, next to a grid of the usernames
 * they would produce. The grid rows come from GenerateExtractionPreview and are built once, when
 * the window opens. The settings label shows the name of the AssignmentType whose id matches the
 * selected type.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.DataProcessing;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Renvolin.Windows
{
    /// <summary>
    /// Interaction logic for PreviewExtractedUsernames.xaml
    /// </summary>
    public partial class PreviewExtractedUsernames : Window
    {
        /// <summary>
        /// Replaced in UpdatePreview by the list that GenerateExtractionPreview returns.
        /// </summary>
        BindingList<ExtractedFilePreviewRow> data = new BindingList<ExtractedFilePreviewRow>();

        public PreviewExtractedUsernames()
        {
            InitializeComponent();
            foreach (AssignmentType at in Config.assignmentTypes)
            {
                // If no type matches, the label keeps its designer text.
                if (Config.SelectedAssignmentType==at.id)
                {
                    TypeOfAssignment.Text = at.Name;
                }
            }
            rootFolder.Text = Config.RootPath;
            SOLIDWORKSfiletypes.Text = SWFileTypeToString.SelectedSOLIDWORKStypesToString();
            StartIdentifier.Text = Config.UsernameBeginIdentifier;
            EndIdentifier.Text = Config.UsernameEndIdentifier;
            RegularExpression.Text = Config.RegularExpressionSyntax;
            UpdatePreview();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void UpdatePreview()
        {
            GenerateExtractionPreview gep = new GenerateExtractionPreview();
            data = gep.GetTheData();
            // AutoGenerateColumns makes one column for each public property of
            // ExtractedFilePreviewRow.
            DataGrid1.AutoGenerateColumns = true;
            DataGrid1.ItemsSource = data;
            DataGrid1.AutoGenerateColumns = true;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }
    }

    /// <summary>
    /// One grid row. ToString returns FileName, so the row shows as its file name wherever it is
    /// turned into text.
    /// </summary>
    public class ExtractedFilePreviewRow
    {
        public string FileName { get; set; }
        public override string ToString()
        {
            return FileName;
        }
        public string ExtractedUserName { get; set; }
        public string Email { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Fullpath { get; set; }
    }

}
