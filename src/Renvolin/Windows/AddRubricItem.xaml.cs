/*
 * Dialog for adding a rubric item or editing one already in Config.RubricItemsCombined, with the
 * form bound to a single RubricItemJoinFile set as DataContext. A new item starts either as a copy
 * of the database default item, with its identity and file fields reset, or from built-in values,
 * and it joins the shared list only when Save is pressed. An edited item is changed in place in
 * the list. A clone taken at construction is written back, and the live entity detached from the
 * database context, on any close that did not go through Save. Each grading check has a checkbox
 * whose handler enables that check's fields and re-sums the enabled percentages into a total that
 * is highlighted unless it equals 100. Window_Loaded replays every checkbox handler so the enabled
 * states and the total match the checkboxes once the window is shown.
 */
using System;
using System.Windows;
using Renvolin.Database;
using System.IO;
using File = System.IO.File;
using System.Collections.Generic;
using Renvolin.ConfigurationNS;
using System.Linq;
using Renvolin.Data;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Primitives;

namespace Renvolin.Windows
{
    /// <summary>
    /// Interaction logic for AddRubricItem.xaml
    /// </summary>
    public partial class AddRubricItem : Window
    {




        /// <summary>
        /// Index of the edited item in Config.RubricItemsCombined. Save writes back to this slot
        /// and OnClosed restores the snapshot into it; it is not read when adding.
        /// </summary>
        int ListPositionInRubricItemJoinFile;
        bool editingRubricItem;

        /// <summary>
        /// Snapshot of the edited item. It is null when adding and after a successful Save, which
        /// is how OnClosed tells a cancelled edit from a finished one.
        /// </summary>
        private RubricItemJoinFile oldVersion;
        /// <summary>
        /// The item bound as DataContext: the live list entry when editing, or a fresh object not
        /// yet in the list when adding.
        /// </summary>
        RubricItemJoinFile r;

        /// <summary>
        /// When false, the correct-answer file cannot be changed in this dialog; the constructor
        /// disables both its text box and its browse button.
        /// </summary>
        internal bool majorEditsAllowed;

        /// <summary>
        /// i is only read when editing, for both the snapshot and the live item, and it must then
        /// be a valid index into Config.RubricItemsCombined or ElementAt throws.
        /// </summary>
        public AddRubricItem(int i, bool isEditingRubricItem, bool _majorEditsAllowed)
        {
            InitializeComponent();

            ListPositionInRubricItemJoinFile = i;
            editingRubricItem = isEditingRubricItem;
            if (editingRubricItem)
            {
                // The snapshot is taken before the live item is bound, so it keeps the values as
                // they were when the dialog opened. Edits go straight into the shared list item
                // through the bindings; closing without Save puts the snapshot back (OnClosed).
                oldVersion = Config.RubricItemsCombined.ElementAt(i).Clone();
                r = Config.RubricItemsCombined.ElementAt(i);
            }
            else
            {
                // A new item stays outside the shared list until Save appends it, so cancelling an
                // add needs no cleanup.
                r = CreateRubricItemWithDefaults();
            }

            DataContext = r;


            // Assign feature types to drop down boxes ("Feature 1 to 5")
            FeatureTypes.CreateList();

            FeatureType1_comboBox.ItemsSource = FeatureTypes.list;
            FeatureType2_comboBox.ItemsSource = FeatureTypes.list;
            FeatureType3_comboBox.ItemsSource = FeatureTypes.list;
            FeatureType4_comboBox.ItemsSource = FeatureTypes.list;
            FeatureType5_comboBox.ItemsSource = FeatureTypes.list;


            this.majorEditsAllowed = _majorEditsAllowed;

            if (!majorEditsAllowed)
            {
                this.FilePathCorrectAnswerBox.IsEnabled = false;
                this.BrowseForCorrectAnswerButton.IsEnabled = false;
            }

            DisableInterferenceCheckInSW2020();

        }

        private void DisableInterferenceCheckInSW2020()
        {
            // The assembly interference check is not offered when grading for SOLIDWORKS 2020.
            if (Config.SW_version_target == "2020")
            {
                interferenceGroupBox.IsEnabled = false;
            }
        }

