using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolidWorksBatchGUI.SqliteEF;

namespace SolidWorksBatchGUI.Forms
{
    /// <summary>
    /// The options of a data collection (held in Configuration), the individual files to grade,
    /// and the rubric items of the selected assignment. OK applies the options and saves the
    /// assignment's settings and rubric items.
    /// </summary>
    public partial class ConfigureForm : Form
    {
        /// <summary>
        /// The rubric item columns the user edits (the others hold keys and results).
        /// </summary>
        private static readonly List<string> rubricItemColumns = new List<string>()
        {
            "Name", "PercentOfTotalGrade", "DoCompareVolume", "VolumeErrorAllowed", "VolumePercentOfGrade", "DoCompareMaterial",
            "MaterialPercentOfGrade", "DoCompareShape", "ShapePercentOfGrade", "UsePartialCredit", "DoCompareCenterOfMass",
            "CenterOfMassPercentOfGrade", "CenterOfMassPartialCredit", "UsePerecentErrorForCenterOfMass", "CenterOfMassPercentErrorAllowed",
            "UseRangeErrorForCenterOfMass", "CenterOfMassRangeErrorAllowed", "CheckFullyDefinedSketches", "FullyDefinedSketchPercentOfGrade", "FilePath"
        };

        public ConfigureForm()
        {
            InitializeComponent();
            // DisplayMember must name a property of the item type as spelled, case included.
            comboBox1.DataSource = Configuration.assignmentTypes;
            comboBox1.DisplayMember = "Name";
            comboBox2.DataSource = Configuration.unitsToUse;
            comboBox2.DisplayMember = "name";
            // Without this the grid would add a column for every property of the bound items,
            // including keys and results.
            dataGridView1.AutoGenerateColumns = false;
            foreach (string name in rubricItemColumns)
            {
                // DataPropertyName binds by property name, so each entry in rubricItemColumns must
                // match a RubricItemJoinFile property exactly, spelling included.
                dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { DataPropertyName = name, HeaderText = name, Name = name });
            }
        }

        /// <summary>
        /// Shows the current Configuration.
        /// </summary>
        public void UpdateGUIwithCurrentSettings()
        {
            // If no assignment type has the stored id, the combo box is left with no selection.
            comboBox1.SelectedItem = Configuration.assignmentTypes.FirstOrDefault(a => a.id == Configuration.selectedAssignmentType);
            // Without document units, mass properties are read in system units (MKS).
            assigmentUnits_e shownUnits = Configuration.usedocumentUnits ? assigmentUnits_e.documentUnits :
                Configuration.selectedUnitsType == assigmentUnits_e.documentUnits ? assigmentUnits_e.MKS : Configuration.selectedUnitsType;
            comboBox2.SelectedItem = Configuration.unitsToUse.FirstOrDefault(u => u.id == shownUnits);
            // Separators are shown joined with nothing between them; OK stores the text back as a
            // one-element array.
            textBox1.Text = string.Join("", Configuration.beginninguserNameSeperatorArray);
            textBox2.Text = string.Join("", Configuration.endinguserNameSeperatorArray);
            checkBox1.Checked = Configuration.doGradePartsFiles;
            checkBox2.Checked = Configuration.doGradeAssemblyFiles;
            checkBox3.Checked = Configuration.doGradeDrawingFiles;
            checkBox4.Checked = Configuration.ExportFeatureData;
            checkBox5.Checked = Configuration.ExportCSVFiles;
            checkBox6.Checked = Configuration.SavePartFilesAsStL;
            checkBox7.Checked = Configuration.takeScreenShot;
            checkBox8.Checked = Configuration.saveExportedFormatInRootFolder;
            checkBox9.Checked = Configuration.KeepSingleUsersFilesOpen;
            checkBox10.Checked = Configuration.DoFileComparision;
            checkBox11.Checked = Configuration.IncludeStudentEmailFirstLastNameInRubric;
            checkBox12.Checked = Configuration.checkInconsistentSavedByName;
            checkBox13.Checked = Configuration.checkDuplicateSavedByNameDifferentStudents;
            checkBox14.Checked = Configuration.checkDuplicateCreationDate;
            checkBox15.Checked = Configuration.checkCreationDateLessThan2STDEV;
            checkBox16.Checked = Configuration.checkCreationDateLessThanSpecifiedValue;
            // DateTimePicker.Value likewise throws for a date outside MinDate and MaxDate.
            dateTimePicker1.Value = Configuration.oldestAllowedCreationDate;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside the
            // control's Minimum and Maximum, so stored values must lie in that range.
            numericUpDown2.Value = Configuration.comparison2NumPoints;
            numericUpDown3.Value = Configuration.numberOfBinsForRndPointtoCentroidCompare;
            textBox3.Lines = Configuration.filesToIndividuallyAnalyze.ToArray();
            UpdateFormForNewAssignment();
        }

        /// <summary>
        /// Shows the selected assignment's late settings and rubric items.
        /// </summary>
        public void UpdateFormForNewAssignment()
        {
            checkBox17.Checked = Configuration.CheckIfLate;
            dateTimePicker2.Value = Configuration.AssignmentDueDateForLateCheck;
            numericUpDown1.Value = (decimal)Configuration.LatePenaltyPercentage;
            // The grid edits these items directly, so edits change the configuration before OK is
            // pressed.
            dataGridView1.DataSource = Configuration.RubricItemsCombined;
        }

        /// <summary>
        /// The lines of the Individual Files tab.
        /// </summary>
        public List<string> GetListOfIndFilesForGrading()
        {
            return textBox3.Lines.ToList();
        }

