// Namespaces that files import but that hold no type the code uses: they only need to exist.
namespace Renvolin.DataProcessing.EditorUI { }
namespace Renvolin.DataProcessing.StudentProcessing { }
namespace Renvolin.Reporting { }
namespace Renvolin.Panels { }
namespace Renvolin.Helper_Classes { }
namespace Renvolin.DataTypes { }
namespace Renvolin.UI.Windows { }
