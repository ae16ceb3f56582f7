/*
 * Numbered option sets for views, comparisons, configuration handling and assignment input types.
 * Every value starts at 1, so a default of 0 matches no named member.
 */
namespace Renvolin.Data {
    public enum gwNamedRotations {
        front = 1,
        back = 2,
        left = 3,
        right = 4,
        top = 5,
        bottom = 6,
        isometric = 7,
        dimetric = 8,
        trimetric = 9,
        nonStandard = 10

    }
    public enum EquationTypes_e {
        lessThan = 1,
        lessThanOrEqual = 2,
        equal = 3,
        greaterThanOrEqual = 4,
        greaterThan = 5
    }



    public enum ConfigurationOptions_e {
        ignoreUseCurrentConfig = 1,
        useDefaultConfigOnly = 2,
        treatEachConfigAsSepeateFile = 3,
        gradeASpecificNamedConfigurationOnly = 4
    }

    /// <summary>
    /// Only four of these values get an AssignmentType entry at start-up.
    /// </summary>
    public enum AssignmentTypes_e {
        swFile = 1,
        folders = 2,
        zippedfolders = 3,
        allTypes = 4,
        specificFilesGiven = 5,
        stlfiles = 6
    }
}
