// Namespaces that files import but that hold no type the code uses: they only need to exist.
namespace GarterelDatabase { }
namespace SolidWorksBatchGUI.ERRLogger { }
namespace SolidWorksBatchGUI.Exporter { }
// Imported by Renvolin's STL.cs, which this program compiles too.
namespace Renvolin.ConfigurationNS { }