        /// <summary>
        /// Builds an unsaved item for the current assignment. When the user has a default item in
        /// the database, it is cloned and everything tying the clone to that record is reset.
        /// File_Id -1 and IdRubricItem 0 mark a new record, the file fields are emptied, the
        /// default flag is cleared and the name is prefixed, so a default named "Part A" yields
        /// "Copy of Part A". Otherwise a fixed set of values is used.
        /// </summary>
        public static RubricItemJoinFile CreateRubricItemWithDefaults()
        {
            // Null when the user has no default item, which selects the built-in values below.
            var defaultR = DBHelper.GetDefaultRubricItemJoinFile();


            if (defaultR != null) // if user has a default rubric item
            {
                var outR = defaultR.Clone();
                outR.File_Id = -1; // new record
                outR.IdRubricItem = 0; // new record
                outR.FilePath = ""; // clear
                outR.FileName = ""; // clear
                outR.ruDefault = 0; // not default (since it's a clone)
                outR.Name = "Copy of " + outR.Name;
                outR.Assignment_Id = DBHelper.CurrentAssignmentID;
                outR.isActive = 1;
                return outR;

            }
            else
            {
                // Among these built-in values, the checks switched on are volume 10, material 10,
                // shape 75 and fully defined sketches 5, which add up to 100. The other
                // percentages belong to checks that start switched off, such as centre of mass at
                // 50.
                return new RubricItemJoinFile
                {
                    Assignment_Id = DBHelper.CurrentAssignmentID,
                    Name = "New Rubric Item",
                    PercentOfTotalGrade = 100,

                    DoCompareVolume = 1,
                    VolumeErrorAllowed = 1,
                    VolumePercentOfGrade = 10,

                    DoCompareMaterial = 1,
                    MaterialPercentOfGrade = 10,

                    DoCompareShape = 1,
                    UsePartialCredit = 1,
                    ShapePercentOfGrade = 75,

                    DoCompareCenterOfMass = 0,
                    CenterOfMassPercentOfGrade = 50,
                    CenterOfMassPartialCredit = 1,
                    UsePerecentErrorForCenterOfMass = 1,
                    UseRangeErrorForCenterOfMass = 0,
                    CenterOfMassPercentErrorAllowed = 1,
                    CenterOfMassRangeErrorAllowed = 2.0 / 1000.0,

                    CheckFullyDefinedSketches = 1,
                    FullyDefinedSketchPercentOfGrade = 5,


                    isActive = 1,
                    DoCheckForInterference = 0,
                    CheckForInterferencePercentOfGrade = 10,
                    UseCustomProperties = 0,
                    CheckUnits = 0,
                    UnitCheckPercentOfGrade = 5,


                    BodyCheckBodyNumber = 1,
                    CheckNumberOfBodies = 0,
                    BodyCheckPercentOfGrade = 3,
                    BodyEquationType = 3,


                    CheckForSpecificFeature1 = 0,
                    CheckForSpecificFeature1PercentOfGrade = 2,
                    CheckSpecificFeature1Number = 2,
                    CheckSpecificFeature1EquationType = 3,
                    CheckSpecificFeature1Name = "Revolution",

                    CheckForSpecificFeature2 = 0,
                    CheckForSpecificFeature2PercentOfGrade = 2,
                    CheckSpecificFeature2Number = 4,
                    CheckSpecificFeature2EquationType = 2,
                    CheckSpecificFeature2Name = "Boss",

                    CheckForSpecificFeature3 = 0,
                    CheckForSpecificFeature3PercentOfGrade = 2,
                    CheckSpecificFeature3Number = 2,
                    CheckSpecificFeature3EquationType = 1,
                    CheckSpecificFeature3Name = "HoleWzd",


                    CheckForSpecificFeature4 = 0,
                    CheckForSpecificFeature4PercentOfGrade = 2,
                    CheckSpecificFeature4Number = 2,
                    CheckSpecificFeature4EquationType = 1,
                    CheckSpecificFeature4Name = "HoleWzd",

                    CheckForSpecificFeature5 = 0,
                    CheckForSpecificFeature5PercentOfGrade = 2,
                    CheckSpecificFeature5Number = 2,
                    CheckSpecificFeature5EquationType = 1,
                    CheckSpecificFeature5Name = "HoleWzd",



                    CheckNumberOfFeatures = 0,
                    NumFeaturesPercentOfGrade = 2,
                    NumFeatureEquationType = 3,
                    NumFeatureNumber = 5,

                    CheckTimelimit = 0,
                    TimelimitPercentOfGrade = 5,
                    TimelimitSpanMinutes = 30,

                    CheckDrawingNamedViews = 0,



                    CheckForFixedSketchConstraint = 0,


                    CheckNumRelationsPerSketch = 0,



                    CheckNumberAnnotationsInDrawing = 0,
                    CheckNumberOfDrawingViews = 0,


                    NumberAnnotationsInDrawingNumber = 5,
                    NumberAnnotationsInDrawingPercentOfGrade = 5,
                    NumberOfDrawingViewsPercentOfGrade = 5,


                    DrawingNamedViewsNotAllowedNames = "",
                    DrawingNamedViewsPercentOfGrade = 5,
                    DrawingNamedViewsRequiredNames = "",
                    DrawingNamedViewsUsePartialCredit = 1,

                    DrawingViewTypesRequired = "",

                    FixedSketchConstraintPercentOfGrade = 5,

                    // things that have to be property set to avoid null reference exceptions
                    FilePath = "",
                    FileName = "",
                    ruDefault = 0,
                    ConfigurationName = "",
                    ConfigurationNameToUseRU = "",
                    ConfigurationOptionTypeRU = 0

                };
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// When adding, oldVersion is always null, so nothing is reverted here and an unsaved new
        /// item is simply dropped.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Cancel, Escape and the close box leave oldVersion set: the item goes back as it was,
            // and the edited one is let go by the database context so the next save skips it.
            if (oldVersion != null)
            {
                DBHelper.DBcontext1.Entry(r).State = System.Data.Entity.EntityState.Detached;
                Config.RubricItemsCombined[ListPositionInRubricItemJoinFile] = oldVersion;
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// Save never refuses. A missing file or an extension other than part or assembly only
        /// shows a message, and the item is stored either way.
        /// </summary>
        private void Savebutton_Click(object sender, RoutedEventArgs e)
        {

            RubricItemJoinFile itemZ = (RubricItemJoinFile)DataContext;

            // Strips surrounding double quotes, as on a path pasted with quotes around it.
            // FilePath must not be null here; both branches of CreateRubricItemWithDefaults set it
            // to an empty string.
            itemZ.FilePath = itemZ.FilePath.Trim('"');


            if (File.Exists(itemZ.FilePath))
            {
                // FileName is refreshed only when the file exists; otherwise it keeps its previous
                // value.
                itemZ.FileName = System.IO.Path.GetFileName(itemZ.FilePath);
                // Lower-casing makes the check case-insensitive, so "Bracket.SLDPRT" gives
                // ".sldprt" and passes.
                var ext = Path.GetExtension(itemZ.FilePath).ToLower();


                if (ext == ".sldasm" || ext == ".sldprt")
                {
                    Console.WriteLine("all ok file type");
                }
                else
                {
                    System.Windows.MessageBox.Show("The file you selected as the correct answer is not a  part or assembly. This will create problems when grading.");
                }
            }
            else
            {
                System.Windows.MessageBox.Show("The file you selected as the correct answer part or assembly does not exist. Check the file path");
            }

            if (editingRubricItem)
            {
                // When editing, itemZ is the same object already in this slot. Clearing oldVersion
                // afterwards is what stops OnClosed from swapping the snapshot back in.
                Config.RubricItemsCombined[ListPositionInRubricItemJoinFile] = itemZ;
                oldVersion = null; // saved: the edits stay
            }
            else // we are adding a new rubric item - so add it to the collection
            {
                // A new item goes to the end of the shared list; oldVersion is already null, so
                // OnClosed leaves it there.
                Config.RubricItemsCombined.Add(itemZ);
            }


            Close();
        }



        /// <summary>
        /// Each checkbox handler follows this pattern: the check's input fields follow the checkbox
        /// state, then the total is re-summed so that a disabled percentage drops out. sender and e
        /// are never read, which lets Window_Loaded call the handlers with nulls.
        /// </summary>
        private void CompareVolumeCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            VolumeErrorAllowed.IsEnabled = (bool)CompareVolumeCheckBox.IsChecked;
            VolumePercentGrade.IsEnabled = (bool)CompareVolumeCheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void CompareMaterialCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            MaterialPercentGrade.IsEnabled = (bool)CompareMaterialCheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void ShapeScoreCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ShapePercentOfGrade.IsEnabled = (bool)ShapeScoreCheckBox.IsChecked;
            PartialCreditShapeCheckBox.IsEnabled = (bool)ShapeScoreCheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        /// <summary>
        /// The centre-of-mass percentage, partial credit, both error-mode radio buttons and both
        /// error values all switch together with the checkbox.
        /// </summary>
        private void CompareCOMcheckbox_Checked(object sender, RoutedEventArgs e)
        {
            COMpercentOfGrade.IsEnabled = (bool)CompareCOMcheckbox.IsChecked;
            COMpartialCredit.IsEnabled = (bool)CompareCOMcheckbox.IsChecked;
            UsePercentErrorCOMradioButton.IsEnabled = (bool)CompareCOMcheckbox.IsChecked;
            UseRangeAllowedRadioButton.IsEnabled = (bool)CompareCOMcheckbox.IsChecked;
            COMpercentErrorAllowed.IsEnabled = (bool)CompareCOMcheckbox.IsChecked;
            COMrangeErrorAllowed.IsEnabled = (bool)CompareCOMcheckbox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void FullyDefinedSketchesCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            SketchesPercentOfGrade.IsEnabled = (bool)FullyDefinedSketchesCheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        /// <summary>
        /// Sets each check's enabled state from its checkbox once the window is loaded. Any total
        /// computed before this point was skipped by the IsLoaded guard in
        /// RecalculateTotalPercentage.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CompareVolumeCheckBox_Checked(null, null);
            CompareMaterialCheckBox_Checked(null, null);
            ShapeScoreCheckBox_Checked(null, null);
            CompareCOMcheckbox_Checked(null, null);
            FullyDefinedSketchesCheckBox_Checked(null, null);
            AssemblyInterference_CheckBox_checked(null, null);
            UnitsCheck_CheckBox_checked(null, null);
            SolidBodyCount_CheckBox_checked(null, null);
            RequiredFeature1_CheckBox_checked(null, null);
            RequiredFeature2_CheckBox_checked(null, null);
            RequiredFeature3_CheckBox_checked(null, null);
            RequiredFeature4_CheckBox_checked(null, null);
            RequiredFeature5_CheckBox_checked(null, null);
            FeatureCount_CheckBox_checked(null, null);
            NumDrwAnnotations_CheckBox_checked(null, null);
            DrawingOrientation_CheckBox_checked(null, null);
            TimeLimit_CheckBox_checked(null, null);

            // Every checkbox handler runs before the final recalculation, so every IsEnabled flag
            // is set before the sum is taken.
            RecalculateTotalPercentage(null, null);
        }

        /// <summary>
        /// Sums the values of the enabled percentage up-down controls, skipping any left empty.
        /// With volume 10, material 10, shape 75 and sketches 5 enabled and the rest disabled, the
        /// label reads "Total Percentage = 100" in black. Enabling centre of mass at 50 makes it
        /// 150 and switches to the warning brush.
        /// </summary>
        private void RecalculateTotalPercentage(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Calls made before the window has loaded are ignored; Window_Loaded runs the sum once
            // at the end.
            if(this.IsLoaded == false) return ;

            // A percentage control added to the form for a new check must also be listed here, and
            // its checkbox handler called from Window_Loaded, or its value will not count.
            var itemsToSumUp = new List<IntegerUpDown>();
            itemsToSumUp.Add(FeatureCount_PercentOfGrade);
            itemsToSumUp.Add(RequiredFeature1_PercentOfGrade);
            itemsToSumUp.Add(RequiredFeature2_PercentOfGrade);
            itemsToSumUp.Add(RequiredFeature3_PercentOfGrade);
            itemsToSumUp.Add(RequiredFeature4_PercentOfGrade);
            itemsToSumUp.Add(RequiredFeature5_PercentOfGrade);
            itemsToSumUp.Add(SolidBody_PercentOfGrade);
            itemsToSumUp.Add(Units_PercentOfGrade);
            itemsToSumUp.Add(VolumePercentGrade);
            itemsToSumUp.Add(MaterialPercentGrade);
            itemsToSumUp.Add(ShapePercentOfGrade);
            itemsToSumUp.Add(COMpercentOfGrade);
            itemsToSumUp.Add(SketchesPercentOfGrade);
            itemsToSumUp.Add(AssembInteference_PercentOfGrade);
            itemsToSumUp.Add(NumDrwAnnotations_PercentOfGrade);
            itemsToSumUp.Add(DrawingOrientation_PercentOfGrade);
            itemsToSumUp.Add(TimeLimit_PercentOfGrade);


            int sum = 0;
            // only add them up if they are enabled

            foreach (var i in itemsToSumUp)
            {
                // A disabled control is skipped whatever its value, so a switched-off check keeps
                // its number but adds nothing to the total.
                if (i.IsEnabled)
                {
                    if (i.Value != null)
                    {
                        sum += i.Value.Value;
                    }
                }
            }


            TotalPercentageLabel.Text = "Total Percentage = " + sum;


            // Only an exact 100 shows in the normal colour. Any other total is only highlighted,
            // and saving is still allowed.
            if (sum == 100)
            {
                TotalPercentageWholeLabel.Foreground = GWStyleBrushes.black;
            }
            else
            {
                TotalPercentageWholeLabel.Foreground = GWStyleBrushes.warning;
            }

        }

        /// <summary>
        /// Picks the correct-answer file with the Windows Forms file dialog, and cancelling leaves
        /// the path unchanged. The chosen path goes into both the text box and the bound item, and
        /// Save later trims and checks it.
        /// </summary>
        private void BrowseForCorrectAnswerButton_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var p = dialog.FileName;

                    FilePathCorrectAnswerBox.Text = p;

                    var item = (RubricItemJoinFile)DataContext;
                    item.FilePath = p;
                    DataContext = item;
                }
            }
        }

