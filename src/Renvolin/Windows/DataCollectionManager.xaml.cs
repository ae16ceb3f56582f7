/*
 * Shows and edits the settings for how usernames are pulled from file names: the assignment type,
 * and either a regular expression or a pair of start and end identifiers. The constructor copies
 * the current Config values into the controls. The combo box and checkbox handlers write their
 * changes straight back to Config. The regular expression flag decides which of the two input
 * groups is enabled and which is grayed out. Two buttons open child dialogs modally: one to pick
 * individual files, and one to preview the extracted usernames.
 */
using Renvolin.ConfigurationNS;
using Renvolin.Data;
using Renvolin.DataProcessing;
using Renvolin.Database;
using Renvolin.GoogleAuthentication;
using Renvolin.Utilities;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Renvolin.Windows
{
    public partial class DataCollectionManager : Window
    {

        public DataCollectionManager()
        {
            InitializeComponent();
            UpdateUIWithConfiguration();
        }

        private void UpdateUIWithConfiguration()
        {
            // The combo lists the assignment types set up at start.
            AssignmentTypeComboBox2.ItemsSource = Config.assignmentTypes.Select(t => new Assignment_UI(t.id)).ToList();
            // If no item matches the stored type, nothing is selected; if several match, the last
            // one wins. Setting SelectedItem here also raises SelectionChanged, which shows or
            // hides the individual files button.
            foreach (Assignment_UI S in AssignmentTypeComboBox2.Items)
            {
                if (S.AssignmentType==Config.SelectedAssignmentType)
                {
                    AssignmentTypeComboBox2.SelectedItem = S;
                }
            }
            // Setting IsChecked can raise the Checked handler, which only writes the same value
            // back to Config.
            UseRegularExpressionCheckBox.IsChecked = Config.UseRegularExpression;
            UpdateEnableStatusOfExtractUserNameOptions();
            RegularExpressionSyntaxTextBox.Text=Config.RegularExpressionSyntax;
            StartIdentifierTextBox.Text = Config.UsernameBeginIdentifier;
            EndIdentifierTextBox.Text = Config.UsernameEndIdentifier;
            
        }

        private void AssignmentTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast assumes every item in the combo is an Assignment_UI, which holds because
            // ItemsSource is built only from them.
            Config.SelectedAssignmentType= ((Assignment_UI)AssignmentTypeComboBox2.SelectedItem).AssignmentType;
            if (Config.SelectedAssignmentType== AssignmentTypes_e.specificFilesGiven)
            {
                //Enable the show individual files button if specificFilesGiven is the mode.
                ToggleShowIndividualFilesButton(true);
            }
            else
            {
                ToggleShowIndividualFilesButton(false);
            }
        }

        private void ToggleShowIndividualFilesButton(bool v)
        {
            SpecifyIndFilesButtons.IsEnabled = v;
            // Hidden, unlike Collapsed, keeps the button's layout space, so the rest of the window
            // does not shift.
            SpecifyIndFilesButtons.Visibility = v?Visibility.Visible:Visibility.Hidden;
        }

        private void SpecifyIndFilesButtons_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SpecifyIndividualFiles specifyIndividualFiles = new SpecifyIndividualFiles();
            specifyIndividualFiles.ShowDialog();
        }

        private void UseRegularExpressionCheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            Config.UseRegularExpression = UseRegularExpressionCheckBox.IsChecked == true;
            // While the window is still loading, the brushes are left alone; Window_Loaded and
            // UpdateUIWithConfiguration apply them instead.
            if (IsLoaded)
            {
                UpdateEnableStatusOfExtractUserNameOptions();
            }
        }

        /// <summary>
        /// The two helpers use the same flag in opposite ways. When it is true, the regular
        /// expression box is white and editable, and both identifier boxes are gray and disabled.
        /// When it is false, the reverse holds.
        /// </summary>
        private void UpdateEnableStatusOfExtractUserNameOptions()
        {
            SolidColorBrush white = new SolidColorBrush(Colors.White);
            SolidColorBrush gray = new SolidColorBrush(Colors.Gray);
            
            EnableOrDissableRegularExpressions(Config.UseRegularExpression,white,gray);
            EnableOrDissableStartIdentiferMethod(Config.UseRegularExpression,white, gray);
        }

        private void EnableOrDissableStartIdentiferMethod(bool useRegularExpression, SolidColorBrush white, SolidColorBrush gray)
        {
            StartIdentifierTextBox.IsEnabled = EndIdentifierTextBox.IsEnabled = !useRegularExpression;
            StartIdentifierTextBox.Background = EndIdentifierTextBox.Background = (useRegularExpression) ? gray : white;

        }

        private void EnableOrDissableRegularExpressions(bool useRegularExpression, SolidColorBrush whitebrush, SolidColorBrush graybrush)
        {
            RegularExpressionSyntaxTextBox.IsEnabled = useRegularExpression;
            RegularExpressionSyntaxTextBox.Background = (useRegularExpression) ? whitebrush : graybrush;
        }

        private void Label_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Writes "start" to Config only; the StartIdentifierTextBox is not refreshed here.
            Config.UsernameBeginIdentifier = "start";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateEnableStatusOfExtractUserNameOptions();
        }

        private void PreviewExtraction_Click(object sender, RoutedEventArgs e)
        {
            PreviewExtractedUsernames previewExtractedUsernames = new PreviewExtractedUsernames();
            previewExtractedUsernames.ShowDialog();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything else. The combo box and checkbox handlers have
            // already stored their values in Config.
            Close();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Close();
            }
        }
    }
}