        /// <summary>
        /// The paths of the list without surrounding quotes and spaces, keeping only files that
        /// exist.
        /// </summary>
        public List<string> GetListOfFiles(List<string> lines)
        {
            // Spaces are trimmed before quotes so that a pasted path like ` "C:\a b.sldprt" `
            // becomes C:\a b.sldprt. Blank lines and paths that do not exist are dropped without
            // notice.
            return lines.Select(l => l.Trim().Trim('"')).Where(l => l != "" && System.IO.File.Exists(l)).ToList();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited to its rubric item, so a value typed just before
            // OK reaches the saved rubric instead of being lost.
            dataGridView1.EndEdit();
            // Requires a selection in both combo boxes; a null SelectedItem throws here.
            Configuration.selectedAssignmentType = ((AssignmentType)comboBox1.SelectedItem).id;
            Units units = (Units)comboBox2.SelectedItem;
            // documentUnits is kept in both fields: usedocumentUnits switches document units on,
            // and selectedUnitsType keeps the choice so the same item is shown again.
            Configuration.usedocumentUnits = units.id == assigmentUnits_e.documentUnits;
            Configuration.selectedUnitsType = units.id;
            Configuration.beginninguserNameSeperatorArray = new string[] { textBox1.Text };
            Configuration.endinguserNameSeperatorArray = new string[] { textBox2.Text };
            Configuration.doGradePartsFiles = checkBox1.Checked;
            Configuration.doGradeAssemblyFiles = checkBox2.Checked;
            Configuration.doGradeDrawingFiles = checkBox3.Checked;
            Configuration.ExportFeatureData = checkBox4.Checked;
            Configuration.ExportCSVFiles = checkBox5.Checked;
            Configuration.SavePartFilesAsStL = checkBox6.Checked;
            Configuration.takeScreenShot = checkBox7.Checked;
            Configuration.saveExportedFormatInRootFolder = checkBox8.Checked;
            Configuration.KeepSingleUsersFilesOpen = checkBox9.Checked;
            Configuration.DoFileComparision = checkBox10.Checked;
            Configuration.IncludeStudentEmailFirstLastNameInRubric = checkBox11.Checked;
            Configuration.checkInconsistentSavedByName = checkBox12.Checked;
            Configuration.checkDuplicateSavedByNameDifferentStudents = checkBox13.Checked;
            Configuration.checkDuplicateCreationDate = checkBox14.Checked;
            Configuration.checkCreationDateLessThan2STDEV = checkBox15.Checked;
            Configuration.checkCreationDateLessThanSpecifiedValue = checkBox16.Checked;
            Configuration.oldestAllowedCreationDate = dateTimePicker1.Value;
            Configuration.comparison2NumPoints = (int)numericUpDown2.Value;
            Configuration.numberOfBinsForRndPointtoCentroidCompare = (int)numericUpDown3.Value;
            // The raw lines are stored, blanks and missing paths included; GetListOfFiles filters
            // them when they are used.
            Configuration.filesToIndividuallyAnalyze = GetListOfIndFilesForGrading();
            Configuration.CheckIfLate = checkBox17.Checked;
            Configuration.AssignmentDueDateForLateCheck = dateTimePicker2.Value;
            Configuration.LatePenaltyPercentage = (double)numericUpDown1.Value;
            MainForm.formMain.dataBaseHelper.UpdateAssignmentInformation();
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The grid edits the rubric items in place, so however the form closes they are read again
        /// from the selected assignment: OK has saved them, Cancel and the close box drop them.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            MainForm.formMain.dataBaseHelper.SelectActiveAssignment(DbHelperEF.CurrentAssignmentID);
            base.OnFormClosed(e);
        }

        private void buttonBrowseFiles_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Blank lines are dropped and the chosen files are appended after the existing
                // ones; duplicates are kept.
                textBox3.Lines = textBox3.Lines.Where(l => l.Trim() != "").Concat(openFileDialog1.FileNames).ToArray();
            }
        }

        /// <summary>
        /// A new rubric item for a correct answer file: worth the whole assignment and graded on
        /// volume (1 % error allowed) until the user sets more.
        /// </summary>
        private void buttonAddRubricItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog2.ShowDialog() == DialogResult.OK)
            {
                // Assignment_Id ties the item to the assignment that is currently selected.
                Configuration.RubricItemsCombined.Add(new RubricItemJoinFile()
                {
                    Name = Path.GetFileNameWithoutExtension(openFileDialog2.FileName),
                    FilePath = openFileDialog2.FileName,
                    FileName = Path.GetFileName(openFileDialog2.FileName),
                    Assignment_Id = DbHelperEF.CurrentAssignmentID,
                    isActive = 1,
                    PercentOfTotalGrade = 100,
                    DoCompareVolume = 1,
                    VolumeErrorAllowed = 1,
                    VolumePercentOfGrade = 100,
                    DoCompareMaterial = 0,
                    DoCompareShape = 0,
                    UsePartialCredit = 0,
                    DoCompareCenterOfMass = 0,
                    CheckFullyDefinedSketches = 0
                });
            }
        }

        private void buttonRemoveRubricItem_Click(object sender, EventArgs e)
        {
            // Rows with no bound rubric item, such as the grid's new row, are ignored.
            if (dataGridView1.CurrentRow != null && dataGridView1.CurrentRow.DataBoundItem is RubricItemJoinFile ru)
            {
                // The item is queued for deletion before it leaves the grid's list, because once
                // removed the form no longer holds it.
                Configuration.rubricItemsToDelete.Add(ru);
                Configuration.RubricItemsCombined.Remove(ru);
            }
        }
    }
}
