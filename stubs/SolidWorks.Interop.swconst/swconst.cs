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
}
