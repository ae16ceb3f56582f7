using SolidWorksBatchGUI.SqliteEF;

namespace SolidWorksBatchGUI
{
    public enum CheatingCodes
    {
        /// <summary>
        /// Raised when files show differing saved-by authors.
        /// </summary>
        InconsistentSavedBy,
    }
}