        private void AssemblyInterference_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            AssembInteference_PercentOfGrade.IsEnabled = (bool)AssemblyInterference_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void UnitsCheck_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            Units_PercentOfGrade.IsEnabled = (bool)Units_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void SolidBodyCount_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            SolidBody_PercentOfGrade.IsEnabled = (bool)SolidBodyCount_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void RequiredFeature1_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            RequiredFeature1_PercentOfGrade.IsEnabled = (bool)RequiredFeature1_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void FeatureCount_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            FeatureCount_PercentOfGrade.IsEnabled = (bool)FeatureCount_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void RequiredFeature2_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            RequiredFeature2_PercentOfGrade.IsEnabled = (bool)RequiredFeature2_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void RequiredFeature3_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            RequiredFeature3_PercentOfGrade.IsEnabled = (bool)RequiredFeature3_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void RequiredFeature4_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            RequiredFeature4_PercentOfGrade.IsEnabled = (bool)RequiredFeature4_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void RequiredFeature5_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            RequiredFeature5_PercentOfGrade.IsEnabled = (bool)RequiredFeature5_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void NumDrwAnnotations_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            NumDrwAnnotations_PercentOfGrade.IsEnabled = (bool)NumDrwAnnotations_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        private void DrawingOrientation_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            DrawingOrientation_PercentOfGrade.IsEnabled = (bool)DrawingOrientation_CheckBox.IsChecked;

            RecalculateTotalPercentage(null, null);
        }

        /// <summary>
        /// Escape goes through the same Close as Cancel, so an edit in progress is reverted in
        /// OnClosed.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }

        private void ConfigurationOptionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Besides the percentage, this checkbox also enables the minutes field that holds the time
        /// limit.
        /// </summary>
        private void TimeLimit_CheckBox_checked(object sender, RoutedEventArgs e)
        {
            TimeLimit_PercentOfGrade.IsEnabled = (bool)TimitLimit_CheckBox.IsChecked;
            TimeSpentEditingFile_Minutes.IsEnabled = (bool)TimitLimit_CheckBox.IsChecked;
            RecalculateTotalPercentage(null, null);
        }

      
    }
}
