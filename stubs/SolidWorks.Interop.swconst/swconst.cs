// Stand-in for the SolidWorks API (SolidWorks.Interop.swconst): SolidWorks is a CAD host that
// cannot run here. Only the enums and members that the programs use, with the values they rely on.
namespace SolidWorks.Interop.swconst
{
    public enum swDocumentTypes_e
    {
        swDocNONE = 0,
        swDocPART = 1,
        swDocASSEMBLY = 2,
        swDocDRAWING = 3
    }

    public enum swUnitSystem_e
    {
        swUnitSystem_CGS = 1,
        swUnitSystem_MKS = 2,
        swUnitSystem_IPS = 3,
        swUnitSystem_Custom = 4,
        swUnitSystem_MMGS = 5
    }

    public enum swFileLoadError_e
    {
        swGenericError = 1,
        swFileNotFoundError = 2,
        swInvalidFileTypeError = 1024,
        swFutureVersion = 8192,
        swFileWithSameTitleAlreadyOpen = 65536,
        swLiquidMachineDoc = 131072,
        swLowResourcesError = 262144,
        swNoDisplayData = 524288,
        swAddinInteruptError = 1048576,
        swFileRequiresRepairError = 2097152,
        swFileCriticalDataRepairError = 4194304,
        swApplicationBusy = 8388608
    }

    /// <summary>
    /// Only swFileAlreadyOpen is defined here, while SolidWorks' enum has many more load-warning
    /// flags.
    /// </summary>
    public enum swFileLoadWarning_e
    {
        swFileAlreadyOpen = 128
    }

    // Looked up by name (Enum.Parse): the names and their order are what the callers rely on.
    public enum swSummInfoField_e
    {
        swSumInfoTitle = 0,
        swSumInfoSubject = 1,
        swSumInfoAuthor = 2,
        swSumInfoKeywords = 3,
        swSumInfoComment = 4,
        swSumInfoSavedBy = 5,
        swSumInfoCreateDate = 6,
        swSumInfoSaveDate = 7
    }

    public enum swUserPreferenceIntegerValue_e
    {
        swSTLQuality = 78,
        swUnitSystem = 263
    }

    public enum swUserPreferenceToggle_e
    {
        swSTLDontTranslateToPositive = 71,
        swSTLComponentsIntoOneFile = 72
    }

    public enum swUserPreferenceStringValue_e
    {
        swFileSaveAsCoordinateSystem = 16
    }

    public enum swUserPreferenceOption_e
    {
        swDetailingNoOptionSpecified = 0
    }

    public enum swSTLQuality_e
    {
        swSTLQuality_Coarse = 1,
        swSTLQuality_Fine = 2
    }

    public enum swSaveAsOptions_e
    {
        swSaveAsOptions_Silent = 1
    }

    public enum swSaveAsVersion_e
    {
        swSaveAsCurrentVersion = 0
    }

    public enum swOpenDocOptions_e
    {
        swOpenDocOptions_Silent = 1
    }

    public enum swInConfigurationOpts_e
    {
        swThisConfiguration = 1
    }

    public enum swSketchRelationFilterType_e
    {
        swAll = 0
    }

    public enum swStandardViews_e
    {
        swFrontView = 1,
        swRightView = 4,
        swTopView = 5,
        swIsometricView = 7
    }

    public enum swSensorTypes_e
    {
        swSensorSimulation = 0,
        swSensorMassProperty = 1,
        swSensorDimension = 2,
        swSensorInterfaceDetection = 3,
        swSensorProximity = 4
    }

    public enum swDrawingViewTypes_e
    {
        swDrawingSheet = 1,
        swDrawingSectionView = 2,
        swDrawingDetailView = 3,
        swDrawingProjectedView = 4,
        swDrawingAuxiliaryView = 5,
        swDrawingStandardView = 6,
        swDrawingNamedView = 7,
        swDrawingRelativeView = 8,
        swDrawingDetachedView = 9,
        swDrawingAlternatePositionView = 10
    }

    public enum swBodyType_e
    {
        swSolidBody = 0,
        swSheetBody = 1
    }
}
