namespace Renvolin.Data
{
    /// <summary>
    /// The values are stored and compared as plain integers, so the numbers must stay fixed once
    /// data has been saved.
    /// </summary>
    public enum assignmentTypes_e
    {
        // What types of files are allowed in this process?
        // see http://help.solidworks.com/2013/English/api/swconst/solidworks.interop.swconst~solidworks.interop.swconst.swopensingledocexportfileextension_e.html
        swFile = 1,         // *.sldprt, *.sldasm, *.slddrw  
        folders = 2,        // inner folders with sw files
        zippedfolders = 3,  // Zipped inner folders with sw files
        allTypes = 4,        // this is the default
        specificFilesGiven = 5,
        stlfiles = 6,       // STL files
    }
    
    /// <summary>
    /// These numbers are chosen by the user for files with several configurations, so do not
    /// renumber them.
    /// </summary>
    public enum configurationOptions_e
    {
        // what should we do when we encounter SW files with Configurations (Multiconfigs) :
        // see enum swNamedSheetChoice_e https://help.solidworks.com/2017/english/api/swconst/solidworks.interop.swconst~solidworks.interop.swconst.swnamedsheetoptions_e.html
        ignoreUseCurrentConfig = 1,         // what happens when user choose "ignore configurations"
        useDefaultConfigOnly = 2,           // what happens when user choose "use current configuration"
        treatEachConfigAsSepeateFile = 3,    // what happens when user choose "generate separate files for each configuration"
        gradeASpecificNamedConfigurationOnly = 4,
    }

    /// <summary>
    /// These are the units a grade can be checked in. The numbering is not the same as the numeric
    /// unit codes that ConvertUnitsToString in ExportResultsFileManager maps to text.
    /// </summary>
    public enum assigmentUnits_e
    {
        documentUnits = 1,
        MKS = 2,     // *.sldprt and *.sldasm only 
        CGS = 3,     // *.sldprt and *.sldasm only
        MMGS = 4,   // *.sldprt and *.sldasm only  
        IPS = 5,     // *.sldprt and *.sldasm only
    }


}
