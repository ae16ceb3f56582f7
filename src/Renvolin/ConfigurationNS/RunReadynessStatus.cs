/*
 * Keeps four readiness flags (assignment, root folder, data collection configuration and rubric)
 * and reports each flag, plus their combined state, to the UI through static events. Each check
 * reads global state from Config and DBHelper, sets its flag, raises its own event with a message
 * and a brush, and then calls CheckAnalysisStatus. That method folds the flags into one worst-case
 * result and raises UpdateAnalysisReadynessStatus. The UI must subscribe to every event before any
 * check runs, because each event is raised with Invoke and an event with no subscriber throws
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Renvolin.Database;

namespace Renvolin.ConfigurationNS {
    static class RunReadynessStatus {


        #region public properties
        /// <summary>
        /// This event carries the combined message, a brush and whether analysis may start; each of
        /// the other events reports one check.
        /// </summary>
        public static event UpdateStringAndBoxColorAndEnabled UpdateAnalysisReadynessStatus;
        public static event UpdateStringAndBoxColor UpdateRootFolderUI;
        public static event UpdateStringAndBoxColor UpdateAssignmentUI;
        public static event UpdateStringAndBoxColorAndEnabled UpdateGradingUIonMainWindow;
        public static event UpdateStringAndBoxColor UpdateDataCollectionUIstatus;

        /// <summary>
        /// These flags are public and can be written directly, but a write does not recompute the
        /// combined status; call CheckAnalysisStatus afterwards.
        /// </summary>
        public static Status validConfiguration = Status.warning;
        public static Status validRubric = Status.warning;
        public static Status AnalysisRunStatus = Status.error;
        public static Status ExportExistingDataStatus = Status.error;

        #endregion

        #region private variables
        /// <summary>
        /// The assignment flag starts as error, so the combined state stays error until an
        /// assignment check runs.
        /// </summary>
        static Status validAssignment = Status.error;
        static Status validRootFolder = Status.warning;

        /// <summary>
        /// Never read; the brushes come from GWStyleBrushes instead.
        /// </summary>
        static Color errorColor = Color.FromScRgb(0.8f, 255f / 255f, 140f / 255f, 0f / 255f);
        #endregion

        #region public delegate

        public delegate void UpdateStringAndBoxColor(string text, Brush brush);
        public delegate void UpdateStringAndBoxColorAndEnabled(string text, Brush brush, bool enabled);
        #endregion

        /// <summary>
        /// After this call, a root path update from Config drives UpdateUIRootFolder;
        /// StartupProcesses makes the call before it sets the root path.
        /// </summary>
        public static void Add_UpdateUIRootFolder_to_ConfigUpdateRootFolderCallBack() {
            Config.UpdateRootPath += UpdateUIRootFolder;
        }

        /// <summary>
        /// Assignment ID 1 is treated as the default assignment and -1 as no assignment; any other
        /// ID is ready. Setting ValidAssignment already calls CheckAnalysisStatus, so the combined
        /// status is raised before the assignment message and once more at the end.
        /// </summary>
        internal static void CheckIfValidAssignment() {
            if(DBHelper.CurrentAssignmentID == 1) {
                ValidAssignment = Status.warning;
                UpdateAssignmentUI.Invoke("Using the default assignment", GWStyleBrushes.warning);
            } else if(DBHelper.CurrentAssignmentID == -1) {
                ValidAssignment = Status.error;
                UpdateAssignmentUI.Invoke("No assignment selected", GWStyleBrushes.danger);
            } else {
                ValidAssignment = Status.ready;
                UpdateAssignmentUI.Invoke("Ready", GWStyleBrushes.success);
                // Only a real assignment triggers a new rubric check, because the grading message
                // depends on an assignment being selected.
                CheckGradingAndRubricSettingsandUpdateUI();
            }

            CheckAnalysisStatus();
        }



        /// <summary>
        /// Ends in one of four outcomes: no assignment (disabled, danger), no rubric items,
        /// percentages not summing to 100, or ready with the item count. validRubric is warning in
        /// every case but the last.
        /// </summary>
        public static void CheckGradingAndRubricSettingsandUpdateUI() {


            bool enabled = true;
            Brush brushStyle = GWStyleBrushes.clear;
            string UIString = "";

            if(Selected_Assignment()) {
                enabled = true;
                if(Config.RubricItemsCombined.Count > 0) {
                    if(RubricItemsSumToOneHundred()) {
                        brushStyle = GWStyleBrushes.success;
                        // With three items this reads "3 rubric item(s)".
                        UIString = string.Format("{0} rubric item(s)", Config.RubricItemsCombined.Count);
                        validRubric = Status.ready;



                    } else {
                        brushStyle = GWStyleBrushes.warning;
                        UIString = "Rubric item percentages do not add up to 100%";
                        validRubric = Status.warning;


                    }
                } else {
                    brushStyle = GWStyleBrushes.warning;
                    UIString = "No Rubric items Configured";
                    validRubric = Status.warning;
                }
            } else {
                // Without an assignment the rubric flag is warning rather than error; the error
                // then comes from the assignment flag.
                enabled = false;
                brushStyle = GWStyleBrushes.danger;
                UIString = "Disabled: Selected an Assignment First";
                validRubric = Status.warning;
            }
            UpdateGradingUIonMainWindow.Invoke(UIString, brushStyle, enabled);
            CheckAnalysisStatus();
        }

        private static bool RubricItemsSumToOneHundred() {
            // This is an exact comparison: percentages 40, 35 and 25 pass, while 40, 35 and 20 sum
            // to 95 and fail. An empty list sums to 0, but the caller checks Count first.
            return Config.RubricItemsCombined.Sum(a => a.PercentOfTotalGrade) == 100;
        }

        /// <summary>
        /// Returns true for every ID except -1, including the default assignment ID 1.
        /// </summary>
        private static bool Selected_Assignment() {
            if(DBHelper.CurrentAssignmentID == -1) {
                return false;
            } else
                return true;
        }

        /// <summary>
        /// The rubric check runs first, and the assignment check runs it again when the assignment
        /// is a real one. The final CheckAnalysisStatus repeats what the data collection check has
        /// just raised.
        /// </summary>
        internal static void CheckAllSystems() {
            CheckGradingAndRubricSettingsandUpdateUI();
            CheckIfValidAssignment();
            CheckDataCollectionSettings();
            CheckAnalysisStatus();
        }

        #region Properties
        internal static Status ValidAssignment {
            get {
                return validAssignment;
            }

            // Every set raises the combined status at once.
            set {
                validAssignment = value;
                CheckAnalysisStatus();
            }
        }

        internal static Status ValidRootFolder {
            get {
                return validRootFolder;
            }

            // Unlike ValidAssignment, setting this does not recompute the combined status, which
            // is why UpdateUIRootFolder calls CheckAnalysisStatus itself.
            set {
                validRootFolder = value;
            }
        }
        #endregion

        public static void UpdateUIRootFolder(object sender, StringArgs eventArgs) {


            // The desktop path, which is the startup default, gives a warning even though it
            // exists. The comparison is an exact string match, so the same folder written another
            // way (different case or a trailing separator) goes on to the existence check.
            if(Config.RootPath == Environment.GetFolderPath(Environment.SpecialFolder.Desktop)) {
                ValidRootFolder = Status.warning;
                UpdateRootFolderUI.Invoke("Warning: Using the default directory as the root folder", GWStyleBrushes.warning);

            } else if(!Directory.Exists(Config.RootPath)) {

                ValidRootFolder = Status.error;
                UpdateRootFolderUI.Invoke("Error: Folder is not valid", GWStyleBrushes.danger);

            } else {
                ValidRootFolder = Status.ready;
                UpdateRootFolderUI.Invoke("Ready", GWStyleBrushes.success);
            }
            CheckAnalysisStatus();

        }



        /// <summary>
        /// Takes the worst of the four flags.
        /// </summary>
        public static void CheckAnalysisStatus() {
            List<Status> StatusList = new List<Status>();

            StatusList.Add(ValidAssignment);
            StatusList.Add(ValidRootFolder);
            StatusList.Add(validConfiguration);
            StatusList.Add(validRubric);

            // Any error wins and stops the scan; otherwise any warning wins; otherwise the result
            // is ready. For example warning, ready, error, ready gives error at the third item,
            // and ready, warning, ready, warning gives warning.
            Status worstState = Status.ready;
            foreach(var status in StatusList) {
                if(status == Status.warning) {
                    worstState = Status.warning;
                }
                if(status == Status.error) {
                    worstState = Status.error;
                    break;
                }
            }

            // Analysis is disabled only for error and stays enabled for warning and ready.
            if(worstState == Status.error) {
                UpdateAnalysisReadynessStatus.Invoke("Some configurations are not set or misconfigured.", GWStyleBrushes.danger, false);
            }

            if(worstState == Status.warning) {
                UpdateAnalysisReadynessStatus.Invoke("Some Warning Exist. Consider fixing them.", GWStyleBrushes.warning, true);
            }

            if(worstState == Status.ready) {
                UpdateAnalysisReadynessStatus.Invoke("Ready", GWStyleBrushes.success, true);
            }


        }

        internal static void CheckDataCollectionSettings() {
            string UIString = "";
            Brush brushColor;
            // The data collection configuration counts as set only after this flag is true. Until
            // then the flag is a warning, never an error.
            if(Config.userClickedDataCollectionManager) {
                brushColor = GWStyleBrushes.success;
                UIString = "Ready";
                validConfiguration = Status.ready;

            } else {
                brushColor = GWStyleBrushes.warning;
                UIString = "Configure how Garterel collects data.";
                validConfiguration = Status.warning;
            }
            UpdateDataCollectionUIstatus.Invoke(UIString, brushColor);
            CheckAnalysisStatus();
        }

    }


    /// <summary>
    /// CheckAnalysisStatus compares these by name, not by number, so their order does not change
    /// its result.
    /// </summary>
    enum Status {
        ready = 1,
        warning = 2,
        error = 3
    }
}
